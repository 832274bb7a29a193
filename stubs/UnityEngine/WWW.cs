// Stand-in for Unity's UnityEngine.WWW: a GET over HttpClient (honours http_proxy) or a file:// read, completed on its own thread.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly string m_url;
		volatile bool m_isDone;
		string m_error;
		byte[] m_bytes;
		Texture2D m_texture;

		public WWW(string url)
		{
			m_url = url;
			Thread thread = new Thread(Fetch);
			thread.IsBackground = true;
			thread.Start();
		}

		void Fetch()
		{
			try
			{
				if (m_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					// "file://" + path, or Windows-style "file:///" + an absolute path ("file:////tmp/x").
					string path = m_url.Substring("file://".Length);
					while (path.StartsWith("//"))
					{
						path = path.Substring(1);
					}
					m_bytes = File.ReadAllBytes(Uri.UnescapeDataString(path));
				}
				else
				{
					// A fresh client per request reads HttpClient.DefaultProxy (http_proxy) as it is now.
					using (HttpClient client = new HttpClient())
					{
						client.Timeout = TimeSpan.FromSeconds(30);
						using (HttpResponseMessage response = client.GetAsync(m_url).GetAwaiter().GetResult())
						{
							if (response.IsSuccessStatusCode)
							{
								m_bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
							}
							else
							{
								m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				m_error = e.GetType().Name + ": " + e.Message;
			}
			m_isDone = true;
		}

		public bool isDone
		{
			get { return m_isDone; }
		}

		public string error
		{
			get { return m_isDone ? m_error : null; }
		}

		public byte[] bytes
		{
			get { return m_isDone && m_bytes != null ? m_bytes : new byte[0]; }
		}

		public string text
		{
			get
			{
				byte[] data = bytes;
				// A UTF-8 byte order mark is not part of the text.
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public Texture2D texture
		{
			get
			{
				if (m_texture == null)
				{
					m_texture = new Texture2D(2, 2);
					m_texture.LoadImage(bytes);
				}
				return m_texture;
			}
		}

		public void Dispose()
		{
			m_bytes = null;
		}
	}
}
