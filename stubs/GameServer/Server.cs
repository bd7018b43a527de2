// Stand-in for the game's server (not part of the client, not rebuilt): the HTTP listener on 127.0.0.1, the decoding
// of the client's requests (SimpleLoader.requestCore: POST <url root>api/<key>, form field requestJson, RJ128-encrypted
// when Config.isConnectCrypt), the answer envelope that WebApi.parseResponseWithType reads, and the asset bundles that
// AssetLoader / AssetBundleDownloader download.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	/// <summary>Answers the tests can switch: maintenance (90001, 90002) and app update (100001 forced, 100002 optional); 0 = off.
	/// ClockShift: seconds by which the server's clock (the SyncTime it sends) is ahead of the machine's.</summary>
	public class ServerSettings
	{
		public int Maintenance { get; set; }
		public int AppUpdate { get; set; }
		public int ClockShift { get; set; }
		public string UpdateUrl { get; set; } = "https://example.invalid/store/tansaku";
		public int RoomWaitSeconds { get; set; } = 1800;	// how long a co-op room waits for its start (roomWaitEndTime)
	}

	public class Server : IDisposable
	{
		private readonly HttpListener listener_;
		private readonly Thread thread_;
		private readonly GameData data_ = new GameData();
		private readonly object lock_ = new object();
		private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>The client's url root (GAME_SERVER_URL): "http://127.0.0.1:&lt;port&gt;/".</summary>
		public string Url { get; private set; }

		/// <summary>Where asset bundles are asked for: Url + "assets" (AssetLoader adds "/" + path).</summary>
		public string AssetUrl { get { return Url + "assets"; } }

		public ServerSettings Settings { get; private set; }

		private Server(HttpListener listener, string url)
		{
			listener_ = listener;
			Url = url;
			data_.Url = url;
			data_.AssetUrl = AssetUrl;
			Settings = new ServerSettings {
				Maintenance = EnvInt("GAME_SERVER_MAINTENANCE"),
				AppUpdate = EnvInt("GAME_SERVER_APP_UPDATE"),
				ClockShift = EnvInt("GAME_SERVER_CLOCK_SHIFT") };
			if (EnvInt("GAME_SERVER_ROOM_WAIT") > 0) Settings.RoomWaitSeconds = EnvInt("GAME_SERVER_ROOM_WAIT");
			data_.Settings = Settings;
			thread_ = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread_.Start();
		}

		/// <summary>Starts the server on a loopback port (0 = a free one).</summary>
		public static Server Start(int port = 0)
		{
			for (int attempt = 0; ; attempt++)
			{
				int p = port;
				if (p == 0)
				{
					var probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					p = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
				}
				string url = "http://127.0.0.1:" + p + "/";
				var listener = new HttpListener();
				listener.Prefixes.Add(url);
				try
				{
					listener.Start();
					return new Server(listener, url);
				}
				catch (HttpListenerException)
				{
					listener.Close();
					if (port != 0 || attempt >= 5) throw;
				}
			}
		}

		public void Dispose()
		{
			try { listener_.Stop(); } catch (ObjectDisposedException) { }
			listener_.Close();
			thread_.Join(1000);
		}

		private static int EnvInt(string name)
		{
			int v;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out v) ? v : 0;
		}

		private void Loop()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener_.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}

		private void Serve(HttpListenerContext context)
		{
			try
			{
				string path = context.Request.Url.AbsolutePath.TrimStart('/');
				if (path.StartsWith("api/", StringComparison.Ordinal))
				{
					ServeApi(context, Uri.UnescapeDataString(path.Substring(4)));
				}
				else
				{
					ServeAsset(context, Uri.UnescapeDataString(path));
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e);
				try { Write(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
			}
		}

		private static void Write(HttpListenerContext context, int status, string contentType, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		// ---- api/<key> ----

		private void ServeApi(HttpListenerContext context, string key)
		{
			string body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			string requestJson = FormField(body, context.Request.ContentType, "requestJson") ?? context.Request.QueryString["requestJson"] ?? "";
			bool crypt = requestJson.Length > 0 && !requestJson.TrimStart().StartsWith("{", StringComparison.Ordinal);
			if (crypt)
			{
				try
				{
					// base64 whose '+' a plain form encoder left unescaped came in as ' '
					requestJson = AesCryptGraphy.connectParameterDecryptRJ128(requestJson.Replace(' ', '+'), AesKey());
				}
				catch (Exception e) when (e is FormatException || e is ArgumentException || e is System.Security.Cryptography.CryptographicException)
				{
					// not readable: answered (in plain text) with the connection error
					requestJson = "";
					crypt = false;
				}
			}

			// the session cookie, which the client keeps (WebApi.parseResponseHeader) and sends back as COOKIE
			string session = context.Request.Headers["Cookie"];
			if (string.IsNullOrEmpty(session))
			{
				session = "s=" + Guid.NewGuid().ToString("N");
				context.Response.AppendHeader("Set-Cookie", session + "; path=/");
			}
			JsonObject answer;
			lock (lock_)
			{
				answer = Answer(key, requestJson, session);
			}
			string text = answer.ToJsonString(Json);
			if (crypt)
			{
				text = AesCryptGraphy.connectParameterEncryptRJ128(text, AesKey());
			}
			Write(context, 200, crypt ? "text/plain; charset=utf-8" : "application/json; charset=utf-8", Encoding.UTF8.GetBytes(text));
		}

		/// <summary>The key the client encrypts with: SimpleLoader.getAesKey() (read from the client assembly when it is built).</summary>
		private static string AesKey()
		{
			MethodInfo m = typeof(AesCryptGraphy).Assembly.GetType("SimpleLoader")?.GetMethod("getAesKey", BindingFlags.Public | BindingFlags.Static);
			return m != null ? (string)m.Invoke(null, null) : "AES_KEY_PLACEHOLDER_16";
		}

		/// <summary>A field of an application/x-www-form-urlencoded or multipart/form-data body.</summary>
		private static string FormField(string body, string contentType, string name)
		{
			if (contentType != null && contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				string boundary = "--" + contentType.Split(new[] { "boundary=" }, StringSplitOptions.None).Last().Trim('"');
				foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
				{
					int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
					if (head < 0 || !part.Substring(0, head).Contains("name=\"" + name + "\"")) continue;
					string value = part.Substring(head + 4);
					return value.EndsWith("\r\n", StringComparison.Ordinal) ? value.Substring(0, value.Length - 2) : value;
				}
				return null;
			}
			if (body.TrimStart().StartsWith("{", StringComparison.Ordinal)) return body;
			foreach (string pair in body.Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && Uri.UnescapeDataString(pair.Substring(0, eq)) == name)
				{
					return Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
				}
			}
			return null;
		}

		/// <summary>
		/// The answer WebApi reads (TemplateResponseParam): error_code, ApiResult, UserTableDelta, UserTableDelete, SyncTime.
		/// </summary>
		private JsonObject Answer(string key, string requestJson, string session)
		{
			JsonObject body;
			try
			{
				body = JsonNode.Parse(requestJson) as JsonObject;
			}
			catch (JsonException)
			{
				body = null;
			}
			var c = new Ctx(data_, key, body ?? new JsonObject());
			JsonNode result = null;
			Func<Ctx, JsonNode> handler;

			if (Settings.Maintenance != 0)
			{
				c.Fail(Settings.Maintenance);
			}
			else if (body == null)
			{
				c.Fail(Api.ErrorConnection);
			}
			else if (!Api.Handlers.TryGetValue(key, out handler))
			{
				c.Fail(Api.ErrorUnknownApi);
			}
			else if (key == "Player/login" && Settings.AppUpdate != 0 && TellUpdate(session))
			{
				c.Fail(Settings.AppUpdate);
				c.ErrorResult = new JsonObject { ["update_url"] = Settings.UpdateUrl };
			}
			else
			{
				c.Player = data_.BySocialKey(J.Str(body["social_key"]));
				if (c.Player == null && !Api.WithoutPlayer.Contains(key))
				{
					c.Fail(Api.ErrorSession);
				}
				else
				{
					result = handler(c);
				}
			}

			if (c.ErrorCode != 0)
			{
				result = c.ErrorResult;
			}
			else if (c.Player != null && key != "Player/retry")
			{
				c.Player.LastKey = key;
				c.Player.LastResult = result == null ? null : result.DeepClone();
			}
			return new JsonObject {
				["error_code"] = c.ErrorCode,
				["ApiResult"] = result,
				["UserTableDelta"] = c.ErrorCode != 0 ? null : c.Delta(),
				["UserTableDelete"] = c.ErrorCode != 0 ? null : c.Deletes(),
				["SyncTime"] = J.Time(DateTime.Now.AddSeconds(Settings.ClockShift)) };
		}

		/// <summary>100001 on every login; 100002 (optional) once per session (the cookie the client keeps), since the
		/// client goes on to Download and logs in again with a new device_id while it has no social key.</summary>
		private bool TellUpdate(string session)
		{
			if (Settings.AppUpdate != 100002) return true;
			return data_.ToldOptionalUpdate.Add(session);
		}

		// ---- asset bundles ----

		/// <summary>
		/// Any other GET is an asset: "&lt;path&gt;" answers a blank bundle, "&lt;path&gt;.crc" its CRC-32 (decimal text),
		/// the value SimpleLoader / WWW.LoadFromCacheOrDownload check the download against. Web-view pages get a blank page.
		/// </summary>
		private static void ServeAsset(HttpListenerContext context, string path)
		{
			if (path.StartsWith("assets/", StringComparison.Ordinal)) path = path.Substring(7);
			if (path.StartsWith("wv/", StringComparison.Ordinal))
			{
				Write(context, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes("<html><body></body></html>"));
				return;
			}
			if (path.EndsWith(".crc", StringComparison.Ordinal))
			{
				uint crc = Crc32(BlankBundle(path.Substring(0, path.Length - 4)));
				Write(context, 200, "text/plain", Encoding.ASCII.GetBytes(crc.ToString()));
				return;
			}
			Write(context, 200, "application/octet-stream", BlankBundle(path));
		}

		/// <summary>A blank asset bundle: the bundle signature and its own path.</summary>
		internal static byte[] BlankBundle(string path)
		{
			return Encoding.UTF8.GetBytes("UnityFS\0" + path);
		}

		/// <summary>CRC-32 (IEEE 802.3, as zlib).</summary>
		internal static uint Crc32(byte[] bytes)
		{
			uint crc = 0xffffffff;
			foreach (byte b in bytes)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xedb88320 : crc >> 1;
			}
			return ~crc;
		}
	}
}
