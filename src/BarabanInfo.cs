/*
 * Parses one reel from config (id, visible mark count, direction, position and mark strip);
 * GetRandomRange reads a wrapped run of the strip.
 */
using UnityEngine;
using OnePF;

public class BarabanInfo  {

	public int id;

	public int marks_on_screen;

	public ERotateDirection rotate_direction;

	public int [] marks = new int[0];

	public Vector2 pos = Vector2.zero;

	public void Parse(JSON json)
	{
		id = json.ToInt("id");
		marks_on_screen = json.ToInt("marks_on_screen");
		rotate_direction = (ERotateDirection)System.Enum.Parse(typeof(ERotateDirection), json.ToString("rotation_direction"), true);
		marks = json.ToArray<int>("marks");
        pos.x = json.ToFloat("x");
        pos.y = json.ToFloat("y");
	}

	public int[] GetRandomRange(int count)
	{
		// Starts at a random index and wraps past the end; e.g. 5 marks, start 3 and count 4 reads
		// indices 3, 4, 0, 1.
		int sp_id = Random.Range(0, marks.Length);
		int [] result = new int[count];
		for (int i = 0; i < count; i ++)
		{
			result[i] = marks[sp_id++];
			if (sp_id >= marks.Length)
			{
				sp_id = 0;
			}
		}
		return result;
	}
}
