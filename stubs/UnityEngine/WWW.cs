// Stand-ins for UnityEngine's WWW and WWWForm: an http(s) address is fetched for real (GET, or POST
// with a form) when the WWW is made, so it is done at once (the coroutine that yields on it goes on
// next frame); a failed request (no answer within 10 s, a refused connection, an HTTP error status)
// gives its error. A ".unity3d" address gives the bundle's view (AssetBundle.cs); another address is
// read as a local file.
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
		private static readonly HttpClient s_client = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };
		private readonly string m_url;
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
				Fetch(new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = form == null ? null : new FormUrlEncodedContent(form.m_fields) });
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

		private void Fetch(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = s_client.Send(request))
				{
					m_bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is IOException)
			{
				m_error = e.GetBaseException().Message;
				m_bytes = new byte[0];
			}
		}

		public bool isDone
		{
			get { return true; }
		}

		public string error
		{
			get { return m_error; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_bytes); }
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
	}
}
