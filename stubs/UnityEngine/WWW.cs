// Stand-in for the Unity engine: WWW, an HTTP GET on a background task (loopback addresses only; others fail without contact).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool m_Done;
		internal readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || !uri.IsLoopback) { m_Error = "Cannot connect to destination host"; m_Done = true; return; }
			m_Task = Task.Run(async () =>
			{
				try
				{
					using HttpResponseMessage response = await s_Client.GetAsync(uri);
					m_Bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { m_Error = e.Message; }
				m_Done = true;
			});
		}

		/// <summary>Null when the request succeeded (or is not done).</summary>
		public string error => m_Done ? m_Error : null;
		public string text => m_Done ? Encoding.UTF8.GetString(m_Bytes) : "";

		/// <summary>Width and height from the PNG header; 8x8 when the bytes are no PNG image.</summary>
		public Texture2D texture
		{
			get
			{
				byte[] b = m_Done ? m_Bytes : new byte[0];
				bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' && Encoding.ASCII.GetString(b, 12, 4) == "IHDR";
				return png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
			}
		}

		static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];

		public void Dispose() { }
	}
}
