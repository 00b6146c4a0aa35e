// Stand-in for the RR plug-in's device checks, RREtcetera (used without its namespace): this is
// neither an Amazon TV nor a Google TV.
public static class RREtcetera
{
	public static bool IsAmazonTV()
	{
		return false;
	}

	public static bool IsGoogleTV()
	{
		return false;
	}
}
