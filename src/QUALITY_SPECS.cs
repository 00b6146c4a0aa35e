using UnityEngine;

/// <summary>
/// What each device class can afford: shaders, texture quality folders and effect switches. The
/// 22 device classes fall into three tiers, the same split as TRACKS_QUALITY's tables: the classes
/// whose tracks load "Lowres" textures (0, 1, 15, 16) are low, those whose track lightmaps load
/// "Large" (2-5, 12-14, 18-20) are high, and the rest (6-11, 17, 21) are medium. Every answer
/// follows DEVICE.DEVICE_CLASS at the time of asking, so a forced quality (CHEATS) applies at once.
/// </summary>
public class QUALITY_SPECS
{
	private const int TIER_LOW = 0;
	private const int TIER_MEDIUM = 1;
	private const int TIER_HIGH = 2;

	// Tier of each device class, indexed by (int)eDeviceClass.
	private static int[] c_arDeviceClassTier = new int[]
	{
		TIER_LOW, TIER_LOW, TIER_HIGH, TIER_HIGH, TIER_HIGH, TIER_HIGH,
		TIER_MEDIUM, TIER_MEDIUM, TIER_MEDIUM, TIER_MEDIUM, TIER_MEDIUM, TIER_MEDIUM,
		TIER_HIGH, TIER_HIGH, TIER_HIGH, TIER_LOW, TIER_LOW, TIER_MEDIUM,
		TIER_HIGH, TIER_HIGH, TIER_HIGH, TIER_MEDIUM
	};

	// Car texture quality per tier; the showroom always shows the large textures.
	private static eTextureQuality[] c_arCarTextureQuality = { eTextureQuality.Small, eTextureQuality.Medium, eTextureQuality.Large };

	private static string[] c_arCarShaders = { "RR/Car/Diffuse", "RR/Car/Reflective", "RR/Car/ReflectiveLightmap" };
	private static string[] c_arWheelShaders = { string.Empty, "RR/Wheel/Reflective", "RR/Wheel/Reflective" };
	private static string[] c_arSpoilerAndWindowsShaders = { "RR/Car/Diffuse", "RR/Car/Specular", "RR/Car/SpecularReflective" };
	private static string[] c_arGround02Shaders = { "RR/Track/Ground", "RR/Track/GroundBlend", "RR/Track/GroundBlendLightmap" };

	private static string c_szShowroomCarShader = "RR/Car/Showroom";
	private static string c_szShowroomSpoilerAndWindowsShader = "RR/Car/SpecularReflective";

	private static int[] c_arSkidMarkQuantity = { 128, 256, 512 };
	private static float[] c_arTireSmokeEmissionRate = { 12f, 25f, 40f };
	private static float[] c_arTireSmokeLifetime = { 0.6f, 1.0f, 1.5f };
	private static float[] c_arComboRefreshTime = { 0.2f, 0.1f, 0.05f };

	private static int GetTier()
	{
		return c_arDeviceClassTier[(int)DEVICE.DEVICE_CLASS];
	}

	//////////////////////////////////////////////////////// TEXTURE FOLDERS

	/// <summary>
	/// The folder under Textures/ that holds the textures of one quality: its name.
	/// </summary>
	public static string GetTextureQualityFolderName(eTextureQuality quality)
	{
		return quality.ToString();
	}

	public static string GetCarTextureQualityFolder(bool isShowroom)
	{
		if (isShowroom)
		{
			return GetTextureQualityFolderName(eTextureQuality.Large);
		}
		return GetTextureQualityFolderName(c_arCarTextureQuality[GetTier()]);
	}

	public static string GetCarAlphaTextureQualityFolder(bool isShowroom)
	{
		return GetCarTextureQualityFolder(isShowroom);
	}

	public static string GetCarMaskTextureQualityFolder(bool isShowroom)
	{
		return GetCarTextureQualityFolder(isShowroom);
	}

	public static string GetCarSphereMapTextureQualityFolder()
	{
		return GetCarTextureQualityFolder(false);
	}

	public static string GetLightTextureQualityFolder()
	{
		return GetCarTextureQualityFolder(false);
	}

	//////////////////////////////////////////////////////// SHADERS

	public static string GetCarShader()
	{
		return c_arCarShaders[GetTier()];
	}

	public static string GetShowroomCarShader()
	{
		return c_szShowroomCarShader;
	}

	/// <summary>
	/// Empty on the low tier, which has no wheel shader: the wheels then take the body's.
	/// </summary>
	public static string GetWheelShader()
	{
		return c_arWheelShaders[GetTier()];
	}

	public static string GetSpoilerAndWindowsShader(bool isShowroom)
	{
		if (isShowroom)
		{
			return c_szShowroomSpoilerAndWindowsShader;
		}
		return c_arSpoilerAndWindowsShaders[GetTier()];
	}

	public static string GetGround02Shader()
	{
		return c_arGround02Shaders[GetTier()];
	}

	/// <summary>
	/// The flat road colour the low tier's ground shader uses instead of the blend textures;
	/// magenta means no override.
	/// </summary>
	public static Color GetRoadColor()
	{
		if (GetTier() == TIER_LOW)
		{
			return new Color(0.45f, 0.45f, 0.45f, 1f);
		}
		return Color.magenta;
	}

	//////////////////////////////////////////////////////// EFFECTS

	public static string GetTiresmokePrefabName()
	{
		return (GetTier() == TIER_LOW) ? "tire_smoke_low" : "tire_smoke";
	}

	public static string GetTiresmokeOfftrackPrefabName()
	{
		return (GetTier() == TIER_LOW) ? "tire_smoke_offtrack_low" : "tire_smoke_offtrack";
	}

	/// <summary>
	/// Skid marks kept at once; an opponent's car keeps half.
	/// </summary>
	public static int GetSkidMarkQuantity(bool isReplay, bool isOpponent)
	{
		int quantity = c_arSkidMarkQuantity[GetTier()];
		return isOpponent ? quantity / 2 : quantity;
	}

	/// <summary>
	/// Smoke particles per second; an opponent's car emits half.
	/// </summary>
	public static float GetTireSmokeEmissionRate(bool isReplay, bool isOpponent)
	{
		float rate = c_arTireSmokeEmissionRate[GetTier()];
		return isOpponent ? rate * 0.5f : rate;
	}

	public static float GetTireSmokeLifetime(bool isReplay, bool isOpponent)
	{
		return c_arTireSmokeLifetime[GetTier()];
	}

	/// <summary>
	/// Seconds between two refreshes of the combo counters on the HUD.
	/// </summary>
	public static float GetCurrentComboRefreshTime()
	{
		return c_arComboRefreshTime[GetTier()];
	}

	// The opponent's car gets the particle effects on the high tier only.
	public static bool HasTireSmoke(bool isOpponent)
	{
		return !isOpponent || GetTier() == TIER_HIGH;
	}

	public static bool HasDirtParticles(bool isOpponent)
	{
		return GetTier() != TIER_LOW && (!isOpponent || GetTier() == TIER_HIGH);
	}

	public static bool HasSkidMarks(bool isOpponent)
	{
		return !isOpponent || GetTier() != TIER_LOW;
	}

	public static bool HasSparks()
	{
		return GetTier() != TIER_LOW;
	}

	public static bool HasBackfire()
	{
		return GetTier() != TIER_LOW;
	}

	public static bool HasDynamicBumpers()
	{
		return GetTier() != TIER_LOW;
	}

	public static bool HasLightBeams()
	{
		return GetTier() != TIER_LOW;
	}

	public static bool HasGroundLight()
	{
		return GetTier() == TIER_HIGH;
	}

	public static bool HasHUDBonusSlidingEffect()
	{
		return GetTier() != TIER_LOW;
	}
}
