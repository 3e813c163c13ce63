// Stand-in for UnityEngine (Unity engine): WWW and UnityEngine.Networking requests, carried out at once over HttpClient (http) or File (file://), done from the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	internal static class Http
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		internal class Reply
		{
			public long code;
			public byte[] body = new byte[0];
			public string error;
		}

		internal static Reply Fetch(string url, string method, byte[] body, string contentType, Dictionary<string, string> headers)
		{
			var r = new Reply();
			if (string.IsNullOrEmpty(url)) { r.error = "Malformed URL"; return r; }
			try
			{
				if (url.StartsWith("jar:")) url = url.Substring(4);
				string file = url.StartsWith("file://") ? new Uri(url).LocalPath : (Path.IsPathRooted(url) && !url.Contains("://") ? url : null);
				if (file != null)
				{
					if (!File.Exists(file)) { r.error = "Cannot connect to destination host"; return r; }
					r.body = File.ReadAllBytes(file);
					r.code = 200;
					return r;
				}
				var req = new HttpRequestMessage(new HttpMethod(method), url);
				if (body != null)
				{
					req.Content = new ByteArrayContent(body);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var kv in headers)
						if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value)) req.Content?.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
				using (HttpResponseMessage res = client.Send(req))
				{
					r.code = (long)res.StatusCode;
					using (var ms = new MemoryStream()) { res.Content.ReadAsStream().CopyTo(ms); r.body = ms.ToArray(); }
					if (r.code >= 400) r.error = "HTTP/1.1 " + r.code + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException || e is IOException || e is UriFormatException || e is UnauthorizedAccessException || e is InvalidOperationException || e is NotSupportedException)
			{
				r.error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
			}
			return r;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly int frame = Time.frameCount;
		readonly Http.Reply reply;
		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			string ct = null;
			if (headers != null) headers.TryGetValue("Content-Type", out ct);
			reply = Http.Fetch(url, postData != null ? "POST" : "GET", postData, ct, headers);
		}
		public bool isDone => Time.frameCount > frame;
		public override bool keepWaiting => !isDone;
		/// <summary>
		/// Progress jumps from 0 straight to 1 on the next frame, unlike Unity's WWW, where it
		/// rises as the download proceeds.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
		public string error => reply.error;
		public byte[] bytes => reply.body;
		public string text => reply.error != null && reply.body.Length == 0 ? "" : Encoding.UTF8.GetString(reply.body);
		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity's, which releases the request.
		/// </summary>
		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		int sentFrame = -1;
		public string url;
		public string method = "GET";
		public DownloadHandler downloadHandler;

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			Http.Reply reply = Http.Fetch(url, method, null, null, null);
			sentFrame = Time.frameCount;
			if (reply.error == null || reply.code >= 400) downloadHandler?.Receive(reply.body);
			return new UnityWebRequestAsyncOperation { webRequest = this };
		}

		public bool isDone => sentFrame >= 0 && Time.frameCount > sentFrame;
		/// <summary>
		/// Dispose does nothing here, unlike Unity's UnityWebRequest.Dispose, which signals that
		/// the request is no longer used and frees its resources.
		/// </summary>
		public void Dispose() { }
	}

	public static class UnityWebRequestAssetBundle
	{
		public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerAssetBundle() };
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
		public override bool isDone => webRequest.isDone;
	}

	public class DownloadHandler
	{
		internal byte[] m_data;
		internal virtual void Receive(byte[] body) { m_data = body; }
	}
	public sealed class DownloadHandlerAssetBundle : DownloadHandler
	{
		AssetBundle m_bundle;
		public AssetBundle assetBundle => m_bundle ?? (m_data != null && m_data.Length > 0 ? m_bundle = AssetBundle.LoadFromMemory(m_data) : null);
		public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
	}
}
