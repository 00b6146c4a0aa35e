/// <summary>
/// The build's description, as the build pipeline stamps it; PluginsController hands the game
/// version to the crash reporter.
/// </summary>
public static class RR_BuildInfo
{
	public struct sBuildInfo
	{
		public string GameVersion;
	}

	public static class RRBuildInfo
	{
		public static sBuildInfo GetInfo()
		{
			sBuildInfo info;
			info.GameVersion = "1.0";
			return info;
		}
	}
}
