// What the lobby offers, each driven through the host as a user would. The billing stand-in never pays, so the
// paid path runs with StartupHook below loaded into the host's own process.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>
/// A HostRun keeps its data folder between Run calls, so a second Run starts from the profile the
/// first one saved, as after a restart.
/// </summary>
public class LobbyTests
{
	const string Lobby = "UI Root/Anchor/lobby/";

	static HostRun Host()
	{
		HostRun host = new HostRun();
		// The runtime loads this assembly into the host process and calls StartupHook.Initialize
		// before the host's Main, which makes the `paid`, `sounds` and `fx` lines work there.
		host.env["DOTNET_STARTUP_HOOKS"] = typeof(StartupHook).Assembly.Location;
		return host;
	}

	// What each `show` printed (and what came after it, up to the next one); [0] is what came before the first.
	static string[] Shows(string output)
	{
		// With Multiline, ^ matches at each line start, so every line that is exactly "UI Root"
		// starts a new part and is itself dropped: "a\nUI Root\nb" gives "a\n" and "b", making
		// shows[1] the first show.
		return Regex.Split(output, "^UI Root\n", RegexOptions.Multiline);
	}

	static string[] Lines(string output, string prefix)
	{
		return Array.FindAll(output.Split('\n'), line => line.StartsWith(prefix));
	}

	[Fact]
	public void Settings()
	{
		HostRun host = Host();
		string settings = "UI Root/Anchor/wnd_settings(Clone)/Window/";
		// The sound of a Spin is heard (shown) only with Sound on.
		string[] spin = { "click " + settings + "Close", "wait 1", "click " + Lobby + "Play", "wait 1",
			"click UI Root/Anchor/wnd_extra_marks_present(Clone)/Window/Close", "wait 1", "click UI Root/Anchor/slots/Spin", "show" };
		// `sounds` runs before Settings opens and again after Music is switched off, and `fx cash`
		// lists once more after Sound is switched off, which gives the three lines checked below.
		string shown = host.Run(new[] { "sounds", "click " + Lobby + "Settings", "wait 1", "show",
			"click " + settings + "Music", "sounds", "click " + settings + "Sound", "fx cash" }.Concat(spin).ToArray());
		Assert.DoesNotContain("Spin Button playing", shown);
		Assert.Contains("Music (click) [x]", shown);
		Assert.Contains("Sound (click) [x]", shown);
		Assert.Equal(new[] { "[sounds] intro", "[sounds]", "[sounds]" }, Lines(shown, "[sounds]"));
		Assert.Equal(0, (int)host.Prefs()["ENABLE_MUSIC"]);
		Assert.Equal(0, (int)host.Prefs()["ENABLE_SOUND"]);

		// This run starts with both switches saved as 0, so its first `sounds` is empty; switching
		// them back on restarts the intro beside cash.
		shown = host.Run(new[] { "sounds", "click " + Lobby + "Settings", "wait 1", "show",
			"click " + settings + "Music", "click " + settings + "Sound", "fx cash" }.Concat(spin).ToArray());
		Assert.Contains("\nSpin Button playing=Spin Button\n", shown);
		Assert.Contains("Music (click) [ ]", shown);
		Assert.Contains("Sound (click) [ ]", shown);
		Assert.Equal(new[] { "[sounds]", "[sounds] intro, cash" }, Lines(shown, "[sounds]"));
	}

	[Fact]
	public void HelpAndRateUs()
	{
		HostRun host = Host();
		string[] shows = Shows(host.Run("click " + Lobby + "Help", "wait 1", "show",
			"click UI Root/Anchor/wnd_help(Clone)/Window/Close", "wait 1", "show"));
		Assert.Contains("wnd_help(Clone)", shows[1]);
		Assert.DoesNotContain("wnd_help", shows[2]);

		// Rate us comes after the level up to 5.
		host.SetPrefs(prefs => { prefs["level"] = 4; prefs["experience"] = 99999.5f; prefs["play_times"] = 1; });
		shows = Shows(host.Run("seed 1", "click " + Lobby + "Play", "wait 1", "click UI Root/Anchor/slots/Spin", "wait 8",
			"click UI Root/Anchor/wnd_level_up(Clone)/Window/Close", "wait 1", "show",
			"click UI Root/Anchor/wnd_rate_us(Clone)/Window/Rate", "wait 1", "show"));
		Assert.Contains("wnd_rate_us(Clone)", shows[1]);
		Assert.Contains("[device] OpenURL https://play.google.com/store/apps/details?id=com.example.slots\n", shows[1]);
		Assert.DoesNotContain("wnd_rate_us", shows[2]);
	}

	[Fact]
	public void BuyCoinsAndGems()
	{
		HostRun host = Host();
		string coins = "UI Root/Anchor/wnd_add_found(Clone)/Window/";
		string shown = host.Run("click " + Lobby + "Buy", "wait 1", "show", "click " + coins + "Grid/price_19/Buy",
			"click " + coins + "Close", "wait 1", "click " + Lobby + "Gems", "wait 1", "show",
			"click UI Root/Anchor/wnd_add_gems(Clone)/Window/Grid/price_15/Buy");
		// The 25,000 pack with its own 10%: 25,000 × 110 / 100 = 27,500; the regex escapes the
		// plus and the dollar.
		string row = "Coins \"      25,000\"\n *Percent \"\\+10%\"\n *Total \"= +27,500\"\n *Cost \"\\$4.99\"";
		Assert.Matches("price_19\n.*\n.*\n *" + row, shown);
		Assert.Matches("price_18\n *Bg sprite=win_tab_pur(.*\n)*? *UILabel \"MOST\"\n *UILabel \"POPULAR\"", shown);
		Assert.Matches("price_15\n *Bg sprite=win_tab_red(.*\n)*? *UILabel \"BEST\"\n *UILabel \"VALUE\"", shown);
		Assert.Matches("Coins \"       1,000\"\n *Percent \"\\+100%\"\n *Total \"= +2,000\"\n *Cost \"\\$99.99\"", shown);
		Assert.Contains("[billing] purchase coins_2: not paid", shown);
		Assert.Contains("[billing] purchase gems_6: not paid", shown);
		Assert.Equal(5000f, (float)host.Prefs()["coins"]);
		Assert.Equal(50, (int)host.Prefs()["gems"]);

		// With a wheel purchase bonus of 20 %: the badge, the percents animated up, then a paid pack.
		host.SetPrefs(prefs => prefs["wheel_purchase_bonus"] = 20);
		shown = host.Run("click " + Lobby + "Buy", "wait 2", "show", "paid coins_2", "wait 1", "show");
		string[] parts = shown.Split("[billing] consume coins_2\n");
		// One consume line means one payment; the split parts the output into what came before it
		// and after it.
		Assert.Equal(2, parts.Length);
		Assert.Matches("WheelBonus\n.*\n *Percent \"\\+20%\"", parts[0]);
		// The wheel bonus adds to the pack's own percent: 10 + 20 = 30%, so 25,000 × 130 / 100 =
		// 32,500, the amount credited below.
		Assert.Matches("Percent \"\\+30%\"\n *Total \"= +32,500\"", parts[0]);
		Assert.Matches(row, parts[1]);
		Assert.Equal(5000f + 32500f, (float)host.Prefs()["coins"]);
	}

	[Fact]
	public void ExtraShop()
	{
		HostRun host = Host();
		string shop = "UI Root/Anchor/wnd_shop(Clone)/Window/";
		string[] shows = Shows(host.Run("click " + Lobby + "Shop", "wait 1", "show", "click " + shop + "BuyWild",
			"click " + shop + "BuyBonus", "click " + shop + "BuyScatter", "paid wild", "paid scatter", "paid scatter", "show"));
		Assert.Matches("WildCount \"0\"\n *BonusCount \"0\"\n *ScatterCount \"0\"", shows[1]);
		Assert.Contains("[billing] purchase wild: not paid\n[billing] purchase bonus: not paid\n[billing] purchase scatter: not paid\n", shows[1]);
		// One wild and two scatter payments give 50 and 100, so each such pack adds 50; the unpaid
		// bonus stays 0.
		Assert.Matches("WildCount \"50\"\n *BonusCount \"0\"\n *ScatterCount \"100\"", shows[2]);
	}

	[Fact]
	public void TimedBonus()
	{
		HostRun host = Host();
		string ready = "Bonus \\(click\\)\n.*\n *Timer \"READY\"", counting = "Bonus \\(click\\)\n.*\n *Timer \"2:59:\\d\\d\"";
		// This Bonus click comes during the countdown; shows[3] has no bonus window and the coins
		// stay 5500, so the click was ignored.
		string[] shows = Shows(host.Run("show", "click " + Lobby + "Bonus", "wait 1", "show", "click " + Lobby + "Bonus", "wait 6", "show"));
		Assert.Matches(ready, shows[1]);
		Assert.Matches(counting, shows[2]);
		Assert.Matches("wnd_bonus_by_timer\\(Clone\\)\n(.*\n)* *Bonus \"500\"", shows[2]);
		Assert.Matches(counting, shows[3]);
		Assert.DoesNotContain("wnd_bonus_by_timer", shows[3]);
		Assert.Equal(5500f, (float)host.Prefs()["coins"]);

		// After a restart the countdown goes on and a click is still ignored; once due, the bonus is the level's.
		shows = Shows(host.Run("wait 1", "show", "click " + Lobby + "Bonus", "wait 1", "show"));
		Assert.Matches(counting, shows[1]);
		Assert.DoesNotContain("wnd_bonus_by_timer", shows[2]);
		Assert.Equal(5500f, (float)host.Prefs()["coins"]);
		// Level 10 and a due time a minute past, in the round-trip "o" format: the timer reads
		// READY again, and the level-10 bonus of 2000 makes 5500 + 2000 = 7500.
		host.SetPrefs(prefs => { prefs["level"] = 10; prefs["next_bonus_time"] = DateTime.Now.AddMinutes(-1).ToString("o"); });
		shows = Shows(host.Run("show", "click " + Lobby + "Bonus", "wait 1", "show"));
		Assert.Matches(ready, shows[1]);
		Assert.Matches("Bonus \"2000\"", shows[2]);
		Assert.Equal(7500f, (float)host.Prefs()["coins"]);
	}

	[Fact]
	public void Hud()
	{
		HostRun host = Host();
		// A Run with no commands creates the saved profile that SetPrefs must read before it can
		// change it.
		host.Run();
		host.SetPrefs(prefs => { prefs["level"] = 4; prefs["experience"] = 99999.5f; prefs["play_times"] = 1; });
		// Between the first two shows the timed bonus adds 500 coins, gems_1 adds 10 gems and the
		// scatter pack lights its icon; the spin then reaches level 5.
		string[] shows = Shows(host.Run("show", "click " + Lobby + "Bonus", "wait 6", "paid gems_1", "paid scatter", "wait 1", "show",
			"seed 1", "click " + Lobby + "Play", "wait 1", "click UI Root/Anchor/slots/Spin", "wait 8",
			"click UI Root/Anchor/wnd_level_up(Clone)/Window/Close", "wait 1", "click UI Root/Anchor/wnd_rate_us(Clone)/Window/Close",
			"wait 1", "click UI Root/Anchor/slots/Lobby", "wait 1", "show"));
		string hud = "LabelLevel \"{0}\"\n *LabelExp \"{1}\"\n *ExpBar slider={2}\n *LabelCoins \"{3}\"\n *LabelGems \"{4}\"\n"
			+ " *IcoScatter sprite=ico_scatt_{5}\n *IcoWild sprite=ico_wild_off\n *IcoBonus sprite=ico_bonus_off\n";
		Assert.Matches(string.Format(hud, 4, 100000, 1, 5000, 50, "off"), shows[1]);
		Assert.Matches(string.Format(hud, 4, 100000, 1, 5500, 60, "on"), shows[2]);
		// The coins after the spin depend on its win, so they come from the saved profile, with at
		// most two decimals as the label shows them.
		Assert.Matches(string.Format(hud, 5, 0, 0, ((float)host.Prefs()["coins"]).ToString("0.##"), 60, "on"), shows[3]);
	}

	[Fact]
	public void Back()
	{
		HostRun host = Host();
		string[] shows = Shows(host.Run("click " + Lobby + "Help", "wait 1", "back", "wait 1", "click " + Lobby + "Wheel", "wait 1",
			"back", "wait 1", "show"));
		Assert.DoesNotContain("wnd_help", shows[1]);
		Assert.Contains("wnd_wheel_fortune(Clone)", shows[1]);
		Assert.DoesNotContain("[ads] interstitial shown", shows[0] + shows[1]);

		string next = DateTime.Now.AddHours(1).ToString("o");
		host.SetPrefs(prefs => prefs["next_bonus_time"] = next);
		// In the lobby with no window open, the first back shows the interstitial and the second
		// ends the session, so only one show is printed.
		shows = Shows(host.Run("back", "wait 1", "show", "back", "wait 1", "show"));
		Assert.Equal(2, shows.Length);
		Assert.Contains("[ads] interstitial shown", shows[0]);
		// The delay is in milliseconds, about the hour until next_bonus_time; the range 3,500,000
		// to 3,699,000 allows for the seconds spent before quitting.
		Assert.Matches("\\[device\\] .*CallStatic\\(SetNotification, 1, 3[56]\\d\\d000, Slots, Your free bonus of 500 coins is ready!", shows[1]);
		Assert.Single(Lines(shows[1], "[device] net.agasper.unitynotification.UnityNotificationManager.CallStatic(SetNotification"));
		Assert.EndsWith("[quit event] Your bonus of 500 coins is waiting for you! | " + next + "\n", shows[1]);
	}

	[Fact]
	public void Ads()
	{
		HostRun host = Host();
		string shown = host.Run("click " + Lobby + "Settings", "wait 1", "click UI Root/Anchor/wnd_settings(Clone)/Window/Close", "wait 1",
			"click " + Lobby + "Help", "wait 1", "click UI Root/Anchor/wnd_help(Clone)/Window/Close", "wait 1",
			"click " + Lobby + "Buy", "wait 1", "click UI Root/Anchor/wnd_add_found(Clone)/Window/Close", "wait 1",
			"click " + Lobby + "Gems", "wait 1", "click UI Root/Anchor/wnd_add_gems(Clone)/Window/Close", "wait 1",
			"back", "wait 1", "back", "wait 1");
		// Four windows open and close, yet the banner shows and hides only twice; the two backs
		// show and close the interstitial, and a new one then loads.
		Assert.Equal(new[] { "[ads] interstitial loaded", "[ads] banner loaded", "[ads] banner shown", "[ads] banner hidden",
			"[ads] banner shown", "[ads] banner hidden", "[ads] interstitial shown", "[ads] interstitial closed",
			"[ads] interstitial loaded" }, Lines(shown, "[ads]"));
	}
}

// Loaded by the host process when DOTNET_STARTUP_HOOKS names this assembly. Adds test lines to the host's input:
// `paid SKU` (the store has been paid for SKU: raises OpenIABEventManager.purchaseSucceededEvent, as a paying store
// would), `sounds` (prints the clips playing), `fx NAME` (plays an effect, then prints the clips playing), and prints
// what OpenIABSlots hands to its quit event.
internal class StartupHook
{
	/// <summary>
	/// Every line the host reads from the console from here on passes through HookedInput.
	/// </summary>
	public static void Initialize()
	{
		Console.SetIn(new HookedInput(Console.In));
	}

	class HookedInput : TextReader
	{
		readonly TextReader input;
		bool quitEventHooked;

		public HookedInput(TextReader input)
		{
			this.input = input;
		}

		public override string ReadLine()
		{
			// OpenIABSlots.instance may not exist yet, so each read checks for it; the flag
			// attaches the handler just once.
			if (!quitEventHooked && OpenIABSlots.instance != null) {
				quitEventHooked = true;
				OpenIABSlots.instance.m_QuitEvent += (sender, e) =>
					Console.WriteLine("[quit event] " + sender + " | " + ((EventTimerData)e).m_Time.ToString("o"));
			}
			string line = input.ReadLine();
			if (line == null) {
				return null;
			}
			if (line.StartsWith("paid ")) {
				// The private static backing field holds every subscriber's delegate, so invoking
				// it calls each handler as a paying store would.
				FieldInfo succeeded = typeof(OpenIABEventManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic);
				Action<Purchase> raise = (Action<Purchase>)succeeded.GetValue(null);
				raise(new Purchase { Sku = line.Substring(5) });
				return "";
			}
			if (line.StartsWith("fx ")) {
				SoundManager.PlayFX(line.Substring(3));
				// Turning the line into `sounds` lists what plays right after the effect starts,
				// the effect included.
				line = "sounds";
			}
			if (line == "sounds") {
				var playing = new System.Collections.Generic.List<string>();
				foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>()) {
					if (source.isPlaying && source.clip != null) {
						playing.Add(source.clip.name);
					}
				}
				Console.WriteLine(("[sounds] " + string.Join(", ", playing)).TrimEnd());
				return "";
			}
			return line;
		}
	}
}
