using System.Linq;
using System;
using System.Collections.Generic;

public class SpinResult
{
	private float bet;

	private int lines_count;

	private SlotModel slotModel;

	private Dictionary<int, MarkInfo[]> result_table = new Dictionary<int, MarkInfo[]>();

	private List<WonLineInfo> won_lines = new List<WonLineInfo>();

	public SpinResult(SlotModel slotModel, float bet, int lines_count)
	{
		this.slotModel = slotModel;
		this.bet = bet;
		this.lines_count = lines_count;
	}

	public List<WonLineInfo> GetWonLines()
	{
		return won_lines;
	}

	public void AddToResult(int baraban_id, List<MarkInfo> marksList)
	{
		int way_size = slotModel.barabans_info[baraban_id].marks_on_screen;
        // Takes the last marks_on_screen entries and reverses them, so row 0 is the final list
        // element. For example, 32 marks with 3 visible store entries 31, 30 and 29.
        List<MarkInfo> visible_marks = marksList.GetRange(marksList.Count - way_size, way_size);
        visible_marks.Reverse();
        
		if(result_table.ContainsKey(baraban_id))
		{
			result_table[baraban_id] = visible_marks.ToArray();
		}
		else
		{
            result_table.Add(baraban_id, visible_marks.ToArray());
		}
	}

	public List<UIBarabanSprite> GetMarksByType(EExtraMarkType markType, UISlotController controller)
	{
		List<UIBarabanSprite> list = new List<UIBarabanSprite>();
		// Walks reel ids 0 to Count-1, so ids must be contiguous from 0. Row indices match the
		// sprite ids passed to GetSpriteById.
		for(int baraban_id = 0; baraban_id < result_table.Count; baraban_id += 1)
		{
			for (int mark_position = 0; mark_position < result_table[baraban_id].Length; mark_position ++)
			{
				EExtraMarkType emt = result_table[baraban_id][mark_position].markType;
				if (emt == markType)
				{
					list.Add(controller.barabans[baraban_id].GetSpriteById(mark_position));
				}
			}
		}
		return list;
	}

	public Dictionary<EExtraMarkType, int> CheckExtraMark()
	{
		// Counts every visible cell under its mark type, so the counts sum to all visible cells.
		Dictionary<EExtraMarkType, int> result = new Dictionary<EExtraMarkType, int>();
		for(int baraban_id = 0; baraban_id < result_table.Count; baraban_id += 1)
		{
			for (int mark_position = 0; mark_position < result_table[baraban_id].Length; mark_position ++)
			{
				EExtraMarkType emt = result_table[baraban_id][mark_position].markType;
				if (result.ContainsKey(emt))
					result[emt] += 1;
				else 
					result.Add (emt, 1);
			}
		}
		return result;
	}

	public float CalculateWonResult()
	{
		float total_result = 0;

		// Line ids are 1-based, and ids missing from lines_info are skipped.
		for (int line_id = 1; line_id <= lines_count; line_id ++)
		{
			MarkInfo mark = null;
		    if (slotModel.lines_info.ContainsKey(line_id))
		    {
		        int line_deep = slotModel.lines_info[line_id].CheckWonDeep(result_table, ref mark);
		    
		        if (mark != null)
		        {
		            // Payout is bet times the ration at that depth; bet 2 at depth 2 with ration
		            // 0, 0, 5 pays 10.
		            float result = bet * mark.rationInfo.GetRation(line_deep);
		            if (result > 0)
		            {
		                won_lines.Add(new WonLineInfo(line_id, result, line_deep));
		                total_result += result;
		            }
		        }   
		    }
		}
		return total_result;
	}

	/// <summary>
	/// line_deep is the zero-based index of the last matching reel, which LineInfo.ShowLine uses to
	/// pick sprites to animate.
	/// </summary>
	public class WonLineInfo
	{
		public int line_id;
		public float score;
		public int line_deep;

		public WonLineInfo(int id, float score, int deep)
		{
			this.line_id = id;
			this.score = score;
			this.line_deep = deep;
		}
	}
}
