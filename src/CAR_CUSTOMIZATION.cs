using UnityEngine;

/// <summary>
/// Each car's look: colour (an index into the car's palette in CAR_SPECS), body kit, spoiler,
/// wheel and window tint, saved per car through PlayerPrefsExt under "CAR_CUSTOM_" keys named
/// after the car, and applied to a car object (the race car or the showroom car).
/// </summary>
public class CAR_CUSTOMIZATION
{
	private static string KEY_COLOR = "CAR_CUSTOM_COLOR_";
	private static string KEY_BODY_KIT = "CAR_CUSTOM_BODY_KIT_";
	private static string KEY_SPOILER = "CAR_CUSTOM_SPOILER_";
	private static string KEY_WHEEL = "CAR_CUSTOM_WHEEL_";
	private static string KEY_WINDOW = "CAR_CUSTOM_WINDOW_";

	// Body kits and spoilers a car has: stock (no spoiler) and three stages.
	private static int BODY_KIT_COUNT = 4;
	private static int SPOILER_COUNT = 4;

	/// <summary>
	/// Every car back to its stock look: first colour, stock body, no spoiler, its own stock
	/// wheel and black windows.
	/// </summary>
	public static void SetFreshProfile()
	{
		for (int i = 0; i < (int)eCarType.total; ++i)
		{
			eCarType car = (eCarType)i;
			PlayerPrefsExt.SetInt(KEY_COLOR + car, 0);
			PlayerPrefsExt.SetInt(KEY_BODY_KIT + car, 0);
			PlayerPrefsExt.SetInt(KEY_SPOILER + car, 0);
			PlayerPrefsExt.SetInt(KEY_WHEEL + car, GetDefaultWheelIndex(car));
			PlayerPrefsExt.SetInt(KEY_WINDOW + car, (int)CAR_SPECS.eWindowColor.Black);
		}
	}

	public static CarCostume GetCarCostume(eCarType car)
	{
		CarCostume costume = new CarCostume();
		costume.bodyKit = PlayerPrefsExt.GetInt(KEY_BODY_KIT + car, 0);
		costume.spoiler = PlayerPrefsExt.GetInt(KEY_SPOILER + car, 0);
		costume.wheel = PlayerPrefsExt.GetInt(KEY_WHEEL + car, GetDefaultWheelIndex(car));
		costume.windowColor = PlayerPrefsExt.GetInt(KEY_WINDOW + car, (int)CAR_SPECS.eWindowColor.Black);
		return costume;
	}

	/// <summary>
	/// A look picked at random, for the AI car.
	/// </summary>
	public static CarCostume GetRandomCostume()
	{
		CarCostume costume = new CarCostume();
		costume.bodyKit = Random.Range(0, BODY_KIT_COUNT);
		costume.spoiler = Random.Range(0, SPOILER_COUNT);
		costume.wheel = Random.Range(0, UNLOCKING.WHEEL_NAME.Length);
		costume.windowColor = Random.Range(0, (int)CAR_SPECS.eWindowColor.qty);
		return costume;
	}

	public static int GetPlayerCarColorIndex(eCarType car)
	{
		return PlayerPrefsExt.GetInt(KEY_COLOR + car, 0);
	}

	public static Color GetPlayerCarColor(eCarType car)
	{
		return GetCarColor(car, GetPlayerCarColorIndex(car));
	}

	public static Color GetCarColor(eCarType car, int colorIndex)
	{
		return CAR_SPECS.GetCarSpecs(car).Colors[colorIndex];
	}

	/// <summary>
	/// Puts the chosen spoiler (0 = none) on the car body at its "spoiler_position", named
	/// "spoiler", in place of any spoiler it had.
	/// </summary>
	public static void CustomizeCarSpoiler(ref GameObject carBody, eCarType car, int spoiler, bool isShowroom)
	{
		GameObject oldSpoiler = GameUtil.FindChildByName(carBody, "spoiler");
		if (oldSpoiler)
		{
			oldSpoiler.transform.parent = null;
			GameObject.Destroy(oldSpoiler);
		}

		if (spoiler <= 0)
		{
			return;
		}

		GameObject spoilerLocation = GameUtil.FindChildByName(carBody, "spoiler_position");
		GameObject newSpoiler = GameObject.Instantiate(Resources.Load("Prefabs/Spoilers/" + CAR_SPECS.GetSpoilerPrefabName(car, (eCarStage)spoiler))) as GameObject;
		newSpoiler.name = "spoiler";
		newSpoiler.transform.parent = spoilerLocation.transform;
		newSpoiler.transform.localPosition = Vector3.zero;
		newSpoiler.transform.localRotation = Quaternion.identity;

		Texture spoilerTexture = Resources.Load("Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(isShowroom) + "/" + CAR_SPECS.GetSpoilersTextureName(car, (eCarStage)spoiler), typeof(Texture)) as Texture;
		Renderer spoilerRenderer = newSpoiler.GetComponent<Renderer>();
		if (spoilerTexture && spoilerRenderer)
		{
			spoilerRenderer.material.mainTexture = spoilerTexture;
		}
	}

	/// <summary>
	/// Gives the four wheels the chosen wheel's texture (wheel is 0-based, Wheel01 is 0).
	/// </summary>
	public static void CustomizeCarWheel(ref GameObject carBody, int wheel, bool isShowroom)
	{
		string path = "Textures/Wheels/" + QUALITY_SPECS.GetCarTextureQualityFolder(isShowroom) + "/wheel" + (wheel + 1).ToString("00");
		Texture wheelTexture = Resources.Load(path, typeof(Texture)) as Texture;
		if (!wheelTexture)
		{
			Debug.LogWarning("Cannot find wheel texture : " + path);
			return;
		}

		// All four wheels share one copy of the first wheel's material.
		Material wheelMaterial = null;
		for (int i = 0; i < (int)eCarWheel.total; ++i)
		{
			GameObject wheelGO = GameUtil.FindChildByName(carBody, CAR_SPECS.GetWheelName((eCarWheel)i));
			if (!wheelGO || !wheelGO.GetComponent<Renderer>())
			{
				continue;
			}
			Renderer wheelRenderer = wheelGO.GetComponent<Renderer>();
			if (wheelMaterial == null)
			{
				wheelMaterial = new Material(wheelRenderer.sharedMaterial);
				wheelMaterial.mainTexture = wheelTexture;
			}
			wheelRenderer.sharedMaterial = wheelMaterial;
		}
	}

	/// <summary>
	/// Gives the windows the chosen tint (a CAR_SPECS.eWindowColor value).
	/// </summary>
	public static void CustomizeCarWindowInit(ref GameObject carBody, int windowColor, bool isShowroom)
	{
		GameObject window = GameUtil.FindChildByName(carBody, "windows_mesh");
		if (!window || !window.GetComponent<Renderer>())
		{
			return;
		}

		string path = "Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(isShowroom) + "/" + CAR_SPECS.arWindowTextureName[windowColor];
		Texture windowTexture = Resources.Load(path, typeof(Texture)) as Texture;
		if (windowTexture)
		{
			window.GetComponent<Renderer>().material.mainTexture = windowTexture;
		}
		else
		{
			Debug.LogWarning("Cannot find window texture : " + path);
		}
	}

	/// <summary>
	/// Applies the costume's wheel and window tint, and, given a cube map name, sets that
	/// reflection on every material of the car that takes one. The body kit and the spoiler are
	/// parts of the car object, chosen when it is built.
	/// </summary>
	public static void CustomizeCarByCostume(ref GameObject car, CarCostume costume, string cubemapName, bool isShowroom)
	{
		CustomizeCarWheel(ref car, costume.wheel, isShowroom);
		CustomizeCarWindowInit(ref car, costume.windowColor, isShowroom);

		if (string.IsNullOrEmpty(cubemapName))
		{
			return;
		}

		string path = "Textures/Tracks/" + QUALITY_SPECS.GetCarTextureQualityFolder(isShowroom) + "/" + cubemapName;
		Cubemap cubemap = Resources.Load(path, typeof(Cubemap)) as Cubemap;
		if (!cubemap)
		{
			Debug.LogWarning("Cannot find cube map : " + path);
			return;
		}
		foreach (Renderer render in car.GetComponentsInChildren<Renderer>())
		{
			if (render.sharedMaterial && render.sharedMaterial.HasProperty("_Cube"))
			{
				render.sharedMaterial.SetTexture("_Cube", cubemap);
			}
		}
	}

	// The 0-based wheel index of the car's stock wheel.
	private static int GetDefaultWheelIndex(eCarType car)
	{
		return (int)CAR_SPECS.GetDefaultWheel(CAR_SPECS.GetCarIndex(car)) - (int)eItemKeys.Wheel01;
	}
}
