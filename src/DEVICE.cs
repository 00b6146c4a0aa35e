using UnityEngine;

/// <summary>
/// The device the game runs on: its class, which picks the quality tables (QUALITY_SPECS,
/// TRACKS_QUALITY), and whether it is a tablet, which picks the tablet HUD.
/// </summary>
public class DEVICE
{
	/// <summary>
	/// Class 21, the generic device (medium quality everywhere in TRACKS_QUALITY's tables), until
	/// something (CHEATS, the iOS settings) chooses another.
	/// </summary>
	public static eDeviceClass DEVICE_CLASS = eDeviceClass.DEVICE_CLASS_21;

	/// <summary>
	/// A screen at least 768 pixels on its short side and no wider than 16:10 (4:3, 16:10) is a
	/// tablet's; phones are narrower or wider (3:2, 16:9).
	/// </summary>
	public static bool IsTablet()
	{
		float longSide = Mathf.Max(Screen.width, Screen.height);
		float shortSide = Mathf.Min(Screen.width, Screen.height);
		return shortSide >= 768f && longSide / shortSide <= 1.6f;
	}
}
