// The slot screen's controls, each driven through the host as a user would. Level 1:
// bets 0.25 to 5, 9 lines. Seed 1 wins 3.75 on one line; after seed 5 an auto run's first spin wins nothing.
using System.Text.Json.Nodes;
using Xunit;

public class SlotControlsTests
{
	const string Spin = "UI Root/Anchor/slots/Spin";
	const string Auto = "click UI Root/Anchor/slots/Auto";

	[Fact]
	public void BetCyclesThroughTheLevelStepsAndMaxBetJumpsToTheTop()
	{
		string[] clicks = { "Bet", "Bet", "Bet", "Bet", "Bet", "Bet", "Bet", "MaxBet" };
		string[] bets = { "0.5", "1", "2", "4", "5", "0.25", "0.5", "5" };
		string[] totals = { "4.5", "9", "18", "36", "45", "2.25", "4.5", "45" };
		string[] commands = new string[2 * clicks.Length];
		for (int i = 0; i < clicks.Length; i++) {
			commands[2 * i] = "click UI Root/Anchor/slots/" + clicks[i];
			commands[2 * i + 1] = "show";
		}
		HostRun host = new HostRun();
		ShownTree[] shows = ShownTree.All(host.Run(StartTests.Then(commands)));
		for (int i = 0; i < clicks.Length; i++) {
			Assert.Equal(bets[i], shows[i].Text("slots/Bet/Label"));
			Assert.Equal(totals[i], shows[i].Text("slots/LabelTotalBet"));
		}
		Assert.Equal(5.0, (double)host.Prefs()["bet"]);
	}

	[Fact]
	public void LinesCycleFromOneToTheLevelMaximumAndMaxLinesJumpsToIt()
	{
		HostRun host = new HostRun();
		ShownTree[] shows = ShownTree.All(host.Run(StartTests.Then("click UI Root/Anchor/slots/Lines", "show",
			"click UI Root/Anchor/slots/Lines", "show", "click UI Root/Anchor/slots/MaxLines", "show")));
		Assert.Equal(new[] { "1/9", "2/9", "9/9" }, new[] {
			shows[0].Text("slots/Lines/Label"), shows[1].Text("slots/Lines/Label"), shows[2].Text("slots/Lines/Label") });
		Assert.Equal(new[] { "0.25", "0.5", "2.25" }, new[] {
			shows[0].Text("slots/LabelTotalBet"), shows[1].Text("slots/LabelTotalBet"), shows[2].Text("slots/LabelTotalBet") });
		Assert.True(shows[1].Has("slots/Paylines/Line_02"));
		Assert.Equal(9, (int)host.Prefs()["lines"]);
	}

	[Fact]
	public void SpinShowsStopOnceTheReelsMayStopAndASecondTapStopsThemEarly()
	{
		// Left alone the reels of seed 1 turn for more than 3 s; stopped at 0.4 s they rest by 2 s.
		ShownTree[] shows = ShownTree.All(new HostRun().Run(StartTests.Then("seed 1", "click " + Spin, "show", "wait 0.4",
			"show", "click " + Spin, "wait 1.6", "show")));
		string[] locked = { "slots/Bet", "slots/MaxBet", "slots/Lines", "slots/MaxLines", "slots/Auto" };
		foreach (string button in locked) {
			Assert.False(shows[0].TakesClicks(button));
			Assert.False(shows[1].TakesClicks(button));
			Assert.True(shows[2].TakesClicks(button));
		}
		Assert.False(shows[0].TakesClicks("slots/Spin"));
		Assert.True(shows[1].TakesClicks("slots/Spin"));
		Assert.Equal("STOP", shows[1].Text("slots/Spin/Label"));
		Assert.Equal("SPIN", shows[2].Text("slots/Spin/Label"));
		Assert.Equal("3.75", shows[2].Text("slots/Win/Coins"));
		Assert.Equal("3.75", shows[2].Text("slots/Paylines/WON_LABEL"));
		Assert.True(shows[2].Has("slots/Paylines/Line_08"));
	}

	[Fact]
	public void AStopTapStopsASpinThatSwitchingAutoOffStarted()
	{
		// Seed 5's first auto spin ends after 5 s; switched off in the pause that follows, auto asks for one more spin.
		ShownTree[] shows = ShownTree.All(new HostRun().Run(StartTests.Then("seed 5", Auto, "wait 5.8", Auto, "wait 0.4",
			"show", "click " + Spin, "wait 1.6", "show")));
		Assert.Equal("STOP", shows[0].Text("slots/Spin/Label"));
		Assert.Equal("SPIN", shows[1].Text("slots/Spin/Label"));
		Assert.True(shows[1].TakesClicks("slots/Spin"));
	}

	[Fact]
	public void AutoSpinKeepsSpinningUntilSwitchedOffAndStopsWhenCoinsRunShort()
	{
		HostRun host = new HostRun();
		// A press on the locked Spin does not reach it: auto stays on.
		ShownTree[] shows = ShownTree.All(host.Run(StartTests.Then("seed 5", Auto, "wait 1", "press " + Spin, "release " + Spin,
			"wait 11", "show", Auto, "wait 8", "show")));
		Assert.DoesNotContain("ico_lamp_red", shows[0].Line("slots/Auto/Lamp"));
		Assert.Contains("ico_lamp_red", shows[1].Line("slots/Auto/Lamp"));
		Assert.False(shows[0].TakesClicks("slots/Bet"));
		Assert.True(shows[1].TakesClicks("slots/Bet"));
		double bets = (double)host.Prefs()["total_bets"];
		Assert.True(bets >= 3 * 2.25, "auto spins: " + bets / 2.25);

		// A press held past the button's pressedTime starts auto-spin too.
		host.Run("click UI Root/Anchor/lobby/Play", "wait 1", "seed 5", "press " + Spin, "wait 1.5", "release " + Spin,
			"wait 10", Auto, "wait 8");
		Assert.True((double)host.Prefs()["total_bets"] >= bets + 2 * 2.25);

		// Auto switched off during such a hold: letting go asks for no further spin.
		double held = (double)host.Prefs()["total_bets"];
		host.Run("click UI Root/Anchor/lobby/Play", "wait 1", "seed 5", "press " + Spin, "wait 1.5", Auto, "wait 6",
			"release " + Spin, "wait 1");
		Assert.Equal(held + 2.25, (double)host.Prefs()["total_bets"], 3);

		// Coins for one spin only: the second is refused, auto stops and the coins shop opens.
		host.SetPrefs(prefs => prefs["coins"] = 3.5);
		// One Spin tap with too few coins opens the shop once.
		const string Close = "click UI Root/Anchor/wnd_add_found(Clone)/Window/Close";
		ShownTree[] shows2 = ShownTree.All(host.Run("click UI Root/Anchor/lobby/Play", "wait 1", "seed 5", Auto, "wait 12",
			"show", Close, "wait 1", "click " + Spin, "wait 1", Close, "wait 1", "show"));
		ShownTree refused = shows2[0];
		Assert.False(shows2[1].Has("wnd_add_found(Clone)"));
		Assert.True(refused.Has("wnd_add_found(Clone)"));
		Assert.True(refused.TakesClicks("slots/Spin"));
		Assert.True(refused.TakesClicks("slots/Bet"));
		JsonObject prefs = host.Prefs();
		Assert.Equal(1.25, (double)prefs["coins"]);
	}

	[Fact]
	public void BackLeavesAutoSpinFirstAndReturnsToTheLobbyOnlyWhenTheReelsAreStill()
	{
		// At 0.9 s the back key lands on a frame where the lamp's blink changes: the lamp must still end red.
		ShownTree[] shows = ShownTree.All(new HostRun().Run(StartTests.Then("seed 5", Auto, "wait 0.9", "back", "wait 0.2", "show", "back",
			"wait 0.2", "show", "wait 6", "show", "back", "wait 1.5", "show")));
		Assert.True(shows[0].Has("slots"));
		Assert.Contains("ico_lamp_red", shows[0].Line("slots/Auto/Lamp"));
		Assert.False(shows[0].TakesClicks("slots/Spin"));
		Assert.True(shows[1].Has("slots"));
		Assert.True(shows[2].TakesClicks("slots/Spin"));
		Assert.True(shows[3].Has("lobby"));
		Assert.False(shows[3].Has("slots"));

		// Back in the pause between two auto spins, after the stop that kept them locked: the controls unlock.
		ShownTree paused = ShownTree.All(new HostRun().Run(StartTests.Then("seed 5", Auto, "wait 5.8", "back", "wait 2",
			"show")))[0];
		Assert.True(paused.TakesClicks("slots/Bet"));
		Assert.True(paused.TakesClicks("slots/Spin"));
	}
}
