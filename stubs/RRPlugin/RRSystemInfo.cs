// Stand-in for the RR plug-in's small helpers: RRSystemInfo (a fixed device id), RRUtils (draws
// nothing) and RRVersionCheck (never finds a newer version, so never asks to show its popup).
using System;

namespace RRPlugin
{
	public static class RRSystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return "stand-in-device-0001"; }
		}
	}

	public static class RRUtils
	{
		public static void DrawGizmoBox(float aLeft, float aRight, float aTop, float aBottom)
		{
		}
	}

	public static class RRVersionCheck
	{
		public static event Action ShowPopup;
	}
}
