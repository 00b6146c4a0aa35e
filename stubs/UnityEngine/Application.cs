// Stand-in for UnityEngine's Application: level loading through the host's scene table
// (Engine.AddScene), the loaded level's name, and a fixed platform (Android) that is online.
namespace UnityEngine
{
	public static class Application
	{
		internal static string s_loadedLevelName = "";

		public static string loadedLevelName
		{
			get { return s_loadedLevelName; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isWebPlayer
		{
			get { return false; }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		// Loads at the end of the frame, as Unity does.
		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name);
		}

		public static void OpenURL(string url)
		{
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
