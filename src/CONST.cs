using System;
using UnityEngine;

/// <summary>
/// The game's constants and globals: the saved-value keys, scene names, the app type, the web
/// service's addresses, secrets of the saved-value checksums, limits and prices, UI paths and
/// ratios, camera tuning, and the race's globals (car, track, laps, time, cup points and the car
/// physics values CAR_SPECS sets).
/// </summary>
public class CONST
{
	//////////////////////////////////////////////////////// APP

	/// <summary>
	/// Lite until GameManager.Initialize reads the saved app type, which only a full-version
	/// purchase changes.
	/// </summary>
	public static eAppType APP_TYPE = eAppType.lite;
	public static string APP_VERSION_TYPE = "Android";

	public enum AndroidTarget
		{ Google = 0, Amazon }
	public static AndroidTarget ANDROID_TARGET = AndroidTarget.Google;

	/// <summary>
	/// The licence check of GameUtil.IsCacheExpire is on.
	/// </summary>
	public static bool ENABLE_LVL_CHECK = true;

	/// <summary>
	/// This run's number, 1 on the first run (counted by InitGlobal).
	/// </summary>
	public static int APP_RUN_COUNT = 0;

	/// <summary>
	/// The run on which the rate-the-game prompt shows.
	/// </summary>
	public static int SHOW_POP_UP_AFTER = 5;

	//////////////////////////////////////////////////////// SAVED-VALUE KEYS

	public const string KEY_APP_RUN_COUNT = "KEY_APP_RUN_COUNT";
	public const string KEY_APP_RUN_COUNT_FOR_NAME_INPUT = "KEY_APP_RUN_COUNT_FOR_NAME_INPUT";
	public const string KEY_PROFILE_NAME = "KEY_PROFILE_NAME";
	public const string KEY_PLAYER_MONEY = "KEY_PLAYER_MONEY";
	public const string KEY_CAR_INDEX = "KEY_CAR_INDEX";
	public const string KEY_TRACK_INDEX = "KEY_TRACK_INDEX";
	public const string KEY_STEERING_SENSITIVITY = "KEY_STEERING_SENSITIVITY";
	public const string KEY_LOADING_INDEX = "KEY_LOADING_INDEX";
	public const string KEY_CURRENT_SCENE = "KEY_CURRENT_SCENE";
	public const string KEY_PREV_SCENE = "KEY_PREV_SCENE";

	/// <summary>
	/// The crowd sound switch is the setting GAME_SETTINGS.CrowSound saves ("GAME_SETTINGS" and the
	/// item's name), so the race reads what the settings screen writes.
	/// </summary>
	public static readonly string KEY_CROWD_SOUND_STATE = "GAME_SETTINGS" + eGameSettingsItem.crowd_sound;

	/// <summary>
	/// Secrets mixed into the checksums saved beside the money and the unlocks, and the value a
	/// saved unlock holds.
	/// </summary>
	public const string CASH_SECRET_KEY = "<CASH_SECRET_KEY>";
	public const string UNLOCK_SECRET_KEY = "<UNLOCK_SECRET_KEY>";
	public const int UNLOCK_VALUE = 1;

	//////////////////////////////////////////////////////// SCENES

	public const string MAIN_MENU = "main_menu";

	/// <summary>
	/// The scene the intro goes on to: the loading screen and the dummy loader, which goes on to the
	/// scene saved under KEY_CURRENT_SCENE or the main menu.
	/// </summary>
	public const string INTRO_LOADING = "dummy_loader";

	/// <summary>
	/// The scene the tutorial goes back to when left.
	/// </summary>
	public static string TUTORIAL_LOADED_BY = MAIN_MENU;

	//////////////////////////////////////////////////////// WEB SERVICE

	/// <summary>
	/// The score and e-mail web service: the address the environment variable DRIFT_WEB_SERVICE
	/// gives, else the local stand-in's.
	/// </summary>
	private static string WEB_SERVICE_URL = Environment.GetEnvironmentVariable("DRIFT_WEB_SERVICE") ?? "http://127.0.0.1:8080";
	public static string SCORE_URL_DEV = WEB_SERVICE_URL + "/score";
	public static string EMAIL_URL_DEV = WEB_SERVICE_URL + "/email";

	public const string FB_APP_URL = "<FB_APP_URL>";
	public const string FB_IMAGE_URL = "<FB_IMAGE_URL>";

	/// <summary>
	/// Seconds a purchase may take before the shop gives up waiting for the store.
	/// </summary>
	public static float IAP_TIME_OUT = 30f;

	/// <summary>
	/// Seconds the online match making waits for an opponent.
	/// </summary>
	public static int ONLINE_MM_TIME_OUT = 30;

	//////////////////////////////////////////////////////// LIMITS

	/// <summary>
	/// The most money a player can hold, the same amount unlimited cash fixes it at.
	/// </summary>
	public const int MAX_CASH_LIMIT = 9999999;

	//////////////////////////////////////////////////////// UI

	public static eUIResourceLoader UI_LOADER_TYPE = eUIResourceLoader.ResourcesDirectory;
	public static string UI_PREFAB_BASE_RESOURCES_PATH = "Prefabs/UI/";
	public static string UI_PREFAB_BASE_LOCAL_PATH = "AssetBundles/UI/";
	public static string UI_PREFAB_BASE_STREAMING_PATH = "StreamingAssets/UI/";

	/// <summary>
	/// The screen the UI is laid out for; WIDTH_RATIO stretches it sideways to the screen's shape.
	/// </summary>
	public const float BASE_WIDTH = 960f;
	public const float BASE_HEIGHT = 640f;
	public static float WIDTH_RATIO = 1f;
	public static float HEIGHT_RATIO = 1f;
	public static float UI_Y_OFFSET = 0f;

	public static bool IS_IPAD = false;
	public static UIType GAME_UI = UIType.UIIphoneRetina;

	//////////////////////////////////////////////////////// RACE

	public static eCarType CAR_TYPE = eCarType.car_mizuchi_srz;
	public static eCarStage CAR_STAGE = eCarStage.stage_stock;
	public static eTrack TRACK_TYPE = eTrack.calgary;

	public static eCarType AICAR_TYPE = eCarType.car_intenza_gs;
	public static bool AI_HAS_COSTUME = false;
	public static CarCostume AI_CAR_COSTUME = null;
	public static int AI_CAR_COLORIDX = 0;

	// Set by TRACKS.InitTrackProperties for the chosen track and difficulty.
	public static int LAP_COUNT = 3;
	public static float RACE_TIME = 180f;
	public static bool HAS_HEADLIGHTS = false;
	public static int BRONZE_CUP_PTS = 0;
	public static int SILVER_CUP_PTS = 0;
	public static int GOLDEN_CUP_PTS = 0;

	// Multiplayer: local or online, this player's role, and the race the host proposes.
	public static eMMType MM_TYPE = eMMType.local;
	public static GameKitSessionMode SESSION_MODE = GameKitSessionMode.Client;
	public static int MM_LAP_COUNT = 2;
	public static int MM_RACE_TIME = 180;

	/// <summary>
	/// Seconds the combo stays lost after the car leaves the track.
	/// </summary>
	public static float OFFTRACK_DELAY = 2f;

	/// <summary>
	/// Drift points past which the crowd may cheer, and the chance it does.
	/// </summary>
	public static long COMBO_SOUND_THES = 10000;
	public static float COMBO_SOUND_PLAY_PROBABILITY = 0.3f;

	//////////////////////////////////////////////////////// CAR PHYSICS

	// Set by CAR_SPECS.initCarProperty and initCarStats for the car about to race.
	public static float ACCELERATION = 0.265f;
	public static float TOP_SPEED = 3900f;
	public static float WHEEL_GRIP = 0.32f;
	public static float TURN_SPEED = 0.12f;
	public static float HAND_BRAKE = 0.4f;
	public static float DRIVE_RATIO = 4f;
	public static int MAX_TORQUE = 160;
	public static float TORQUE_MULTI_1 = 2f;
	public static float TORQUE_MULTI_2 = 1f;
	public static float TORQUE_ADD_1 = 2f;
	public static int SHIFT_UP_RPM = 5500;
	public static int SHIFT_DOWN_RPM = 2500;

	/// <summary>
	/// The fastest a car can go, in the units of its speed (the speedometer shows twice it, in
	/// mph).
	/// </summary>
	public const float CAR_MAX_POSSIBLE_SPEED = 60f;

	/// <summary>
	/// Steering sensitivity runs from STEERING_MIN to STEERING_MAX over the five settings (1, 3, 5,
	/// 7, 9); 5 steers at STEERING_FACTOR.
	/// </summary>
	public const float STEERING_MIN = 1f;
	public const float STEERING_MAX = 9f;
	public const float STEERING_FACTOR = 1f;
	public const float STEERING_WHEEL_FACTOR = 1f;
	public const float TILT_FACTOR = 2f;

	/// <summary>
	/// The body's lean in a turn: at most this many degrees, eased by this stiffness.
	/// </summary>
	public const float MAX_SUSPENSION_SIDE = 8f;
	public const float STIFFNESS_SIDE = 0.5f;

	//////////////////////////////////////////////////////// CAMERA

	// Set by InitCameraProperty and InitReplayCameraProperty.
	public static float CAMERA_HEIGHT = 0f;
	public static float CAMERA_DIST = 0.6f;
	public static float CAMERA_SMOOTH = 20f;
	public static float CAMERA_X_FACTOR = 0f;
	public static float CAMERA_INIT_FOV = 60f;
	public static float CAMERA_MAX_FOV_OFFSET = 20f;

	/// <summary>
	/// The chase camera's roll with the steering: at most MAX_CAMERA_TILT degrees, following the
	/// steering at this rate.
	/// </summary>
	public const float MAX_CAMERA_TILT = 8f;
	public const float CAMERA_STEER_SMOOTH = 2f;

	// One entry per camera mode, in eCameraMode order: showCar, Far, Bumper, Hood. The camera sits
	// at the car plus DIST times the car's camera node offset, HEIGHT higher.
	private static float[] c_arCameraHeight = { 0f, 0f, -0.6f, 1.2f };
	private static float[] c_arCameraDist = { 0.6f, 0.9f, 0.15f, 0.02f };
	private static float[] c_arCameraSmooth = { 20f, 15f, 30f, 60f };
	private static float[] c_arCameraXFactor = { 0f, 0f, 5f, 0f };
	private static float[] c_arCameraInitFOV = { 60f, 55f, 65f, 70f };
	private static float[] c_arCameraMaxFOVOffset = { 20f, 15f, 20f, 15f };

	//////////////////////////////////////////////////////// METHODS

	/// <summary>
	/// Once per run, at the intro: counts the run, then sets the screen ratios and the UI set.
	/// </summary>
	public static void InitGlobal()
	{
		APP_RUN_COUNT = PlayerPrefsExt.GetInt(KEY_APP_RUN_COUNT, 0) + 1;
		PlayerPrefsExt.SetInt(KEY_APP_RUN_COUNT, APP_RUN_COUNT);
		PlayerPrefsExt.Save();

		RefreshScreenRatio();

		IS_IPAD = DEVICE.IsTablet();
		bool isRetina = Mathf.Min(Screen.width, Screen.height) >= (IS_IPAD ? 1536 : 640);
		if (IS_IPAD)
		{
			GAME_UI = isRetina ? UIType.UIIpadRetina : UIType.UIIpad;
		}
		else
		{
			GAME_UI = isRetina ? UIType.UIIphoneRetina : UIType.UIIphone;
		}
	}

	public static void InitCameraProperty(eCameraMode mode)
	{
		int index = (mode == eCameraMode.None) ? (int)eCameraMode.showCar : (int)mode;
		CAMERA_HEIGHT = c_arCameraHeight[index];
		CAMERA_DIST = c_arCameraDist[index];
		CAMERA_SMOOTH = c_arCameraSmooth[index];
		CAMERA_X_FACTOR = c_arCameraXFactor[index];
		CAMERA_INIT_FOV = c_arCameraInitFOV[index];
		CAMERA_MAX_FOV_OFFSET = c_arCameraMaxFOVOffset[index];
	}

	/// <summary>
	/// The replay camera stays at a fixed diagonal offset from the car: -CAMERA_HEIGHT to the side
	/// and as much up.
	/// </summary>
	public static void InitReplayCameraProperty()
	{
		CAMERA_HEIGHT = -6f;
		CAMERA_DIST = 1f;
		CAMERA_SMOOTH = 5f;
		CAMERA_X_FACTOR = 0f;
		CAMERA_INIT_FOV = 50f;
		CAMERA_MAX_FOV_OFFSET = 10f;
	}

	/// <summary>
	/// The UI is laid out for BASE_WIDTH x BASE_HEIGHT and shown at the screen's height, so only
	/// its width follows the screen's shape.
	/// </summary>
	public static void RefreshScreenRatio()
	{
		WIDTH_RATIO = ((float)Screen.width / Screen.height) / (BASE_WIDTH / BASE_HEIGHT);
		HEIGHT_RATIO = 1f;
	}

	/// <summary>
	/// The UI set's resolution, which names the UI prefabs: "480" for screens up to 320 pixels on
	/// their short side, "960" for the rest.
	/// </summary>
	public static string GetResolutionText()
	{
		if (Mathf.Min(Screen.width, Screen.height) <= 320)
		{
			return "480";
		}
		return "960";
	}

	public static eInputMode GetInputMode()
	{
		return RRInput.AnyActiveController() ? eInputMode.GAMEPAD_MODE : eInputMode.TOUCH_MODE;
	}
}
