// Stand-in for UnityEngine's ParticleEmitter and ParticleSystem: they keep their settings and
// whether they play; no particle is made.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public Vector3 localVelocity;
	}

	public class ParticleSystem : Component
	{
		private bool m_isPlaying;

		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;

		public bool isPlaying
		{
			get { return m_isPlaying; }
		}

		public void Play()
		{
			m_isPlaying = true;
		}

		public void Stop()
		{
			m_isPlaying = false;
		}
	}
}
