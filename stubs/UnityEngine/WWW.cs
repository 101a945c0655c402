// Stand-in for UnityEngine's WWW and WWWForm (engine not available): real HTTP through HttpClient, GET or
// POST (form or raw bytes with headers), done in the background and polled through isDone; a coroutine
// that yields it resumes when it is done. Only loopback hosts are reached unless the env var
// UNITY_ALLOW_REMOTE_HTTP is "1"; any other host ends with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? ""))); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get
			{
				var parts = new List<string>();
				foreach (var f in fields) parts.Add(WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.Value)));
				return Encoding.UTF8.GetBytes(string.Join("&", parts));
			}
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly bool remoteAllowed = Environment.GetEnvironmentVariable("UNITY_ALLOW_REMOTE_HTTP") == "1";

		// Loopback requests go direct, never through a proxy from the environment.
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = remoteAllowed }) { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task task;
		readonly System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource();
		volatile bool done;
		byte[] body = new byte[0];
		string errorText;
		Dictionary<string, string> headersReceived = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Task.Run(() => Fetch(url, postData, headers));
		}

		async Task Fetch(string address, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri uri = new Uri(address);
				if (!uri.IsLoopback && !uri.IsFile && !remoteAllowed)
					throw new HttpRequestException("Cannot resolve destination host");
				if (uri.IsFile)
				{
					body = File.ReadAllBytes(uri.LocalPath);
					return;
				}
				var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
				if (postData != null) request.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
				{
					body = await response.Content.ReadAsByteArrayAsync();
					var rh = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					rh["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (var h in response.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in response.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					headersReceived = rh;
					if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				errorText = e is TaskCanceledException ? "Request timeout" : e.Message;
			}
			finally
			{
				done = true;
			}
		}

		public string url { get; private set; }

		public bool isDone { get { return done; } }

		public override bool keepWaiting { get { return !done; } }

		public string error { get { return done ? errorText : null; } }

		public byte[] bytes { get { return done ? body : new byte[0]; } }

		public string text
		{
			get
			{
				if (!done) return "";
				int skip = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(body, skip, body.Length - skip);
			}
		}

		public Dictionary<string, string> responseHeaders { get { return done ? headersReceived : new Dictionary<string, string>(); } }

		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				if (done) tex.LoadImage(body);
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (done && tex != null) tex.LoadImage(body);
		}

		public void Dispose()
		{
			if (!done) cancel.Cancel();
		}

		public static string EscapeURL(string s) { return s == null ? null : WebUtility.UrlEncode(s); }
	}
}
