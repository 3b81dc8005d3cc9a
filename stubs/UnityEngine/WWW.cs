// Stand-in for the engine's WWW download (UnityEngine). With GAME_WEB naming a folder (the web servers'
// stand-in, stubs/web), http://HOST/PATH is read from FOLDER/HOST/PATH and a missing file is the error
// "404 Not Found"; without it, a real HTTP GET. `texture` decodes the fetched PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		/// <summary>Every address asked for, in order (the tests read it).</summary>
		internal static readonly System.Collections.Generic.List<string> requests = new System.Collections.Generic.List<string>();
		readonly int frame = Engine.frameCount;
		readonly Task fetch;
		byte[] bytes;
		string failure;
		public string url { get; }
		/// <summary>Done from the next frame on; a frame that asks waits for the network's answer.</summary>
		public bool isDone => Engine.frameCount > frame && (fetch == null || fetch.Wait(TimeSpan.FromSeconds(6)));
		public string error => isDone ? failure : null;
		public string text => isDone && bytes != null ? System.Text.Encoding.UTF8.GetString(bytes) : "";
		public Texture2D texture
		{
			get
			{
				var t = (isDone ? Png(bytes) : null) ?? new Texture2D(8, 8);
				t.name = Path.GetFileName(new Uri(url).AbsolutePath);
				return t;
			}
		}

		public WWW(string url)
		{
			this.url = url;
			requests.Add(url);
			var folder = Environment.GetEnvironmentVariable("GAME_WEB");
			var uri = new Uri(url);
			if (Directory.Exists(folder ?? ""))
			{
				var file = Path.Combine(folder, uri.Host, uri.AbsolutePath.TrimStart('/'));
				if (File.Exists(file)) bytes = File.ReadAllBytes(file);
				else failure = "404 Not Found";
				return;
			}
			fetch = Task.Run(async () =>
			{
				try
				{
					var response = await client.GetAsync(uri);
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					else bytes = await response.Content.ReadAsByteArrayAsync();
				}
				catch (Exception ex) { failure = ex.Message; }
			});
		}

		/// <summary>8-bit grey, RGB or RGBA PNG, not interlaced; rows are turned so that y counts from the bottom.</summary>
		static Texture2D Png(byte[] data)
		{
			if (data == null || data.Length < 8 || data[1] != 'P') return null;
			int w = 0, h = 0, type = 0;
			var idat = new MemoryStream();
			for (int p = 8; p + 8 <= data.Length;)
			{
				int len = data[p] << 24 | data[p + 1] << 16 | data[p + 2] << 8 | data[p + 3];
				string kind = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
				if (kind == "IHDR")
				{
					w = data[p + 8] << 24 | data[p + 9] << 16 | data[p + 10] << 8 | data[p + 11];
					h = data[p + 12] << 24 | data[p + 13] << 16 | data[p + 14] << 8 | data[p + 15];
					type = data[p + 17];
				}
				else if (kind == "IDAT") idat.Write(data, p + 8, len);
				p += 12 + len;
			}
			int bpp = type == 6 ? 4 : type == 2 ? 3 : 1, stride = w * bpp;
			idat.Position = 0;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
			var src = raw.ToArray();
			var tex = new Texture2D(w, h);
			var prev = new byte[stride];
			for (int y = 0; y < h; y++)
			{
				var row = new byte[stride];
				int filter = src[y * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? row[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					int x = src[y * (stride + 1) + 1 + i];
					int pred = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
					row[i] = (byte)(x + pred);
				}
				for (int x = 0; x < w; x++)
				{
					int o = x * bpp;
					tex.SetPixel(x, h - 1 - y, bpp == 1 ? new Color32(row[o], row[o], row[o], 255)
						: new Color32(row[o], row[o + 1], row[o + 2], bpp == 4 ? row[o + 3] : (byte)255));
				}
				prev = row;
			}
			return tex;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
	}
}
