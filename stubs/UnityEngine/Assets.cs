// Stand-in for Unity's assets: TextAsset (text and bytes), Texture/Texture2D (keeps PNG bytes, reads PNG size),
// Material, Shader, Sprite, AudioClip and AssetBundle, as blank named holders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public byte[] bytes => data;
		public string text
		{
			get { using (var r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); }
		}
		public override string ToString() => text;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		byte[] png;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		// PNG: size from the IHDR header; the bytes are kept for EncodeToPNG.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			png = data;
			return true;
		}
		static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];

		public byte[] EncodeToPNG() => png ?? BlankPng(Math.Max(width, 1), Math.Max(height, 1));

		// A valid, fully transparent RGBA PNG of the given size.
		static byte[] BlankPng(int w, int h)
		{
			var ms = new MemoryStream();
			ms.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
			var ihdr = new byte[13];
			Put(ihdr, 0, w);
			Put(ihdr, 4, h);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(ms, "IHDR", ihdr);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				z.Write(new byte[(1 + w * 4) * h]);
			Chunk(ms, "IDAT", raw.ToArray());
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}
		static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			Put(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head);
			s.Write(data);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var tail = new byte[4];
			Put(tail, 0, (int)~crc);
			s.Write(tail);
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Material(Shader shader) { }
		public Texture mainTexture { get; set; }
	}

	public class Sprite : Object { }

	// Blank, with a nominal length of 1 s, so that a sound is heard (shown) for a while.
	public class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
	}

	// Stands in for a downloaded bundle: LoadAsset gives a blank placeholder of the type asked for.
	public class AssetBundle : Object
	{
		public Object LoadAsset(string name, Type type) => Resources.Placeholder(type, name);
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
