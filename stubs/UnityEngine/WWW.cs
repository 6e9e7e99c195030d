// Stand-in for the Unity engine (UnityEngine), not rebuilt: WWW and WWWForm (real HTTP GET/POST on a background task, file:// reads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool done;
		byte[] data = new byte[0];
		string err;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring(7);
				try { data = File.ReadAllBytes(path); }
				catch (Exception) { err = "Couldn't open file " + path; }
				done = true;
				return;
			}
			Interlocked.Increment(ref Engine.pendingWWW);
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { err = e.GetBaseException().Message; }
				finally
				{
					done = true;
					Interlocked.Decrement(ref Engine.pendingWWW);
				}
			});
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(); t.LoadImage(bytes); return t; } }
		/// <summary>
		/// Always gives an empty clip, whatever the download holds, whereas Unity decodes the
		/// downloaded audio into the clip.
		/// </summary>
		public AudioClip audioClip { get { return new AudioClip(); } }
		/// <summary>
		/// Does nothing here, so a request in flight still runs to the end, whereas Unity's Dispose
		/// stops the download and frees it.
		/// </summary>
		public void Dispose() { }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
