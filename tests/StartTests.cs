// The start: the lobby, the slots screen and a spin, driven through the host as a new user would.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// What one `show` printed, by path: "slots/Bet/Label" -> the rest of its line (" \"0.25\"", " (click)", ...).
public class ShownTree
{
	/// <summary>
	/// Keys are full paths joined by "/". A later node with the same path overwrites the earlier
	/// one.
	/// </summary>
	readonly Dictionary<string, string> nodes = new Dictionary<string, string>();

	public ShownTree(string show)
	{
		List<string> path = new List<string>();
		foreach (string line in show.Split('\n')) {
			// Indentation is two spaces per level, and lines that begin with "[" after their
			// spaces are skipped.
			string body = line.TrimStart(' ');
			if (body.Length == 0 || body.StartsWith("[")) {
				continue;
			}
			int depth = (line.Length - body.Length) / 2;
			// The name runs lazily up to the first marker or the end of the line. For example, '
			// Label "0.25"' has depth 2, name Label and rest ' "0.25"'.
			string name = Regex.Match(body, @"^.+?(?= ""| sprite=| \(click\)| \(locked\)| \[| slider=|$)").Value;
			// Cuts the path back to the parent's depth. If the indentation jumps more than one
			// level, RemoveRange throws.
			path.RemoveRange(depth, path.Count - depth);
			path.Add(name);
			nodes[string.Join("/", path)] = body.Substring(name.Length);
		}
	}

	// Every show of a run's output, in order.
	public static ShownTree[] All(string output)
	{
		// The split removes the "UI Root" line, so it is restored. Part 0 holds the output before
		// the first show and is dropped, and output without a show gives an empty array.
		string[] parts = output.Split("\nUI Root\n");
		ShownTree[] shows = new ShownTree[parts.Length - 1];
		for (int i = 1; i < parts.Length; i++) {
			shows[i - 1] = new ShownTree("UI Root\n" + parts[i]);
		}
		return shows;
	}

	public bool Has(string path)
	{
		return nodes.ContainsKey("UI Root/Anchor/" + path);
	}

	public string Text(string path)
	{
		// The greedy match spans from the first quote to the last one. A line without quotes gives
		// null.
		Match text = Regex.Match(Line(path), "\"(.*)\"");
		return text.Success ? text.Groups[1].Value : null;
	}

	public float Number(string path)
	{
		// Invariant culture parses "0.25" whatever the machine's locale. A null Text throws.
		return float.Parse(Text(path), CultureInfo.InvariantCulture);
	}

	public string Line(string path)
	{
		// Paths are relative to UI Root/Anchor, and an unknown path throws, unlike Has.
		return nodes["UI Root/Anchor/" + path];
	}

	public bool TakesClicks(string path)
	{
		return Line(path).Contains("(click)");
	}
}

public class StartTests
{
	/// <summary>
	/// This assumes a new profile, whose first entry to the slots opens the extra-marks present
	/// that must be closed.
	/// </summary>
	internal static readonly string[] ToTheSlots = {
		"click UI Root/Anchor/lobby/Play", "wait 1", "click UI Root/Anchor/wnd_extra_marks_present(Clone)/Window/Close", "wait 1" };

	internal static string[] Then(params string[] commands)
	{
		List<string> all = new List<string>(ToTheSlots);
		all.AddRange(commands);
		return all.ToArray();
	}

	[Fact]
	public void TheStartShowsTheLobbyWithLevelCoinsAndGems()
	{
		ShownTree lobby = ShownTree.All(new HostRun().Run("show"))[0];
		Assert.Equal("1", lobby.Text("lobby/LabelLevel"));
		Assert.Equal("5000", lobby.Text("lobby/LabelCoins"));
		Assert.Equal("50", lobby.Text("lobby/LabelGems"));
		Assert.True(lobby.TakesClicks("lobby/Play"));
	}

	[Fact]
	public void PlayOpensTheSlotsWithFiveReelsAndTheBetAndLinesLabels()
	{
		ShownTree slots = ShownTree.All(new HostRun().Run("click UI Root/Anchor/lobby/Play", "wait 1", "show"))[0];
		Assert.False(slots.Has("lobby"));
		for (int reel = 0; reel < 5; reel++) {
			Assert.True(slots.Has("slots/Reels/Baraban" + reel + "/BarabanSprite"));
		}
		// Reels 0 to 4 are present and reel 5 is not, so there are exactly five.
		Assert.False(slots.Has("slots/Reels/Baraban5"));
		Assert.Equal("0.25", slots.Text("slots/Bet/Label"));
		Assert.Equal("9/9", slots.Text("slots/Lines/Label"));
		Assert.Equal("2.25", slots.Text("slots/LabelTotalBet"));
		Assert.Equal("5000", slots.Text("slots/LabelCoins"));
	}

	[Fact]
	public void ASpinTakesBetTimesLinesAndTheReelsStopByThemselves()
	{
		HostRun host = new HostRun();
		// Seed 1 wins 3.75 on one line.
		ShownTree[] shows = ShownTree.All(host.Run(Then("show", "seed 1", "click UI Root/Anchor/slots/Spin", "wait 1", "show",
			"wait 5", "show")));
		float before = shows[0].Number("slots/LabelCoins");
		Assert.Equal("STOP", shows[1].Text("slots/Spin/Label"));
		Assert.Equal("0", shows[1].Text("slots/Win/Coins"));
		ShownTree after = shows[2];
		Assert.Equal("SPIN", after.Text("slots/Spin/Label"));
		Assert.True(after.TakesClicks("slots/Bet"));
		float win = after.Number("slots/Win/Coins");
		Assert.True(win > 0);
		// The screen's coins match before − 0.25 × 9 + win in floats. The saved prefs are compared
		// to three decimals below.
		Assert.Equal(before - 0.25f * 9 + win, after.Number("slots/LabelCoins"));
		JsonObject prefs = host.Prefs();
		Assert.Equal(before - 0.25 * 9 + win, (double)prefs["coins"], 3);
		Assert.Equal(0.25 * 9, (double)prefs["total_bets"], 3);
	}
}
