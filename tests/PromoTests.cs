// The other-apps promo: the lobby button, the promo window, its store links, the window every spin_ad spins, and the
// game without the server. Each test runs stubs/PromoServer (built beside the tests) on a free port of its own.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

public class PromoTests
{
	const string Window = "UI Root/Anchor/wnd_promo(Clone)/Window/";
	/// <summary>
	/// Spin and ToSlots hold several commands joined by newlines; HostRun joins its commands with
	/// newlines too, so each expands into separate host lines.
	/// </summary>
	const string Spin = "click UI Root/Anchor/slots/Spin\nwait 4";
	const string ToSlots = "seed 1\nclick UI Root/Anchor/lobby/Play\nwait 1\nclick UI Root/Anchor/wnd_extra_marks_present(Clone)/Window/Close\nwait 1";

	// The promo server as its own process; Log() stops it and gives what it printed.
	class Server : IDisposable
	{
		/// <summary>
		/// Each server gets a port of its own, so each test's server and host stay apart.
		/// </summary>
		public readonly int port = FreePort();
		readonly Process process;

		public Server(string folder, string[] args)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet");
			start.ArgumentList.Add(Path.Combine(folder, "PromoServer.dll"));
			start.ArgumentList.Add(port.ToString());
			foreach (string arg in args) {
				start.ArgumentList.Add(arg);
			}
			start.RedirectStandardOutput = true;
			process = Process.Start(start);
			// Reading the first line waits until the server is listening, so no host starts before
			// it can connect.
			Assert.Equal("promo server listening on 127.0.0.1:" + port, process.StandardOutput.ReadLine());
		}

		public Server(params string[] args) : this(AppContext.BaseDirectory, args) { }

		public HostRun Host()
		{
			HostRun host = new HostRun();
			// The stub WWW sends the two promo hosts of this map to this server's port.
			host.env["SLOTS_HOST_MAP"] = Map(port);
			return host;
		}

		public string Log()
		{
			// Killing first ends the output stream, so ReadToEnd returns all the server printed; a
			// later Dispose does nothing, the process having exited.
			Dispose();
			return process.StandardOutput.ReadToEnd();
		}

		public void Dispose()
		{
			if (!process.HasExited) {
				process.Kill();
				process.WaitForExit();
			}
		}
	}

	static string Map(int port)
	{
		return "otherapps.promo-server.example=127.0.0.1:" + port + ",otherapps.example=127.0.0.1:" + port;
	}

	static int FreePort()
	{
		// Port 0 lets the system pick an unused port, read back after Start.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	static string[] Names(string shown)
	{
		// The dot stops at a newline, so each name is the rest of its line up to the last quote.
		return Regex.Matches(shown, "Name \"(.*)\"").Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void TheLobbyButtonAppearsOnceTheIconsAreCachedAndSaysNewOnlyForANewPromo()
	{
		using (Server server = new Server()) {
			HostRun host = server.Host();
			string shown = host.Run("show");
			Assert.Contains("Promo (click)\n        LabelPromoNew \"NEW\"", shown);
			// The first start downloads and caches one .data file per promo icon, three here.
			Assert.Equal(3, Directory.GetFiles(Path.Combine(host.dataDir, "promo"), "*.data").Length);
		}

		// A server whose promos are not new, one of them with an image that fails: the button without the label.
		string folder = Path.Combine(Path.GetTempPath(), "promo-server-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		// The built server is copied to a folder of its own so that its promos.json can be
		// replaced there.
		foreach (string file in new[] { "PromoServer.dll", "PromoServer.deps.json", "PromoServer.runtimeconfig.json" }) {
			File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(folder, file));
		}
		File.WriteAllText(Path.Combine(folder, "promos.json"), "{\"promos\": [{\"name\": \"FruitFarm\", \"icon\": \"fruit_farm\", "
			+ "\"url\": \"https://play.google.com/store/apps/details?id=com.example.fruitfarm\", \"new\": false}, "
			+ "{\"name\": \"GoldRush\", \"img\": \"http://otherapps.promo-server.example/icons/missing.gif\", "
			+ "\"url\": \"https://play.google.com/store/apps/details?id=com.example.goldrush\", \"new\": false}], "
			+ "\"preferences\": {\"spin_ad\": 20, \"other_games_rate\": 100, \"aplovin_rate\": 0, \"admob_rate\": 0}}");
		using (Server server = new Server(folder, new string[0])) {
			string shown = server.Host().Run("show");
			Assert.Contains("Promo (click)", shown);
			Assert.DoesNotContain("LabelPromoNew", shown);
		}
	}

	[Fact]
	public void PromoOpensTheWindowWithOneItemPerIconInTheServersOrderAndTheServerCountsTheShow()
	{
		using (Server server = new Server()) {
			string shown = server.Host().Run("click UI Root/Anchor/lobby/Promo", "wait 1", "show");
			// Names come in the server's order, and with three items both arrows are locked.
			Assert.Equal(new[] { "LuckyReels", "FruitFarm", "GoldRush" }, Names(shown));
			Assert.Contains("Left (locked)\n        Right (locked)", shown);
			// The server counted one show.
			Assert.Contains("shown 1 total 1", server.Log());
		}
	}

	[Fact]
	public void MoreThanTwelvePromosPageWithLeftAndRight()
	{
		using (Server server = new Server("--promos", "14")) {
			string shown = server.Host().Run("click UI Root/Anchor/lobby/Promo", "wait 1", "show",
				"click " + Window + "Right", "wait 1", "show", "click " + Window + "Left", "wait 1", "show");
			// Each show prints the window once, so the split yields one part per page shown.
			string[] pages = shown.Split("wnd_promo(Clone)").Skip(1).ToArray();
			Assert.Equal(3, pages.Length);
			Assert.Contains("Left (locked)\n        Right (click)", pages[0]);
			Assert.Contains("Left (click)\n        Right (locked)", pages[1]);
			Assert.Contains("Left (locked)\n        Right (click)", pages[2]);
			// The grid fills each page of twelve column by column; the second page holds the last two.
			string[] names = Names(pages[0]);
			Assert.Equal(14, names.Length);
			// All fourteen items are printed, even on the first page.
			Assert.Equal(new[] { "LuckyReels1", "LuckyReels5", "LuckyReels9", "LuckyReels2" }, names.Take(4));
			Assert.Equal(new[] { "LuckyReels13", "LuckyReels14" }, names.Skip(12));
		}
	}

	[Fact]
	public void OpenOnAnItemOpensItsStoreAddress()
	{
		using (Server server = new Server()) {
			string shown = server.Host().Run("click UI Root/Anchor/lobby/Promo", "wait 1",
				"click " + Window + "Panel/Grid/Item(Clone)/Open", "click " + Window + "Panel/Grid/Item(Clone)#3/Open");
			Assert.Contains("[device] OpenURL https://play.google.com/store/apps/details?id=com.example.luckyreels\n", shown);
			Assert.Contains("[device] OpenURL https://play.google.com/store/apps/details?id=com.example.goldrush\n", shown);
		}
	}

	[Fact]
	public void TheServersSpinAdOpensThePromoWindowEveryThreeSpins()
	{
		using (Server server = new Server()) {
			// The first two spins open nothing and the third opens the promo window; after it
			// closes, three more spins open it again.
			string shown = server.Host().Run(ToSlots, Spin, Spin, "show", Spin, "show",
				"click " + Window + "Close", "wait 1", Spin, Spin, Spin, "show");
			string[] views = shown.Split("\nUI Root\n").Skip(1).ToArray();
			Assert.Equal(3, views.Length);
			Assert.DoesNotContain("wnd_promo", views[0]);
			Assert.Contains("wnd_promo(Clone)", views[1]);
			Assert.Contains("wnd_promo(Clone)", views[2]);
			Assert.Contains("shown 1 total 2", server.Log());
		}
	}

	[Fact]
	public void WithTheServerStoppedTheGameRunsOnWithoutTheButtonUntilIconsAreCached()
	{
		HostRun host = new HostRun();
		// Nothing listens on this fresh port, so every promo request fails.
		host.env["SLOTS_HOST_MAP"] = Map(FreePort());
		string shown = host.Run("show", ToSlots, Spin, "show");
		Assert.DoesNotContain("Promo", shown);
		Assert.Contains("    slots\n", shown);
		Assert.DoesNotContain("[error]", shown);

		// Icons cached by an earlier start are shown while the server is away, even once the day has passed.
		using (Server server = new Server()) {
			host.env["SLOTS_HOST_MAP"] = Map(server.port);
			// A Run with no commands only fills the icon cache.
			host.Run();
		}
		// An empty PromoTimer makes the promos due again, so this start asks the stopped server
		// and has only the cache to go on.
		host.SetPrefs(prefs => prefs["PromoTimer"] = "");
		Assert.Contains("Promo (click)", host.Run("show"));
	}
}
