// Stand-ins for UnityEngine's SystemInfo (a device without gyroscope) and Security
// (the socket policy fetch always succeeds: the servers are local).
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static bool supportsGyroscope
		{
			get { return false; }
		}
	}

	public static class Security
	{
		public static bool PrefetchSocketPolicy(string ip, int atPort, int timeout)
		{
			return true;
		}
	}
}
