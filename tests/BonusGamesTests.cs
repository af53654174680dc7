// The wheel of fortune and the two bonus games (cards, boxes), driven through the start as a user would.
using System;
using System.Linq;
using Xunit;

public class BonusGamesTests
{
	const string Wheel = "UI Root/Anchor/wnd_wheel_fortune(Clone)/Window/";
	const string WheelResult = "UI Root/Anchor/wnd_win_wheel_fortune(Clone)/Window/";
	const string Card = "UI Root/Anchor/wnd_bonus_game_card(Clone)/Window/";
	const string Box = "UI Root/Anchor/wnd_bonus_game_box(Clone)/Window/";

	// What each `show` printed, in order.
	static string[] Shows(string output)
	{
		return output.Split("\nUI Root\n").Skip(1).ToArray();
	}

	// A new user on the slots screen (the first play gives 100 extra wilds and bonuses) whose first spin, with
	// seed 8, stops with three bonus marks: the card game opens.
	static readonly string[] ToTheCardGame = {
		"click UI Root/Anchor/lobby/Play", "wait 2",
		"click UI Root/Anchor/wnd_extra_marks_present(Clone)/Window/Close", "wait 1",
		"seed 8", "click UI Root/Anchor/slots/Spin", "wait 6" };

	[Fact]
	public void TheWheelSpinsToAPrizeThatTheProfileGets()
	{
		HostRun host = new HostRun();
		host.Run();
		host.SetPrefs(prefs => prefs["gems"] = 15);
		string[] shows = Shows(host.Run(
			"show", "seed 2", "click UI Root/Anchor/lobby/Wheel", "wait 1", "show",
			"click " + Wheel + "Push", "wait 1", "show", "wait 4", "show",
			"click " + WheelResult + "Again", "wait 1", "click " + Wheel + "Push", "wait 5",
			"click " + WheelResult + "Again", "wait 1", "show",
			"click UI Root/Anchor/wnd_add_gems(Clone)/Window/Close", "wait 1",
			"click " + WheelResult + "Ok", "wait 1", "show"));

		Assert.Contains("Wheel (click)\n        Icon sprite=ico_wheel\n        Timer \"READY\"", shows[0]);
		// The click restarted the countdown and opened the wheel with its six prizes.
		Assert.Contains("Timer \"23:59:5", shows[1]);
		foreach (string prize in new[] { "Crystals \"10\"", "Treasury \"", "MagicBox \"Discount\n +100%\"", "Wild \"30\"", "Bonus \"30\"", "Scatter \"30\"" }) {
			Assert.Contains(prize, shows[1]);
		}
		Assert.Contains("Push (click)", shows[1]);
		Assert.Contains("Push (locked)", shows[2]);
		Assert.DoesNotContain("wnd_win_wheel_fortune", shows[2]);
		// Seed 2 draws the magic box holding a purchase discount of 100%.
		Assert.Contains("Description \"Discount\n +100%\"", shows[3]);
		// Again cost 10 of the 15 gems; with 5 left, the next Again opens the gems shop.
		Assert.Contains("LabelGems \"5\"", shows[4]);
		Assert.Contains("wnd_add_gems(Clone)", shows[4]);
		Assert.DoesNotContain("wnd_wheel_fortune", shows[5]);
		Assert.DoesNotContain("wnd_win_wheel_fortune", shows[5]);
		// The second spin gave 30 extra bonuses; Ok kept the discount.
		Assert.Equal(5, (int)host.Prefs()["gems"]);
		Assert.Equal(30, (int)host.Prefs()["extra_bonus"]);
		Assert.Equal(100, (int)host.Prefs()["wheel_purchase_bonus"]);
	}

	[Fact]
	public void TheCardGameDoublesAndQuadruplesTheWinAndTakeCreditsIt()
	{
		HostRun host = new HostRun();
		string[] shows = Shows(host.Run(ToTheCardGame.Concat(new[] {
			"show", "seed 1", "click " + Card + "Red", "wait 0.5", "show", "wait 2", "show",
			"click " + Card + "Diamond", "wait 2.5", "show",
			"click " + Card + "Take", "wait 1", "show", "wait 5", "show" }).ToArray()));

		// Three marks: the win is the total bet (0.25 on 9 lines).
		Assert.Contains("Win \"2.25\"\n        X2 \"4.5\"\n        X4 \"9\"", shows[0]);
		// While the card turns, every button is locked.
		foreach (string button in new[] { "Red", "Black", "Diamond", "Leaf", "Heart", "Clover", "Take" }) {
			Assert.Contains(button + " (locked)", shows[1]);
			Assert.Contains(button + " (click)", shows[2]);
		}
		Assert.Contains("X2 \"9\"\n        X4 \"18\"", shows[2]);
		// Red won: the turned card shows a heart.
		Assert.Contains("Card1\n            Back sprite=card_back\n            Front sprite=card_heart", shows[2]);
		Assert.Contains("Win \"18\"\n        X2 \"36\"\n        X4 \"72\"", shows[3]);
		// The coins fly for five seconds before the win is credited and the window closes.
		Assert.Contains("Coins\n", shows[4]);
		Assert.DoesNotContain("wnd_bonus_game_card", shows[5]);
		Assert.Equal(5000 - 2.25 + 18, (double)host.Prefs()["coins"]);
	}

	[Fact]
	public void TheCardGameEndsOnAMissOrAfterFiveRightGuesses()
	{
		HostRun miss = new HostRun();
		string[] shows = Shows(miss.Run(ToTheCardGame.Concat(new[] {
			"seed 1", "click " + Card + "Red", "wait 2.5", "click " + Card + "Heart", "wait 2.5", "show", "wait 2", "show" }).ToArray()));
		Assert.Contains("Win \"0\"\n        X2 \"0\"\n        X4 \"0\"", shows[0]);
		Assert.DoesNotContain("wnd_bonus_game_card", shows[1]);
		Assert.Equal(5000 - 2.25, (double)miss.Prefs()["coins"]);

		HostRun fiveRight = new HostRun();
		string output = fiveRight.Run(ToTheCardGame.Concat(Enumerable.Repeat(new[] {
			"seed 1", "click " + Card + "Red", "wait 2.5" }, 5).SelectMany(guess => guess)).Concat(new[] { "wait 6", "show" }).ToArray());
		Assert.DoesNotContain("no active object", output);
		Assert.DoesNotContain("wnd_bonus_game_card", Shows(output).Last());
		Assert.Equal(5000 - 2.25 + 2.25 * 32, (double)fiveRight.Prefs()["coins"]);
	}

	[Fact]
	public void TheBoxGameCreditsThePickedBoxAndClosesByItself()
	{
		HostRun host = new HostRun();
		// The card game came first (and is lost at once); the next three bonus marks, seed 23, open the box game.
		string[] shows = Shows(host.Run(ToTheCardGame.Concat(new[] {
			"click " + Card + "Black", "wait 3", "seed 23", "click UI Root/Anchor/slots/Spin", "wait 6", "show",
			"click " + Box + "Box6", "wait 2", "show", "wait 3", "show" }).ToArray()));

		// No prize shows before the pick; after it, six: coins by the total bet 2.25 (x4, x8, x12), wilds, scatters and gems.
		Assert.DoesNotContain("Label \"+", shows[0]);
		string[] prizes = Enumerable.Range(1, 6).Select(box => Prize(shows[1], box)).ToArray();
		Assert.Equal(new[] { "ico_coins 18", "ico_coins 27", "ico_coins 9", "ico_crystal 9", "ico_scatt_on 28", "ico_wild_on 27" },
			prizes.OrderBy(prize => prize, StringComparer.Ordinal).ToArray());
		Assert.Equal("ico_crystal 9", prizes[5]);
		Assert.Equal(6, shows[1].Substring(shows[1].IndexOf("wnd_bonus_game_box")).Split(" (locked)").Length - 1);
		Assert.DoesNotContain("wnd_bonus_game_box", shows[2]);
		Assert.Equal(50 + 9, (int)host.Prefs()["gems"]);
	}

	// "icon amount" of box N as shown.
	static string Prize(string show, int box)
	{
		string[] lines = show.Substring(show.IndexOf("Box" + box + " (")).Split('\n');
		string amount = lines[4].Trim().Replace("Label \"+ ", "").TrimEnd('"');
		return lines[5].Trim().Replace("Icon sprite=", "") + " " + amount;
	}
}
