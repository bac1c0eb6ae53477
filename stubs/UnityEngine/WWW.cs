// Stand-in for the Unity engine's WWW: a GET through HttpClient (honours http_proxy), or a file:// read, that runs while
// frames go on (isDone false until it ends). The host's frames run faster than real time: a frame that asks gives the
// download up to its own time, as a frame lasts on a device, so the game's own time limits keep their real length.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		readonly Task download;
		int asked = -1;

		public WWW(string url)
		{
			download = Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) bytes = await File.ReadAllBytesAsync(new Uri(url).LocalPath);
					else
						using (var client = new HttpClient())
						using (HttpResponseMessage r = await client.GetAsync(url))
						{
							if (r.IsSuccessStatusCode) bytes = await r.Content.ReadAsByteArrayAsync();
							else error = (int)r.StatusCode + " " + r.ReasonPhrase;
						}
				}
				catch (Exception e) { error = e.Message; }
			});
		}

		public bool isDone
		{
			get
			{
				if (asked != Time.frameCount)
				{
					asked = Time.frameCount;
					download.Wait(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
				}
				return download.IsCompleted;
			}
		}
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
	}
}
