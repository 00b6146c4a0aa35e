// Stand-in for UnityEngine's AudioClip, AudioListener and AudioSource: they keep their values and play nothing.
namespace UnityEngine
{
	// A sound asset; a blank placeholder with a name, that lasts no time.
	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	// Play starts a clip and it plays until Stop or Pause, or without loop until its length has
	// passed in Time.time: a blank clip's, once the frame it began in is over. Nothing is heard.
	public class AudioSource : Behaviour
	{
		private bool m_isPlaying;
		private float m_playTime;

		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		public float minDistance = 1f;
		public float spatialBlend;
		public bool bypassEffects;
		public bool bypassListenerEffects;
		public bool bypassReverbZones;

		public bool isPlaying
		{
			get { return m_isPlaying && (loop || Time.time <= m_playTime); }
		}

		// Without a clip there is nothing to play.
		public void Play()
		{
			m_isPlaying = clip != null;
			m_playTime = Time.time;
		}

		public void Pause()
		{
			m_isPlaying = false;
		}

		public void Stop()
		{
			m_isPlaying = false;
		}
	}
}
