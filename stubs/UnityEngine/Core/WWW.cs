// Stand-in for the Unity engine: WWW, with real HTTP through one static HttpClient (GET; POST of a WWWForm or
// raw bytes with the given headers). A request runs in the background; EngineHost.Frame() waits for the
// requests in flight at the start of the next frame (up to 10 s) and only then reports them done, so a
// request started in frame N is done in frame N+1. error is null on success, "404 Not Found" (status code and
// reason) for an HTTP error, or the exception's message. LoadFromCacheOrDownload answers from Caching when
// that url+version was downloaded before.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler
		{
			UseCookies = false,
			AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
		});
		static readonly List<WWW> s_InFlight = new List<WWW>();

		readonly string m_Url;
		Task m_Task;
		volatile bool m_IsDone;
		byte[] m_Bytes;
		string m_Error;
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		AssetBundle m_AssetBundle;
		string m_CacheKey;   // url+version for LoadFromCacheOrDownload

		public WWW(string url)
		{
			m_Url = url;
			Begin(null, null);
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			Begin(postData, headers);
		}

		WWW(string url, string cacheKey)
		{
			m_Url = url;
			m_CacheKey = cacheKey;
			byte[] cached = Caching.Get(cacheKey);
			if (cached != null)
			{
				m_Bytes = cached;
				m_Task = Task.CompletedTask;
				lock (s_InFlight) s_InFlight.Add(this);
			}
			else Begin(null, null);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return LoadFromCacheOrDownload(url, version, 0u); }

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return new WWW(url, url + "#" + version);
		}

		void Begin(byte[] postData, Dictionary<string, string> headers)
		{
			lock (s_InFlight) s_InFlight.Add(this);
			m_Task = Task.Run(() => Send(postData, headers));
		}

		async Task Send(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				using (HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_Url))
				{
					string contentType = null;
					if (postData != null) req.Content = new ByteArrayContent(postData);
					if (headers != null)
					{
						foreach (KeyValuePair<string, string> h in headers)
						{
							if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = h.Value; continue; }
							if (string.Equals(h.Key, "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
							if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
					if (req.Content != null)
						req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");

					using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
					{
						byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						Dictionary<string, string> rh = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						rh["STATUS"] = "HTTP/" + resp.Version.ToString(2) + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
						foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) rh[h.Key] = string.Join(", ", h.Value);
						foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) rh[h.Key] = string.Join(", ", h.Value);
						m_ResponseHeaders = rh;
						m_Bytes = body;
						if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						else if (m_CacheKey != null) Caching.Put(m_CacheKey, body);
					}
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner is AggregateException && inner.InnerException != null) inner = inner.InnerException;
				m_Error = inner.Message;
				if (m_Bytes == null) m_Bytes = new byte[0];
			}
		}

		// Called by EngineHost.Frame() before time advances.
		internal static void CompleteInFlight(TimeSpan maxWait)
		{
			WWW[] pending;
			lock (s_InFlight) pending = s_InFlight.ToArray();
			if (pending.Length == 0) return;
			DateTime deadline = DateTime.UtcNow + maxWait;
			foreach (WWW w in pending)
			{
				TimeSpan left = deadline - DateTime.UtcNow;
				if (left < TimeSpan.Zero) left = TimeSpan.Zero;
				try { w.m_Task.Wait(left); }
				catch (Exception) { }
				if (w.m_Task.IsCompleted)
				{
					w.m_IsDone = true;
					lock (s_InFlight) s_InFlight.Remove(w);
				}
			}
		}

		internal static void ResetInFlight()
		{
			lock (s_InFlight) s_InFlight.Clear();
		}

		public override bool keepWaiting { get { return !m_IsDone; } }
		public bool isDone { get { return m_IsDone; } }

		public string text
		{
			get
			{
				if (!m_IsDone || m_Bytes == null) return string.Empty;
				return Encoding.UTF8.GetString(m_Bytes);
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return m_IsDone ? m_ResponseHeaders : new Dictionary<string, string>(); }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!m_IsDone || m_Error != null) return null;
				if (m_AssetBundle == null) m_AssetBundle = new AssetBundle(m_Bytes, m_Url);
				return m_AssetBundle;
			}
		}

		public void Dispose() { }
	}
}
