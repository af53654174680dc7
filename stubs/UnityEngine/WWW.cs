// Stand-in for Unity's WWW and WWWForm: a real HTTP request (GET, or POST of the form) made at once with HttpClient,
// or a file:// read. Hosts listed in $SLOTS_HOST_MAP ("host=127.0.0.1:PORT,...") go to that local address;
// any other host that is not loopback fails at once with `error` set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		byte[] data = new byte[0];
		Texture2D tex;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try { Fetch(form); }
			catch (Exception e) { error = e.GetBaseException().Message; }
		}

		readonly string url;
		public string error { get; private set; }
		/// <summary>
		/// Always true: the constructor has already finished the request, whereas in Unity the
		/// download runs in the background and isDone starts false.
		/// </summary>
		public bool isDone => true;
		public byte[] bytes => data;
		public string text => new TextAsset(data).text;
		public Texture2D texture
		{
			get
			{
				if (tex == null)
				{
					tex = new Texture2D(8, 8);
					tex.LoadImage(data);
				}
				return tex;
			}
		}
		/// <summary>
		/// A new empty bundle named after the URL's file, made without reading the bytes, unlike
		/// Unity, which loads the bundle from the data.
		/// </summary>
		public AssetBundle assetBundle => error == null ? new AssetBundle { name = Path.GetFileNameWithoutExtension(url) } : null;

		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(data);
		public void Dispose() { }
		public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);

		void Fetch(WWWForm form)
		{
			var uri = new Uri(url);
			if (uri.IsFile)
			{
				data = File.ReadAllBytes(uri.LocalPath);
				return;
			}
			string mapped = MappedAddress(uri.Host);
			if (mapped == null && !uri.IsLoopback) { error = "Cannot resolve destination host: " + uri.Host; return; }
			if (mapped != null)
			{
				string[] hp = mapped.Split(':');
				var b = new UriBuilder(uri) { Host = hp[0] };
				if (hp.Length > 1) b.Port = int.Parse(hp[1]);
				uri = b.Uri;
			}
			var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
			if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
			using (HttpResponseMessage response = client.Send(request))
			{
				data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
		}

		static string MappedAddress(string host)
		{
			string map = Environment.GetEnvironmentVariable("SLOTS_HOST_MAP") ?? "";
			foreach (string pair in map.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && string.Equals(pair.Substring(0, eq).Trim(), host, StringComparison.OrdinalIgnoreCase))
					return pair.Substring(eq + 1).Trim();
			}
			return null;
		}
	}
}
