// Stand-in for NGUI's layout pieces: UIRoot, UIGrid, UIScrollView and SpringPanel.
using System.Collections.Generic;
using UnityEngine;

// Marks the root of the UI.
public class UIRoot : MonoBehaviour
{
}

// Places its active children in cells, ordered by name, maxPerLine to a row (Horizontal) or column (Vertical);
// 0 means one line. Done by Reposition, or on the next update after repositionNow is set.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.gameObject.name, b.gameObject.name));
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}

// A draggable panel: holds its scroll bar and the drag-start listeners.
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
	public UIProgressBar verticalScrollBar;
}

// Moves its object's local position to target, quickly at first and slower near the end (strength per
// second), then disables itself.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	void Update()
	{
		Vector3 pos = transform.localPosition;
		float k = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		pos = Vector3.Lerp(pos, target, k);
		if ((target - pos).magnitude < 0.01f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
