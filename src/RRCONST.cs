/// <summary>
/// Constants the game's plug-in screens share.
/// </summary>
public static class RRCONST
{
	/// <summary>
	/// The "our games" page that the settings screen opens in the browser after the player
	/// confirms leaving the game. No address is set, so it opens a blank page.
	/// </summary>
	public const string RRPanelURL = "about:blank";
}
