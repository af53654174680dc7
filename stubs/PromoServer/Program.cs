// Stand-in for the game's promo server (the hosts of PromoController.base_url and Window_Promo.COUNT_URL):
// serves the promo list of promos.json, blank icons for it, and counts the promo window shows posted to it.
// Start: dotnet run --project stubs/PromoServer [-- PORT] [--promos N]   (PORT also from env PROMO_PORT, default 5055;
// --promos N serves N promos made from the first one of promos.json, to page through more than twelve).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

public static class Program
{
	// A 1x1 transparent RGBA PNG, the icon of every promo.
	static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");

	public static void Main(string[] args)
	{
		string port = Environment.GetEnvironmentVariable("PROMO_PORT") ?? "5055";
		int generated = 0;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--promos")
				generated = int.Parse(args[++i]);
			else
				port = args[i];
		}

		JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "promos.json")));
		JsonArray promos = data["promos"].AsArray();
		if (generated > 0) {
			JsonNode first = promos[0];
			promos = new JsonArray();
			for (int i = 1; i <= generated; i++) {
				JsonNode promo = first.DeepClone();
				promo["name"] = (string)first["name"] + i;
				promo["url"] = (string)first["url"] + i;
				promos.Add(promo);
			}
		}

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("promo server listening on 127.0.0.1:" + port);

		int total = 0;
		while (true) {
			HttpListenerContext context = listener.GetContext();
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath;
			if (request.HttpMethod == "GET" && path == "/ads.json") {
				Reply(context, "application/json", AdsReply(promos, data["preferences"], request.Url.GetLeftPart(UriPartial.Authority)));
			}
			else if (request.HttpMethod == "GET" && path.StartsWith("/icons/") && path.EndsWith(".png")) {
				Reply(context, "image/png", BlankPng);
			}
			else if (request.HttpMethod == "POST" && path == "/ads/shown.json") {
				NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
				int shown = int.Parse(form["showCount"]);
				total += shown;
				Console.WriteLine("shown " + shown + " total " + total);
				Reply(context, "application/json", Encoding.UTF8.GetBytes("{\"status\":\"ok\",\"total\":" + total + "}"));
			}
			else {
				context.Response.StatusCode = 404;
				context.Response.Close();
			}
		}
	}

	// The reply PromoCacher reads: promos[] { promo { img, name, url, new } }, preferences { spin_ad, other_games_rate,
	// aplovin_rate, admob_rate }; img points back at this server under the host the request came to, unless the promo
	// gives its own img.
	static byte[] AdsReply(JsonArray promos, JsonNode preferences, string server)
	{
		JsonArray list = new JsonArray();
		foreach (JsonNode promo in promos) {
			list.Add(new JsonObject {
				["promo"] = new JsonObject {
					["img"] = (string)promo["img"] ?? server + "/icons/" + (string)promo["icon"] + ".png",
					["name"] = (string)promo["name"],
					["url"] = (string)promo["url"],
					["new"] = (bool)promo["new"]
				}
			});
		}
		JsonObject reply = new JsonObject { ["promos"] = list, ["preferences"] = preferences.DeepClone() };
		return Encoding.UTF8.GetBytes(reply.ToJsonString());
	}

	static void Reply(HttpListenerContext context, string contentType, byte[] body)
	{
		context.Response.ContentType = contentType;
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}
}
