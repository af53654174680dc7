// The slot screen's features, each driven through the host as a user would. The outcomes that
// need luck use seeds found by a small search: with 0.25 on 9 lines, seed 288 gives three scatters, seed 1 wins 3.75
// only with the extra wilds on the strips, seed 21 a mega win, 149 a big win, 13 a spoken feedback, 4 a win of 2.5;
// before a click on the win panel, seeds 1, 3, 5, 7 double and seed 2 loses.
using System;
using System.Text.Json.Nodes;
using Xunit;

public class SlotFeatureTests
{
	/// <summary>
	/// Each command is one line of the host's script, and the path after "click" names a node of
	/// the shown tree from UI Root down.
	/// </summary>
	const string Play = "click UI Root/Anchor/lobby/Play";
	const string Spin = "click UI Root/Anchor/slots/Spin";
	/// <summary>
	/// Clicks on the win panel after a win are the double-up, and the seed command just before each
	/// click sets its outcome.
	/// </summary>
	const string WinPanel = "click UI Root/Anchor/slots/Win";

	// A profile that has played before: no extra marks and no first-visit present. Floats are set as decimals with a
	// decimal point, as the profile keeps them.
	static HostRun Returning(Action<JsonObject> change)
	{
		// Runs the game once with no commands before editing the prefs. Setting play_times to 1
		// marks the profile as having played, and the caller's change runs after that, so it can
		// override play_times too.
		HostRun host = new HostRun();
		host.Run();
		host.SetPrefs(prefs => {
			prefs["play_times"] = 1;
			change(prefs);
		});
		return host;
	}

	/// <summary>
	/// Splitting on the "UI Root" line leaves any output before the first show in element 0, so the
	/// first show is element 1. ShownTree.All drops that leading part instead.
	/// </summary>
	static string[] Shows(string output)
	{
		return output.Split("\nUI Root\n");
	}

	[Fact]
	public void FreeSpins()
	{
		HostRun host = new HostRun();
		// A fresh profile gets the extra-marks present, which is closed first. Seed 288's three
		// scatters bring the free-spin animation at 4.5 s, and 2 s later 4 free spins at a raised
		// theme pitch. The seed 1 free spin then leaves 3.
		string[] shows = Shows(host.Run(Play, "wait 1", "click UI Root/Anchor/wnd_extra_marks_present(Clone)/Window/Close",
			"seed 288", Spin, "wait 4.5", "show", "wait 2", "show", "seed 1", Spin, "wait 4.5", "show"));
		Assert.Contains("wnd_free_spin_animation(Clone)", shows[1]);
		Assert.Contains("Label \"free: 4\"", shows[2]);
		Assert.Contains("SoundManager playing=slot_theme pitch=1.15", shows[2]);
		Assert.DoesNotContain("wnd_", shows[2]);
		Assert.Contains("Coins \"11.25\"", shows[3]);
		Assert.Contains("Label \"free: 3\"", shows[3]);
		JsonObject prefs = host.Prefs();
		Assert.Equal(3, (int)prefs["free_spins"]);
		// Only the first, paid spin costs 0.25 × 9 = 2.25. The free spin's 3.75 line win is
		// credited tripled, as the shown "11.25", so coins are 5000 − 2.25 + 11.25.
		Assert.Equal(5000 - 2.25 + 3 * 3.75, (double)prefs["coins"]);
	}

	[Fact]
	public void ExtraMarks()
	{
		HostRun host = new HostRun();
		// Entering the slots with a new profile shows the present and stores 100 of each mark.
		Assert.Contains("wnd_extra_marks_present(Clone)", host.Run(Play, "wait 1", "show"));
		Assert.Equal(100, (int)host.Prefs()["extra_wild"]);
		Assert.Equal(100, (int)host.Prefs()["extra_bonus"]);

		// With one extra wild left, the first seed 1 spin uses it and wins 3.75. The second spin
		// has no extra wilds and wins nothing, so total_wins stays 3.75 and coins are 5000 − 4.5 +
		// 3.75.
		host.SetPrefs(prefs => {
			prefs["extra_wild"] = 1;
			prefs["extra_bonus"] = 0;
		});
		host.Run(Play, "wait 1", "seed 1", Spin, "wait 5", "seed 1", Spin, "wait 5");
		JsonObject after = host.Prefs();
		Assert.Equal(0, (int)after["extra_wild"]);
		Assert.Equal(3.75, (double)after["total_wins"]);
		Assert.Equal(5000 - 2 * 2.25 + 3.75, (double)after["coins"]);
	}

	[Fact]
	public void BigAndMegaWinWindowsAndFeedback()
	{
		HostRun host = Returning(prefs => { });
		// Each seeded spin is shown at 4.5 s, once the reels rest, and again later to check that
		// its window or feedback has gone.
		string[] shows = Shows(host.Run(Play, "wait 1",
			"seed 21", Spin, "wait 4.5", "show", "wait 5", "show",
			"seed 149", Spin, "wait 4.5", "show", "wait 5", "show",
			"seed 13", Spin, "wait 4.5", "show", "wait 2.5", "show"));
		Assert.Contains("wnd_mega_win(Clone)", shows[1]);
		Assert.DoesNotContain("wnd_", shows[2]);
		Assert.Contains("wnd_big_win(Clone)", shows[3]);
		Assert.DoesNotContain("wnd_mega_win", shows[3]);
		Assert.DoesNotContain("wnd_", shows[4]);
		Assert.DoesNotContain("Feedback", shows[4]);
		Assert.Contains("Feedback \"", shows[5]);
		Assert.DoesNotContain("wnd_", shows[5]);
		Assert.DoesNotContain("Feedback", shows[6]);
	}

	[Fact]
	public void LevelUpToFiveThenRateUs()
	{
		// Experience is one short of the level 5 threshold, so the spin's experience crosses it.
		// Bet 1 on 18 lines makes the spin cost 18.
		HostRun host = Returning(prefs => {
			prefs["level"] = 4;
			prefs["experience"] = (decimal)GameData.experience_for_levelup(4) - 1.0m;
			prefs["bet"] = 1.0m;
			prefs["lines"] = 18;
		});
		string[] shows = Shows(host.Run(Play, "wait 1", "seed 1", Spin, "wait 4.5", "show",
			"click UI Root/Anchor/wnd_level_up(Clone)/Window/Close", "wait 1", "show"));
		Assert.Contains("Level \"5\"", shows[1]);
		Assert.Contains("Bonus \"+500 coins\"", shows[1]);
		Assert.Contains("wnd_rate_us(Clone)", shows[2]);
		JsonObject prefs = host.Prefs();
		Assert.Equal(5, (int)prefs["level"]);
		Assert.Equal(0.0, (double)prefs["experience"]);
		// The bet only has to reach level 5's minimum, not any exact value.
		Assert.True((double)prefs["bet"] >= GameData.min_bet(5));
		// The balance is rounded up before the 500 level bonus is added. For example, a win of
		// 3.75 gives ceiling(4985.75) = 4986, then 5486.
		Assert.Equal(Math.Ceiling(5000 - 18 + (double)prefs["total_wins"]) + 500, (double)prefs["coins"]);
	}

	[Fact]
	public void DoubleUpAtMostFourTimes()
	{
		HostRun host = Returning(prefs => { });
		// Seed 4 wins 2.5, and seeds 1, 3, 5 and 7 double it to 5, 10, 20 and 40. A fifth click on
		// the panel is reported as ignored.
		string shown = host.Run(Play, "wait 1", "seed 4", Spin, "wait 4.5",
			"seed 1", WinPanel, "wait 1", "seed 3", WinPanel, "wait 1", "seed 5", WinPanel, "wait 1",
			"seed 7", WinPanel, "wait 1", "show", WinPanel);
		Assert.Contains("Coins \"40\"", shown);
		Assert.Contains("ignored UI Root/Anchor/slots/Win", shown);
		Assert.Equal(5000 - 2.25 + 40, (double)host.Prefs()["coins"]);
	}

	[Fact]
	public void DoubleUpLossTakesTheWinBack()
	{
		HostRun host = Returning(prefs => { });
		// After the win doubles to 5, seed 2 loses it. The panel shows 0, and coins keep only the
		// bet's loss.
		string shown = host.Run(Play, "wait 1", "seed 4", Spin, "wait 4.5",
			"seed 1", WinPanel, "wait 1", "seed 2", WinPanel, "wait 1", "show", WinPanel);
		Assert.Contains("Coins \"0\"", shown);
		Assert.Contains("ignored UI Root/Anchor/slots/Win", shown);
		Assert.Equal(5000 - 2.25, (double)host.Prefs()["coins"]);
	}

	[Fact]
	public void BoostMultipliesTheNextWin()
	{
		HostRun host = Returning(prefs => { });
		// X5 costs 5 of the 50 starting gems, which leaves 45. The Boost button stays locked while
		// the boost waits. The next win, 2.5 from seed 4, pays 12.5, and then boost returns to 0.
		string[] shows = Shows(host.Run(Play, "wait 1", "click UI Root/Anchor/slots/Boost", "wait 1", "show",
			"click UI Root/Anchor/slots/boost_panel(Clone)/X5", "wait 1", "show", "seed 4", Spin, "wait 4.5", "show"));
		Assert.Contains("boost_panel(Clone)", shows[1]);
		Assert.Contains("Text \"WIN x 5\"", shows[2]);
		Assert.Contains("Boost (locked)", shows[2]);
		Assert.Contains("Coins \"12.5\"", shows[3]);
		Assert.Contains("Boost (click)", shows[3]);
		JsonObject prefs = host.Prefs();
		Assert.Equal(45, (int)prefs["gems"]);
		Assert.Equal(0, (int)prefs["boost"]);
		Assert.Equal(5000 - 2.25 + 5 * 2.5, (double)prefs["coins"]);
	}

	[Fact]
	public void BoostWithTooFewGemsOpensTheGemsShop()
	{
		// Three gems are fewer than X5's cost of 5, so the gems shop opens and neither gems nor
		// boost change.
		HostRun host = Returning(prefs => prefs["gems"] = 3);
		string shown = host.Run(Play, "wait 1", "click UI Root/Anchor/slots/Boost", "wait 1",
			"click UI Root/Anchor/slots/boost_panel(Clone)/X5", "wait 1", "show");
		Assert.Contains("wnd_add_gems(Clone)", shown);
		Assert.Equal(3, (int)host.Prefs()["gems"]);
		Assert.Equal(0, (int)host.Prefs()["boost"]);
	}
}
