// Stand-in for UnityEngine's Screen: a fixed size that the host sets (Engine.SetScreen).
namespace UnityEngine
{
	public static class Screen
	{
		internal static int s_width = 1280;
		internal static int s_height = 800;

		public static int width
		{
			get { return s_width; }
		}

		public static int height
		{
			get { return s_height; }
		}

		public static int sleepTimeout { get; set; }
	}
}
