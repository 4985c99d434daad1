// Stand-in for the Unity engine: WWW and WWWForm over HttpClient (proxy settings such as http_proxy apply).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static HttpClient s_Client;
		static string s_Proxy;

		// One client while http_proxy stays the same; a program that points it elsewhere (a test's own server) gets a new one.
		static HttpClient Client
		{
			get
			{
				string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
				if (s_Client == null || proxy != s_Proxy)
				{
					s_Proxy = proxy;
					s_Client = string.IsNullOrEmpty(proxy) ? new HttpClient() : new HttpClient(new HttpClientHandler { Proxy = new System.Net.WebProxy(proxy) });
				}
				return s_Client;
			}
		}

		readonly Task<HttpResponseMessage> m_Request;
		byte[] m_Bytes;
		string m_Error;
		Dictionary<string, string> m_ResponseHeaders;
		bool m_Finished;

		public string url { get; private set; }

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			}
			if (request.Content != null && request.Content.Headers.ContentType == null)
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			m_Request = Client.SendAsync(request);
		}

		public bool isDone
		{
			get
			{
				if (!m_Finished && m_Request.IsCompleted) Finish();
				return m_Finished;
			}
		}

		/// <summary>
		/// Unity's WWW reports fractional download progress; this stub gives only 0 or 1, and 1
		/// only once the request has finished, since reading isDone is what collects the response.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }

		void Finish()
		{
			m_Finished = true;
			m_ResponseHeaders = new Dictionary<string, string>();
			try
			{
				HttpResponseMessage response = m_Request.Result;
				m_Bytes = response.Content.ReadAsByteArrayAsync().Result;
				m_ResponseHeaders["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
				foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (AggregateException e)
			{
				m_Bytes = new byte[0];
				m_Error = (e.InnerException ?? e).Message;
			}
		}

		// Blocks until the request ends (the engine blocks the same way when a result is read early).
		void Wait()
		{
			if (isDone) return;
			try { m_Request.Wait(); } catch (AggregateException) { }
			Finish();
		}

		public string error { get { Wait(); return m_Error; } }
		public byte[] bytes { get { Wait(); return m_Bytes; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(m_Bytes); } }
		public Dictionary<string, string> responseHeaders { get { Wait(); return m_ResponseHeaders; } }

		public void Dispose() { }
	}

	// A multipart form of binary parts.
	public sealed class WWWForm
	{
		readonly List<string> m_Names = new List<string>();
		readonly List<byte[]> m_Values = new List<byte[]>();
		readonly List<string> m_FileNames = new List<string>();
		readonly List<string> m_Types = new List<string>();
		readonly string m_Boundary = "boundary" + Guid.NewGuid().ToString("N").Substring(0, 24);

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Names.Add(fieldName);
			m_Values.Add(contents);
			m_FileNames.Add(fileName ?? fieldName + ".dat");
			m_Types.Add(mimeType ?? "application/octet-stream");
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "multipart/form-data; boundary=\"" + m_Boundary + "\"";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream ms = new MemoryStream();
				for (int i = 0; i < m_Names.Count; i++)
				{
					StringBuilder part = new StringBuilder();
					part.Append("--").Append(m_Boundary).Append("\r\n");
					part.Append("Content-Type: ").Append(m_Types[i]).Append("\r\n");
					part.Append("Content-disposition: form-data; name=\"").Append(m_Names[i]).Append("\"; filename=\"").Append(m_FileNames[i]).Append("\"\r\n\r\n");
					byte[] head = Encoding.UTF8.GetBytes(part.ToString());
					ms.Write(head, 0, head.Length);
					ms.Write(m_Values[i], 0, m_Values[i].Length);
					ms.Write(Encoding.UTF8.GetBytes("\r\n"), 0, 2);
				}
				byte[] end = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
				ms.Write(end, 0, end.Length);
				return ms.ToArray();
			}
		}
	}
}
