// Stand-in for UnityEngine's Gyroscope: keeps whether it is on and its update interval; reads nothing.
namespace UnityEngine
{
	public class Gyroscope
	{
		public bool enabled;
		public float updateInterval = 1f / 60f;
	}
}
