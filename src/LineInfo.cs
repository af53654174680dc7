/*
 * Models one pay line: the row it crosses on each reel, its colour and optional per-reel y
 * offsets. CheckWonDeep measures how far a spin's result table matches along the line. ShowLine
 * lazily builds two overlaid line renderers, fades them out, animates the won sprites and spawns a
 * floating score label. Every created object is parented to the static linesParent.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using OnePF;

public class LineInfo
{
	public int id;
	public int[] pivots = new int[0];
	public Color lineColor = Color.white;

	public GameObject line_go;

    public GameObject line_go_over;


	/// <summary>
	/// Offsets are added to point y per reel index; reels beyond its length get none.
	/// </summary>
	private int[] dy = new int[0];

	public static Transform linesParent;

	public LineInfo(JSON json)
	{
		id = json.ToInt("id");
		pivots = json.ToArray<int>("pivots");

		int[] colors = json.ToArray<int>("color");

		if (json.fields.ContainsKey("dy")){
			dy = json.ToArray<int>("dy");
		}

		// Needs at least three values read as RGB, fully opaque; otherwise the line stays white.
		if (colors.Length > 2)
		{
			lineColor = new Color32((byte)colors[0], (byte)colors[1], (byte)colors[2], 255);
		}
	}

	/// <summary>
	/// Returns the zero-based index of the last reel in the matching run, or -1, and leaves the
	/// matched symbol in mark. Reel 0 must exist, because it is read before the presence check.
	/// Example: A, wild, A, B gives 2 with mark A. Example: wild, A, B gives 1 with mark A.
	/// </summary>
	public int CheckWonDeep(Dictionary<int, MarkInfo[]> table, ref MarkInfo mark)
	{
		int line_deep = -1;
		mark = table[0][pivots[0]];
		for (int i = 0; i < pivots.Length; i ++)
		{
			// no barabans with this index
			if (!table.ContainsKey(i) || table[i].Length <= pivots[i])
			{
				// A missing reel, or a pivot row the reel doesn't have, cancels the whole line.
				return -1;
			}
			MarkInfo current_mark = table[i][pivots[i]];
			// A leading wild takes on the first different symbol it meets, and the run continues
			// with that symbol.
			if (mark.markType == EExtraMarkType.wild && mark != current_mark)
			{
				mark = current_mark;
				line_deep++;
			}
			else if (mark == current_mark ||  current_mark.markType == EExtraMarkType.wild)
			{
				line_deep++;
			}
			else // mark types not equal!
			{
				break;
			}
		}
		return line_deep;
	}

	/// <summary>
	/// Fades both renderers from opaque to clear over 1.5 s, and only the main line's tween fires
	/// OnEndShowLine. With wonInfo, it animates the pivot sprites on reels 0 through line_deep and
	/// shows the score.
	/// </summary>
	public void ShowLine(UISlotController slotController, SpinResult.WonLineInfo wonInfo = null, EventDelegate.Callback OnEndShowLine = null)
	{
		if(line_go == null)
		{
			GenerateLine(slotController);
		}
		if(line_go != null)
		{
			TweenAlpha fade = TweenAlpha.Begin(line_go, 1.5f, 0);
			fade.from = 1f;
			fade.method = UITweener.Method.EaseIn;
			fade.SetOnFinished (OnEndShowLine);

            TweenAlpha fade_over = TweenAlpha.Begin(line_go_over, 1.5f, 0);
            fade_over.from = 1f;
            fade_over.method = UITweener.Method.EaseIn;
		}

		if (wonInfo != null)
		{
			// Uses <= because line_deep is an index: deep 2 animates reels 0, 1 and 2.
			for (int i = 0; i <= wonInfo.line_deep; i ++)
			{
				slotController.barabans[i].AnimateSprite(pivots[i]);
			}
			GenerateLabelWonScore(slotController, wonInfo.score);
		}
	}

	/// <summary>
	/// Converts each reel's pivot sprite position into line_go's local space and applies dy. It
	/// then adds end points 200 units left of the first point and right of the last, so the line
	/// runs past the reels. A 40-wide coloured line and a 25-wide white line share these points.
	/// </summary>
	public void GenerateLine(UISlotController slotController)
	{
		line_go = new GameObject("Line_" + id.ToString().PadLeft(2, '0'));
        line_go.transform.parent = LineInfo.linesParent;
		line_go.transform.localScale = Vector3.one;
		line_go.transform.localPosition = new Vector3(0, 0, -1);
		UILineRenderer line = line_go.AddComponent<UILineRenderer>();
		line.mainTexture = slotController.m_lines_manager.winLines;
		line.lineWidth = 40;
		line.applyGradient = true;
		line.gradientTop = Color.clear;
		line.gradientBottom = Color.clear;
		// Add the points the line should travel through
		List<Vector3> points = new List<Vector3>();
		for (int i = 0; i < slotController.barabans.Length; i++)
		{
			// Reads pivots[i] for every controller reel, so pivots must have at least that many
			// entries.
			Vector3 pos = slotController.barabans[i].GetSpritePosition(pivots[i]);
			Vector3 linePos = line_go.transform.InverseTransformPoint(pos);
			if (i < dy.Length)
			{
				linePos.y += dy[i];
			}
			points.Add (linePos );
		}
		Vector3 p0 = points[0];
		p0.x -= 200;
		points.Insert(0, p0);
		Vector3 pn = points[points.Count - 1];
		pn.x += 200;
		points.Add(pn);
		
		
		// Tell the LineRenderer to update
		line.points = points.ToArray();
		line.color = lineColor;
		// The depths 3*id and 3*id+1, with the label at 3*id+2, stack each line's three layers in
		// order. For example, id 4 uses 12, 13 and 14.
		line.depth = 3*id;
		line.MarkAsChanged();


        line_go_over = new GameObject("Line_" + id.ToString().PadLeft(2, '0'));
        line_go_over.transform.parent = LineInfo.linesParent;
        line_go_over.transform.localScale = Vector3.one;
        line_go_over.transform.localPosition = new Vector3(0, 0, -1);
        UILineRenderer line_over = line_go_over.AddComponent<UILineRenderer>();
        line_over.mainTexture = slotController.m_lines_manager.winLines;
        line_over.lineWidth = 25;
        line_over.applyGradient = true;
        line_over.gradientTop = Color.clear;
        line_over.gradientBottom = Color.clear;


        // Tell the LineRenderer to update
        line_over.points = points.ToArray();
        line_over.color = Color.white;
        line_over.depth = 3 * id+1;
        line_over.MarkAsChanged();
	}

	public void GenerateLabelWonScore(UISlotController slotController, float score)
	{
		// Picks the middle reel, rounding up and then making it zero-based: 5 pivots give
		// ceil(2.5)-1 = 2, and 4 pivots give 1.
		int pivot_baraban_id = Mathf.CeilToInt(pivots.Length * 0.5f) - 1;

		Vector3 pos = slotController.barabans[pivot_baraban_id].GetSpritePosition(pivots[pivot_baraban_id]);
	
		// Needs line_go, so GenerateLine must have run first; ShowLine ensures this. The z value
		// is then forced in front of the lines.
		Vector3 linePos = line_go.transform.InverseTransformPoint(pos);
		if (pivot_baraban_id < dy.Length)
		{
			linePos.y += dy[pivot_baraban_id];
		}
		linePos.z = -20;
		
		GameObject g = new GameObject("WON_LABEL");
		g.transform.parent = linesParent;
		g.transform.localPosition = linePos;
		
		UILabel label = g.AddComponent<UILabel>();
		label.depth = 3*id+2;
		label.color = lineColor;
		label.bitmapFont = World.GameFont;
		label.effectStyle = UILabel.Effect.Outline;
		label.effectColor = Color.black;
		// Shows at most two decimals and drops trailing zeros: 2.5 gives "2.5" and 3 gives "3".
		label.text = string.Format("{0:0.##}", score);
		label.fontSize = 100;
		
		
		// Grows from a tenth of full size to full size over 1 s, and the object is destroyed just
		// after the tween ends.
		g.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		
		
		TweenScale scale_tween = TweenScale.Begin(g, 1, new Vector3(1, 1, 0));
		scale_tween.method = UITweener.Method.EaseOut;
		
		GameObject.Destroy(g, 1.05f);
	}
}
