/*
 * Holds the parsed slot configuration and produces spins. The constructor reads the config, and
 * InitAtlases then assigns atlases and calls back. Spin fills the UI reels with random strip runs,
 * drops in randomly chosen extra marks and records the visible rows in a new SpinResult for
 * GetSpinResult. The lowercase spin builds a result without touching the UI. checkExtra switches
 * reel strips to or from special marks for later spins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class SlotModel
{
	private Action onInitedAction = null;

   public Dictionary<int, MarkInfo> ex_marks_info = new Dictionary<int, MarkInfo>();

    public Dictionary<int, MarkInfo> marks_info = new Dictionary<int, MarkInfo>();

    public Dictionary<int, BarabanInfo> barabans_info = new Dictionary<int, BarabanInfo>();

    public Dictionary<int, LineInfo> lines_info = new Dictionary<int, LineInfo>();

    public Dictionary<EExtraMarkType, ReplaceInfo> replace_info = new Dictionary<EExtraMarkType, ReplaceInfo>();

	private SpinResult spinResult = null;
    public int feedback = 5;
    public int bigwin = 17;
    public int megawin = 50;

	// counter for loading info or preparing info
	private int counter = 0;

	public SlotModel (string configName)
	{
		SlotConfig config = new SlotConfig (this);
		config.ReadConfig (configName);
	}

    public SlotModel()
    {
        SlotConfig config = new SlotConfig(this);

        // The parameterless form reads the "vk1" config.
        config.ReadConfig("vk1");
    }

	public void checkExtra(EExtraMarkType markType, int count)
	{
		if (replace_info.ContainsKey (markType)) 
		{
			replace_info[markType].MakeReplace(barabans_info, count);
		}
	}

	public void GenerateBarabans(UISlotController controller)
	{
		// The array is indexed by reel id, so reel ids must run 0 to Count-1. Each UI reel starts
		// with marks_on_screen+1 marks.
		controller.barabans = new UIBaraban[barabans_info.Count];
        foreach (KeyValuePair<int, BarabanInfo> kvp in barabans_info)
		{
			controller.barabans[kvp.Key] = UIBarabanTools.GenerateBaraban(kvp.Value, controller, GenerateSpriteList(kvp.Value.id, kvp.Value.marks_on_screen+1));
		}
	}
	
	public SpinResult spin(float bet, int lines_count)
	{
		SpinResult result = new SpinResult (this, bet, lines_count);
		foreach (KeyValuePair<int, BarabanInfo> kvp in barabans_info) {
			result.AddToResult(kvp.Key, GenerateSpriteList(kvp.Key, kvp.Value.marks_on_screen));
		}
		return result;
	}

	/// <summary>
	/// Reel i rotates an extra 0.2 s per index; at 1 s, three reels spin for 1.0, 1.2 and 1.4 s.
	/// </summary>
	public void Spin(float bet, int lines_count, UIBaraban[] ui_barabans, float time_rotation)
	{
		spinResult = new SpinResult (this, bet, lines_count);
		GenerateBarabans(ui_barabans);
		for (int i = 0; i < ui_barabans.Length; i ++)
		{
			ui_barabans[i].Spin(time_rotation + i * 0.2f, 0);
		}

	}

	private void GenerateBarabans(UIBaraban[] ui_barabans)
	{
		// Each reel gets 32 marks, and the last marks_on_screen of them are the visible rows that
		// SpinResult.AddToResult reads.
		int way_count = 32;
		Dictionary<int, int> exmarks = GetExMarks();
		for(int i = 0; i < ui_barabans.Length; i ++)
		{
			List<MarkInfo> spriteList = GenerateSpriteList(i, way_count);
			foreach(KeyValuePair<int, int> kvp in exmarks)
			{
				if (kvp.Value == i)
				{
					// Overwrites a visible entry: pos 0 hits the last element. Two extra marks
					// drawn for the same reel may land on the same entry, and the later one wins.
					// The UI index i is also used as the barabans_info key.
					int pos = Random.Range(0, barabans_info[i].marks_on_screen);
					spriteList[spriteList.Count - pos - 1] = ex_marks_info[kvp.Key];
					
				}
			}
			if (spinResult != null)
			{
				spinResult.AddToResult(i, spriteList);
			}
			ui_barabans[i].InitMarkList(spriteList);
		}
	}

	public void Stop(UIBaraban[] ui_barabans)
	{
		for(int i = 0; i < ui_barabans.Length; i ++)
		{
			// Reels stop in order, 0.15 s apart.
			ui_barabans[i].Stop(0.15f * i);
		}
	}

	/// <summary>
	/// Maps each extra mark that passes its chance roll to a random reel id from 0 to Count-1;
	/// marks that fail are left out.
	/// </summary>
	private Dictionary<int, int> GetExMarks()
	{
		Dictionary<int, int> exmarks = new Dictionary<int, int>();
		foreach(KeyValuePair<int, MarkInfo> kvp in ex_marks_info)
		{
			if (kvp.Value.CanInsert())
			{
				int baraban_id = Random.Range(0, barabans_info.Count);
				exmarks.Add(kvp.Key, baraban_id);
			}
		}
		return exmarks;
	}

	public List<MarkInfo> GenerateSpriteList(int baraban_id, int count)
	{
		int [] marksOnBaraban = barabans_info[baraban_id].GetRandomRange(count);
		
		List<MarkInfo> SpriteList = new List<MarkInfo>();
		
		for (int i = 0; i < marksOnBaraban.Length; i ++)
		{
			// Every id on the strip must be a key of marks_info, or the lookup throws.
			SpriteList.Add(marks_info[marksOnBaraban[i]]);
		}
		
		return SpriteList;
	}

	public SpinResult GetSpinResult()
	{
		return spinResult;
	}
	
	public void InitAtlases(Action onInitedAction)
	{
		counter = 0;
		this.onInitedAction = onInitedAction;
		LoadAtlases();
	}

	/// <summary>
	/// Assigns atlases synchronously from the controller, then calls onInitedAction at once, so
	/// that callback must not be null.
	/// </summary>
	private void LoadAtlases()
	{
		counter = marks_info.Count + ex_marks_info.Count;
	
		// load regular marks atlases
		foreach(KeyValuePair<int, MarkInfo> kvp in marks_info)
		{
			kvp.Value.SetAtlas();
		}

		// load extra marks atlases
		foreach(KeyValuePair<int, MarkInfo> kvp in ex_marks_info)
		{
            kvp.Value.SetAtlas();
		}
        onInitedAction();
	}

	~SlotModel()
	{
	}
}
