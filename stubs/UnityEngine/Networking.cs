// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest, its async operation, UploadHandler(Raw), DownloadHandler(Buffer)):
// a real request over HttpClient (honours http_proxy), sent on its own thread; the operation's isDone turns true when it completes.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
	public class UploadHandler
	{
		internal byte[] m_data;
	}

	public class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data)
		{
			m_data = data;
		}
	}

	public class DownloadHandler
	{
		internal byte[] m_data;

		public string text
		{
			get { return m_data == null ? null : Encoding.UTF8.GetString(m_data); }
		}
	}

	public class DownloadHandlerBuffer : DownloadHandler
	{
	}

	// The object that SendWebRequest returns; the coroutine runner waits until isDone.
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
	}

	public class UnityWebRequest
	{
		readonly string m_url;
		readonly string m_method;
		readonly List<KeyValuePair<string, string>> m_headers = new List<KeyValuePair<string, string>>();
		long m_responseCode;
		UnityWebRequestAsyncOperation m_operation;

		public UnityWebRequest(string url, string method)
		{
			m_url = url;
			m_method = method;
		}

		public UploadHandler uploadHandler { get; set; }

		public DownloadHandler downloadHandler { get; set; }

		public long responseCode
		{
			get { return m_responseCode; }
		}

		public void SetRequestHeader(string name, string value)
		{
			m_headers.Add(new KeyValuePair<string, string>(name, value));
		}

		// Lets go of the handlers and their buffers.
		public void Dispose()
		{
			uploadHandler = null;
			downloadHandler = null;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (m_operation == null)
			{
				m_operation = new UnityWebRequestAsyncOperation();
				m_operation.isDone = false;
				Thread thread = new Thread(Send);
				thread.IsBackground = true;
				thread.Start();
			}
			return m_operation;
		}

		void Send()
		{
			try
			{
				// A fresh client per request reads HttpClient.DefaultProxy (http_proxy) as it is now.
				using (HttpClient client = new HttpClient())
				using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(m_method), m_url))
				{
					client.Timeout = TimeSpan.FromSeconds(30);
					if (uploadHandler != null && uploadHandler.m_data != null)
					{
						request.Content = new ByteArrayContent(uploadHandler.m_data);
					}
					foreach (KeyValuePair<string, string> header in m_headers)
					{
						if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(header.Key);
							request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
					using (HttpResponseMessage response = client.Send(request))
					{
						m_responseCode = (long)response.StatusCode;
						if (downloadHandler != null)
						{
							downloadHandler.m_data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						}
					}
				}
			}
			catch (Exception)
			{
				// No answer: responseCode stays 0, as Unity reports a failed connection.
			}
			m_operation.isDone = true;
		}
	}
}
