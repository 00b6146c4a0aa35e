// Stand-ins for UnityEngine's WWW and WWWForm: an http(s) address is fetched for real (GET, or POST
// with a form) in the background; a ".unity3d" address gives the bundle's view (AssetBundle.cs);
// another address is read as a local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient s_client = new HttpClient();
		private readonly string m_url;
		private Task<byte[]> m_request;
		private byte[] m_bytes;
		private string m_error;
		private AssetBundle m_assetBundle;

		public WWW(string url) : this(url, (WWWForm)null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			m_url = url;
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				m_request = form == null ? Fetch(s_client.GetAsync(url)) : Fetch(s_client.PostAsync(url, new FormUrlEncodedContent(form.m_fields)));
				return;
			}
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (path.EndsWith(".unity3d"))
			{
				m_assetBundle = AssetBundle.LoadFromFile(path);
				if (m_assetBundle == null)
					m_error = "Couldn't open bundle " + url;
				m_bytes = new byte[0];
			}
			else if (File.Exists(path))
				m_bytes = File.ReadAllBytes(path);
			else
			{
				m_error = "Couldn't open file " + path;
				m_bytes = new byte[0];
			}
		}

		private static async Task<byte[]> Fetch(Task<HttpResponseMessage> send)
		{
			HttpResponseMessage response = await send.ConfigureAwait(false);
			byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			if (!response.IsSuccessStatusCode)
				throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
			return body;
		}

		public bool isDone
		{
			get
			{
				if (m_request != null && m_request.IsCompleted && m_bytes == null)
				{
					if (m_request.IsFaulted)
					{
						Exception e = m_request.Exception.GetBaseException();
						m_error = e.Message;
						m_bytes = new byte[0];
					}
					else
						m_bytes = m_request.Result;
				}
				return m_bytes != null;
			}
		}

		public string error
		{
			get { return isDone ? m_error : null; }
		}

		public string text
		{
			get { return isDone ? Encoding.UTF8.GetString(m_bytes) : ""; }
		}

		public AssetBundle assetBundle
		{
			get { return m_assetBundle; }
		}

		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			AudioClip clip = (AudioClip)Engine.Create(typeof(AudioClip));
			clip.name = m_url;
			return clip;
		}

		public void Dispose()
		{
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}
}
