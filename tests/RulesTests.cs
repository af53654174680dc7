// In-process tests of the rules the game rests on, calling the game's own code. They share statics
// (World.player, WindowManager, PlayerPrefs), so they run in one collection, one after another.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit creates one InProcessData before the first test of this collection and runs the
/// collection's classes one at a time, which the shared statics need.
/// </summary>
[CollectionDefinition("in-process")]
public class InProcessCollection : ICollectionFixture<InProcessData>
{
}

// Keeps PlayerPrefs in a folder of its own, set before anything reads it.
public class InProcessData
{
	/// <summary>
	/// The fresh GUID folder makes each run's PlayerPrefs start empty, apart from what these tests
	/// write.
	/// </summary>
	public InProcessData()
	{
		Environment.SetEnvironmentVariable("SLOTS_DATA_DIR", Path.Combine(Path.GetTempPath(), "slots-rules-" + Guid.NewGuid().ToString("N")));
	}
}

[Collection("in-process")]
public class GameDataRules
{
	[Fact]
	public void BetsStepFromTheMinimumUpToTheMaximumThenWrap()
	{
		Assert.Equal(0.25f, GameData.min_bet(1));
		Assert.Equal(5f, GameData.max_bet(1));
		float bet = GameData.min_bet(8);
		Assert.Equal(2f, bet);
		// At level 8 the minimum 2 doubles up to 32, then steps to the maximum 40, and the step
		// after the maximum wraps back to the minimum 2.
		foreach (float next in new float[] { 4, 8, 16, 32, 40, 2 }) {
			bet = GameData.next_bet(bet, 8);
			Assert.Equal(next, bet);
		}
		// A bet off the step table jumps to the maximum.
		Assert.Equal(40f, GameData.next_bet(6, 8));
	}

	[Fact]
	public void LinesExperienceAndLevelUpBonusGrowWithTheLevel()
	{
		// Three more lines per level from 9 up to 18 at level 4, then 20 from level 5 on.
		int[] lines = { 9, 12, 15, 18, 20, 20 };
		for (int level = 1; level <= 6; level++) {
			Assert.Equal(lines[level - 1], GameData.max_lines(level));
		}
		Assert.Equal(450f, GameData.experience_for_levelup(1));
		Assert.Equal(2400f, GameData.experience_for_levelup(2));
		Assert.Equal(25000f, GameData.experience_for_levelup(5));
		Assert.Equal(120f, GameData.levelup_bonus(2));
	}

	[Fact]
	public void TheTimedBonusRisesAtLevelsFiveTenFifteenAndTwenty()
	{
		Player player = new Player();
		World.player = player;
		Dictionary<int, int> bonus = new Dictionary<int, int>();
		// A new Player's first update_level takes it to level 1, as the event list in PlayerRules
		// shows, so bonus[1] is recorded; the loop ends once update_level returns more than 20.
		while (player.update_level() <= 20) {
			bonus[player.get_level()] = (int)player.get_bonus_coins();
		}
		Assert.Equal(new[] { 500, 500, 1000, 1000, 2000, 2000, 3000, 3000, 5000 },
			new[] { bonus[1], bonus[4], bonus[5], bonus[9], bonus[10], bonus[14], bonus[15], bonus[19], bonus[20] });
	}
}

[Collection("in-process")]
public class SpinRules
{
	static MarkInfo Mark(int id, string extra, params int[] ration)
	{
		// The mark's JSON carries only id, name and an optional extra, "wild" here; its ration
		// lists the pay per run length, index 2 for three in a row.
		MarkInfo mark = new MarkInfo(new JSON("{\"id\":" + id + ",\"name\":\"m" + id + "\"" + (extra == null ? "" : ",\"extra\":\"" + extra + "\"") + "}"));
		mark.rationInfo = new RationInfo(new JSON("{\"id\":" + id + ",\"ration\":[" + string.Join(",", ration) + "]}"));
		return mark;
	}

	static readonly MarkInfo cherry = Mark(1, null, 0, 0, 8, 25, 90);
	static readonly MarkInfo plum = Mark(4, null, 0, 0, 15, 50, 200);
	static readonly MarkInfo wild = Mark(9, "wild", 0, 0, 100, 400, 2000);

	// Five reels of three rows; lines 1..3 run along the top, middle and bottom rows. Each reel is given
	// as its strip, whose last three marks are what shows, the last one on the top row.
	static SpinResult Spin(float bet, int lines_count, params MarkInfo[][] reels)
	{
		SlotModel model = new SlotModel("no config");
		for (int id = 0; id < reels.Length; id++) {
			model.barabans_info[id] = new BarabanInfo { id = id, marks_on_screen = 3 };
		}
		for (int row = 0; row < 3; row++) {
			model.lines_info[row + 1] = new LineInfo(new JSON("{\"id\":" + (row + 1) + ",\"pivots\":[" + row + "," + row + "," + row + "," + row + "," + row + "]}"));
		}
		SpinResult result = new SpinResult(model, bet, lines_count);
		for (int id = 0; id < reels.Length; id++) {
			result.AddToResult(id, new List<MarkInfo>(reels[id]));
		}
		return result;
	}

	[Fact]
	public void OnlyChosenLinesOfThreeOrMorePayTheirRationTimesTheBet()
	{
		// Top row: three cherries then plums; middle: no run; bottom: five plums, but only lines 1-2 are played.
		SpinResult result = Spin(2f, 2,
			new[] { plum, plum, plum, cherry },
			new[] { plum, cherry, cherry },
			new[] { plum, plum, cherry },
			new[] { plum, cherry, plum },
			new[] { plum, plum, plum });
		// The three cherries use ration index 2, 8 × bet 2 = 16; line_deep is that index, the run
		// length less one, and the bottom line's five plums would have paid 200 × 2.
		Assert.Equal(16f, result.CalculateWonResult());
		SpinResult.WonLineInfo won = Assert.Single(result.GetWonLines());
		Assert.Equal(1, won.line_id);
		Assert.Equal(2, won.line_deep);
		Assert.Equal(16f, won.score);
	}

	[Fact]
	public void ALeadingWildTakesTheNextMarkAndALaterWildMatchesIt()
	{
		// Top row: wild, plum, wild, plum, cherry pays plum's four; middle: all plums but the first reel;
		// bottom: cherry then plums.
		SpinResult result = Spin(1f, 3,
			new[] { cherry, cherry, wild },
			new[] { plum, plum, plum },
			new[] { cherry, plum, wild },
			new[] { cherry, plum, plum },
			new[] { cherry, plum, cherry });
		// The wild becomes plum and the second wild matches it, so plum runs four deep: ration
		// index 3, 50 × bet 1 = 50, hence line_deep 3.
		Assert.Equal(50f, result.CalculateWonResult());
		SpinResult.WonLineInfo won = Assert.Single(result.GetWonLines());
		Assert.Equal(1, won.line_id);
		Assert.Equal(3, won.line_deep);
	}
}

[Collection("in-process")]
public class WindowQueueRules
{
	[Fact]
	public void WindowsQueuedAfterASpinShowByPriorityThenTheListCloses()
	{
		// The anchor is reused when an earlier test made it; windows open under it, and the
		// ResourcesManager supplies one prefab per window, named after its enum value.
		Transform anchor = (GameObject.Find("Anchor") ?? new GameObject("Anchor")).transform;
		ResourcesManager resources = new GameObject("Game").AddComponent<ResourcesManager>();
		List<GameObject> prefabs = new List<GameObject>();
		foreach (EGameWindow name in Enum.GetValues(typeof(EGameWindow))) {
			GameObject prefab = new GameObject(name.ToString());
			prefab.AddComponent<WindowBase>();
			prefabs.Add(prefab);
		}
		resources.prefabs = prefabs.ToArray();
		// The static list may hold windows from an earlier test, so it is emptied first.
		WindowManager.clear_window_list();

		// In the order a spin's checks queue them: scatters, bonus, big win, level up (with rate us at level 5).
		EGameWindow[] queued = { EGameWindow.wnd_free_spin_animation, EGameWindow.wnd_bonus_game_box,
			EGameWindow.wnd_big_win, EGameWindow.wnd_level_up, EGameWindow.wnd_rate_us };
		foreach (EGameWindow window in queued) {
			WindowManager.add_window_to_show_list(window);
		}
		int closed = 0;
		List<string> shown = new List<string>();
		// show_windows_list opens the first window under the anchor; the loop takes the newest
		// child, records its name and hides it, which makes the manager open the next, until the
		// callback raises closed; the cap of 10 stops a queue that never ends.
		void ShowAll()
		{
			shown.Clear();
			int before = closed;
			WindowManager.show_windows_list(() => closed++);
			while (closed == before && shown.Count < 10) {
				WindowBase window = anchor.GetChild(anchor.childCount - 1).GetComponent<WindowBase>();
				shown.Add(window.name);
				window.hide();
			}
		}
		ShowAll();
		// Shown by priority, not in queued order: level up, big win, scatters, box, then rate us.
		Assert.Equal(new[] { "wnd_level_up(Clone)", "wnd_big_win(Clone)", "wnd_free_spin_animation(Clone)",
			"wnd_bonus_game_box(Clone)", "wnd_rate_us(Clone)" }, shown);
		// The callback ran once, after the last window, and the list is empty.
		Assert.Equal(1, closed);
		Assert.Equal(0, WindowManager.WindowsCountInList);

		// A window whose prefab is missing is skipped (no other window in its place), and the queue goes on.
		resources.prefabs = prefabs.FindAll(prefab => prefab.name != "wnd_big_win").ToArray();
		WindowManager.add_window_to_show_list(EGameWindow.wnd_rate_us);
		WindowManager.add_window_to_show_list(EGameWindow.wnd_big_win);
		ShowAll();
		Assert.Equal(new[] { "wnd_rate_us(Clone)" }, shown);
		Assert.Equal(2, closed);
	}
}

[Collection("in-process")]
public class PlayerRules
{
	[Fact]
	public void EveryChangeRaisesItsEventWithTheOldAndNewValues()
	{
		List<string> events = new List<string>();
		Action<float, float> coins = (from, to) => events.Add("coins " + from + ">" + to);
		Action<int, int> gems = (from, to) => events.Add("gems " + from + ">" + to);
		Action<float, float> experience = (from, to) => events.Add("experience " + from + ">" + to);
		Action<float, float> bet = (from, to) => events.Add("bet " + from + ">" + to);
		Action<int> level = value => events.Add("level " + value);
		Action<int> lines = value => events.Add("lines " + value);
		Action<int> freeSpins = value => events.Add("free spins " + value);
		Action<EExtraMarkType, int> extra = (type, count) => events.Add(type + " " + count);
		Action boost = () => events.Add("boost");
		Player.onPlayerMoneyChanged += coins;
		Player.onCrystalsCountChanged += gems;
		Player.onPlayerExperienceChanged += experience;
		Player.onPlayerBetChanged += bet;
		Player.onLevelUpdated += level;
		Player.onLinesCountUpdated += lines;
		Player.onFreeSpinCountChanged += freeSpins;
		Player.onExtraMarksCountChanged += extra;
		Player.onBoostChanged += boost;
		// The events are static, so the finally removes each handler; otherwise other tests'
		// Players would keep adding to this list.
		try {
			Player player = new Player();
			player.update_monets(10.25f);
			// ceil_monets rounds 10.25 up to 11 and reports it as a change.
			player.ceil_monets();
			player.update_crystals_count(5);
			player.update_experience(30);
			player.set_last_bet(0.5f);
			player.update_level();
			player.set_last_bet_lines(9);
			player.set_free_spins_count(10);
			player.update_extra_wild_count(50);
			player.update_extra_bonus_count(2);
			player.update_extra_scatter_count(-1);
			player.set_boost_counter(2);
			Assert.Equal(new[] { "coins 0>10.25", "coins 10.25>11", "gems 0>5", "experience 0>30", "bet 0>0.5", "level 1",
				"lines 9", "free spins 10", "wild 50", "bonus 2", "scatter -1", "boost" }, events);
		}
		finally {
			Player.onPlayerMoneyChanged -= coins;
			Player.onCrystalsCountChanged -= gems;
			Player.onPlayerExperienceChanged -= experience;
			Player.onPlayerBetChanged -= bet;
			Player.onLevelUpdated -= level;
			Player.onLinesCountUpdated -= lines;
			Player.onFreeSpinCountChanged -= freeSpins;
			Player.onExtraMarksCountChanged -= extra;
			Player.onBoostChanged -= boost;
		}
	}

	[Fact]
	public void ANewProfileStartsAtLevelOneAndItsChangesAreSavedAndLoaded()
	{
		// With the prefs emptied, PlayerMobile makes a new profile: level 1, bonus and wheel due
		// now, and the first-pay timer ahead.
		PlayerPrefs.DeleteAll();
		DateTime before = DateTime.Now;
		PlayerMobile player = new PlayerMobile();
		World.player = player;
		Assert.Equal(1, player.get_level());
		Assert.True(player.get_monets() > 0 && player.get_crystals_count() > 0);
		Assert.Equal(GameData.min_bet(1), player.get_last_bet());
		Assert.Equal(GameData.max_lines(1), player.get_last_bet_lines());
		Assert.InRange(player.get_next_bonus_time(), before, DateTime.Now);
		Assert.InRange(player.get_next_wheel_time(), before, DateTime.Now);
		Assert.InRange(player.get_first_pay_timer(), before.AddMinutes(GameData.FIRST_PAY_TIMER_MINUTES), DateTime.Now.AddMinutes(GameData.FIRST_PAY_TIMER_MINUTES));

		player.update_monets(-0.75f);
		player.update_level();
		player.update_extra_wild_count(3);
		player.reset_next_bonus_time();
		// No save is called, yet the changes are already in the file: coins 0.75 lower and level
		// 2.
		JsonObject saved = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
		Assert.Equal(2, (int)saved["level"]);
		Assert.Equal(player.get_monets(), (float)saved["coins"]);

		// A second PlayerMobile finds the saved profile and loads it instead of making a new one.
		PlayerMobile loaded = new PlayerMobile();
		Assert.Equal(player.get_monets(), loaded.get_monets());
		Assert.Equal(player.get_crystals_count(), loaded.get_crystals_count());
		Assert.Equal(2, loaded.get_level());
		Assert.Equal(3, loaded.get_extra_wild_count());
		Assert.Equal(player.get_last_bet(), loaded.get_last_bet());
		Assert.Equal(player.get_next_bonus_time(), loaded.get_next_bonus_time());
		Assert.Equal(player.get_first_pay_timer(), loaded.get_first_pay_timer());
		// reset_next_bonus_time moved the bonus BONUS_HOURS past the moment it ran.
		Assert.InRange(loaded.get_next_bonus_time(), before.AddHours(GameData.BONUS_HOURS), DateTime.Now.AddHours(GameData.BONUS_HOURS));
	}
}

[Collection("in-process")]
public class PriceRules
{
	[Fact]
	public void PacksAddTheirPercentAndTheWheelBonusOnlyWhenAsked()
	{
		Player player = new Player();
		World.player = player;
		player.set_wheel_purchase_bonus(15);
		Price coins = new PriceManager().price["coins_2"];
		// Without the wheel bonus coins_2 gives 25,000 × 110 / 100 = 27,500; with the 15% bonus
		// the percent is 10 + 15 = 25.
		Assert.Equal(25000 * 110 / 100, coins.GetTotal(false));
		Assert.Equal("+10%", coins.GetPercentText(false));
		Assert.Equal(25000 * 125 / 100, coins.GetTotal(true));
		Assert.Equal("+25%", coins.GetPercentText(true));

		List<string> bought = new List<string>();
		Action<string> purchase = sku => bought.Add(sku);
		Player.onPurchase += purchase;
		try {
			player.buy("coins_2");
			player.buy("gems_2");
			player.buy("wild");
		}
		finally {
			Player.onPurchase -= purchase;
		}
		// The bare Player starts with no coins and buy applies the wheel bonus: 25,000 × 125 / 100
		// = 31,250; gems_2 gives 50 + 50 × 25 / 100 = 62; the wild pack stays at 50.
		Assert.Equal(31250f, player.get_monets());
		Assert.Equal(50 + 50 * 25 / 100, player.get_crystals_count());
		Assert.Equal(50, player.get_extra_wild_count());
		// onPurchase gets each SKU once, in the order bought.
		Assert.Equal(new[] { "coins_2", "gems_2", "wild" }, bought);
	}
}
