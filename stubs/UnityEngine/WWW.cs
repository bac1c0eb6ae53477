// Stand-in for the Unity engine's WWW: a GET through HttpClient (honours http_proxy), or a file:// read.
// The request completes inside the constructor, so a frame loop sees the same result however fast it runs.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				else
				{
					using (HttpResponseMessage r = client.GetAsync(url).GetAwaiter().GetResult())
					{
						if (r.IsSuccessStatusCode) bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						else error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { error = e.Message; }
			isDone = true;
		}

		public string url { get; private set; }
		public bool isDone { get; private set; }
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
