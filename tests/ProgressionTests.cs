using System;
using System.Collections;
using System.IO;
using System.Reflection;
using DATA_ACCESS;
using Ralteza.Localization;
using UnityEngine;
using Xunit;

/// <summary>
/// Through the game's own code: profile, money and items, settings, cheats, track
/// data and quality, each through a start of the game (Play.Start).
/// </summary>
public class ProgressionTests
{
	/// <summary>
	/// The key must match the game's key letter for letter. The enum value gives its name through
	/// ToString.
	/// </summary>
	static bool IsItemUnlocked(eItemKeys key)
	{
		// UNLOCKING keeps an unlocked item as UNLOCK_VALUE under "UNCLOK_" + the key's name.
		return PlayerPrefs.GetInt("UNCLOK_" + key, 0) == CONST.UNLOCK_VALUE;
	}

	[Fact]
	public void FirstRunMakesTheFreshProfileASecondStartLoadsItAndResetKeepsLicenceAndRunCount()
	{
		string folder = Play.NewFolder();
		PlayerProfile player = Play.Start(folder);

		// A fresh folder is the first run.
		Assert.Equal(1, CONST.APP_RUN_COUNT);
		Assert.Equal("PLAYER", player.Name);
		Assert.Equal(PlayerProfile.BASE_MONEY, player.Money);
		Assert.True(IsItemUnlocked(eItemKeys.Car01_Default));
		Assert.True(IsItemUnlocked(eItemKeys.Car02_Default));
		Assert.False(IsItemUnlocked(eItemKeys.Car03_Default));
		Assert.True(IsItemUnlocked(eItemKeys.Track01));
		// Every upgrade starts with stage 1 open and stage 2 locked.
		for (int u = 0; u < (int)eUpgrade.qty; ++u)
		{
			Assert.False(UNLOCKING.IsLokced((eUpgrade)u, eUpgradeStage.Stage1));
			Assert.True(UNLOCKING.IsLokced((eUpgrade)u, eUpgradeStage.Stage2));
		}
		Assert.Equal(eAppType.lite, CONST.APP_TYPE);

		// The name is set in lower case and read back upper-cased after the restart.
		player.Name = "alice";
		player.Money = 4000;
		player.SetUpgradeStagePurchased(eCarType.car_mizuchi_srz, eUpgrade.Tires, eUpgradeStage.Stage1);
		// Saved before the restart, which loads the profile from the folder.
		player.SaveProfile();

		player = Play.Restart(folder);
		Assert.Equal(2, CONST.APP_RUN_COUNT);
		Assert.Equal("ALICE", player.Name);
		Assert.Equal(4000, player.Money);
		Assert.True(player.IsUpgradeStagePurchased(eCarType.car_mizuchi_srz, eUpgrade.Tires, eUpgradeStage.Stage1));

		// A licence cache that is not green (a refused licence with its expiry time) survives the wipe.
		GameUtil.MarkLocked();
		GameUtil.UpdateCache();
		string validTime = PlayerPrefs.GetString("KEY_VALID_TIME", string.Empty);
		player.DoubleGen = true;
		UNLOCKING.UnlockUpgrade(eUpgrade.Tires, eUpgradeStage.Stage2);

		// The reset keeps the name, the licence cache, its expiry time and the run count. It puts
		// back the money and the generator, relocks the stage-2 upgrade and clears purchases; the
		// default car stays unlocked.
		player.Reset();
		player.SaveProfile();
		Assert.Equal("ALICE", player.Name);

		Assert.Equal(eLicenseState.LICENSE_STATE_RED, GameUtil.CacheLicense());
		Assert.Equal(validTime, PlayerPrefs.GetString("KEY_VALID_TIME", string.Empty));
		Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_APP_RUN_COUNT, 0));
		Assert.Equal(PlayerProfile.BASE_MONEY, player.Money);
		Assert.False(player.DoubleGen);
		Assert.True(UNLOCKING.IsLokced(eUpgrade.Tires, eUpgradeStage.Stage2));
		Assert.False(player.IsUpgradeStagePurchased(eCarType.car_mizuchi_srz, eUpgrade.Tires, eUpgradeStage.Stage1));
		Assert.True(IsItemUnlocked(eItemKeys.Car01_Default));
		Assert.Equal(eAppType.lite, GAME_SETTINGS.AppType);
	}

	[Fact]
	public void MoneyIsClampedAndSavedMultipliersFollowTheGeneratorsAndUpgradesChangeTheCarStats()
	{
		string folder = Play.NewFolder();
		PlayerProfile player = Play.Start(folder);

		// Money is clamped to 0..MAX_CASH_LIMIT, so -50 reads 0.
		player.Money = -50;
		Assert.Equal(0, player.Money);
		player.Money = CONST.MAX_CASH_LIMIT + 1000;
		Assert.Equal(CONST.MAX_CASH_LIMIT, player.Money);
		player.Money = 1234;

		// The multiplier is 10 with no generator, 20 with the double and 40 with the quad. With
		// both on it is still 40, not 80: the quad does not stack on the double.
		Assert.Equal(10, player.EXPMultiplier(10));
		player.DoubleGen = true;
		Assert.Equal(20, player.EXPMultiplier(10));
		player.QuadGen = true;
		Assert.Equal(40, player.EXPMultiplier(10));
		player.DoubleGen = false;
		Assert.Equal(40, player.EXPMultiplier(10));

		UNLOCKING.UnlockUpgrade(eUpgrade.Exhaust, eUpgradeStage.Stage3);
		UNLOCKING.UnlockItem(eItemKeys.Wheel20);
		eCarType car = eCarType.car_mizuchi_srz;
		player.SetUpgradeStagePurchased(car, eUpgrade.AirFilter, eUpgradeStage.Stage1);
		player.SetUpgradeStagePurchased(car, eUpgrade.AirFilter, eUpgradeStage.Stage2);
		player.SaveProfile();

		player = Play.Restart(folder);
		Assert.Equal(1234, player.Money);
		Assert.Equal(40, player.EXPMultiplier(10));
		Assert.False(UNLOCKING.IsLokced(eUpgrade.Exhaust, eUpgradeStage.Stage3));
		Assert.True(IsItemUnlocked(eItemKeys.Wheel20));
		Assert.True(player.IsUpgradeStagePurchased(car, eUpgrade.AirFilter, eUpgradeStage.Stage2));
		// With stages 1 and 2 bought, only the next stage, 3, can be bought; stage 4 cannot.
		Assert.True(player.IsUpgradeStagePurchasable(car, eUpgrade.AirFilter, eUpgradeStage.Stage3));
		Assert.False(player.IsUpgradeStagePurchasable(car, eUpgrade.AirFilter, eUpgradeStage.Stage4));

		// Stats CAR_SPECS puts into CONST: a stat blends its MIN_ and MAX_ values by the car's current stat.
		player.ApplyCarUpgrades(car);
		float acceleration = CONST.ACCELERATION;
		float accelerationStat = player.GetCarCurrentValue(car, eUpgradeType.Acceleration);
		// For example, a stat of 0.25 gives 0.75 × MIN_ACCELERATION + 0.25 × MAX_ACCELERATION,
		// checked to 4 places.
		Assert.Equal((1 - accelerationStat) * CAR_SPECS.MIN_ACCELERATION + accelerationStat * CAR_SPECS.MAX_ACCELERATION, acceleration, 4);
		float brakeStat = player.GetCarCurrentValue(car, eUpgradeType.Braking);
		Assert.Equal((1 - brakeStat) * CAR_SPECS.MIN_BRAKE + brakeStat * CAR_SPECS.MAX_BRAKE, CONST.HAND_BRAKE, 4);

		// Buying stage 3 raises the acceleration stat, so the blended CONST value moves.
		player.SetUpgradeStagePurchased(car, eUpgrade.AirFilter, eUpgradeStage.Stage3);
		player.ApplyCarUpgrades(car);
		Assert.True(player.GetCarCurrentValue(car, eUpgradeType.Acceleration) > accelerationStat);
		Assert.NotEqual(acceleration, CONST.ACCELERATION);

		// Each car's stock ceilings come from its own row of the table, which is in unlock order.
		Assert.Equal(.50f, player.GetCarMaxValue(eCarType.car_vulture, eUpgradeType.Acceleration));

		// The acceleration slider moves stat from top speed to acceleration and back.
		float topSpeed = CONST.TOP_SPEED;
		CAR_SPECS.SetAcceleration(car, 1f);
		player.ApplyCarUpgrades(car);
		Assert.True(CONST.TOP_SPEED > topSpeed);
		CAR_SPECS.SetAcceleration(car, 0.5f);

		// The unlock-all cheat unlocks every item up to the last track, and not the MAX_COUNT mark.
		UNLOCKING.UnlockAll();
		Assert.True(IsItemUnlocked(eItemKeys.Track13));
		Assert.False(IsItemUnlocked(eItemKeys.MAX_COUNT));
	}

	[Fact]
	public void EverySettingKeepsItsValueAcrossARestartUnderItsOwnKeyWithTheFileDefaults()
	{
		string folder = Play.NewFolder();
		Play.Start(folder);

		Assert.Equal(eGameDifficulty.medium, GAME_SETTINGS.GameDifficulty);
		Assert.Equal(eCameraMode.showCar, GAME_SETTINGS.CameraMode);
		Assert.Equal(eSensitivitySettings.medium, GAME_SETTINGS.SensitivitySettings);
		Assert.Equal(eActiveState.on, GAME_SETTINGS.StabilityState);
		Assert.Equal(eSteeringType.accelerometer, GAME_SETTINGS.SteeringType);
		// The default unit follows the unit of the current language.
		Assert.Equal(GAME_SETTINGS.GetUnitTypeLanguage(), GAME_SETTINGS.UnitType);
		Assert.Equal(eActiveState.off, GAME_SETTINGS.LBAutoMode);
		Assert.Equal(eLBType.online, GAME_SETTINGS.LBDefaultMode);
		Assert.Equal(0, GAME_SETTINGS.ShowTutorial);
		Assert.Equal(0, GAME_SETTINGS.ShowUpgradeTip);
		Assert.Equal(0, GAME_SETTINGS.ShowUnlockTip);
		Assert.Equal(0, GAME_SETTINGS.ShowTrackTip);
		Assert.Equal(0, GAME_SETTINGS.ShowMMTip);
		Assert.Equal(0, GAME_SETTINGS.CongratsScreen);
		Assert.Equal(0, GAME_SETTINGS.ResetUILayout);
		Assert.Equal(0, GAME_SETTINGS.LBDefaultIndex);
		Assert.Equal(0, GAME_SETTINGS.SharePostReward);
		Assert.Equal(0, GAME_SETTINGS.ShareImageReward);
		Assert.Equal(eAppType.lite, GAME_SETTINGS.AppType);
		Assert.Equal(eActiveState.on, GAME_SETTINGS.BOVSound);
		Assert.Equal(eActiveState.on, GAME_SETTINGS.CommentrySound);
		Assert.Equal(eActiveState.on, GAME_SETTINGS.CrowSound);
		Assert.Equal(0.5f, GAME_SETTINGS.MusicVolume);
		Assert.Equal(0.5f, GAME_SETTINGS.SoundFxVolume);
		Assert.Equal(0.5f, GAME_SETTINGS.EngineFxValue);
		Assert.Equal(0, GAME_SETTINGS.IsOwnMusicPlaying);
		Assert.Equal(eControlType.tilt, GAME_SETTINGS.ControlType);
		Assert.Equal(eThrottleStyle.style_b, GAME_SETTINGS.ThrottleStyle);
		Assert.Equal(eOpacitySettings.max, GAME_SETTINGS.HUDOpcacity);
		Assert.Equal(eHUDLayout.DEFAULT, GAME_SETTINGS.HUDLayout);
		Assert.Equal(default(LanguageCode), GAME_SETTINGS.Language);
		// -1 stands for no track unlocked yet.
		Assert.Equal(-1, GAME_SETTINGS.LastUnlockedTrack);

		// The app type is not written here: nothing in the tests makes the app full.
		GAME_SETTINGS.GameDifficulty = eGameDifficulty.hard;
		GAME_SETTINGS.CameraMode = eCameraMode.Hood;
		GAME_SETTINGS.SensitivitySettings = eSensitivitySettings.max;
		GAME_SETTINGS.StabilityState = eActiveState.off;
		GAME_SETTINGS.SteeringType = eSteeringType.virtual_wheel;
		GAME_SETTINGS.UnitType = eSpeedUnit.kph;
		GAME_SETTINGS.LBAutoMode = eActiveState.on;
		GAME_SETTINGS.LBDefaultMode = eLBType.local;
		GAME_SETTINGS.ShowTutorial = 1;
		GAME_SETTINGS.ShowUpgradeTip = 2;
		GAME_SETTINGS.ShowUnlockTip = 3;
		GAME_SETTINGS.ShowTrackTip = 4;
		GAME_SETTINGS.ShowMMTip = 5;
		GAME_SETTINGS.CongratsScreen = 6;
		GAME_SETTINGS.ResetUILayout = 7;
		GAME_SETTINGS.LBDefaultIndex = 8;
		GAME_SETTINGS.SharePostReward = 9;
		GAME_SETTINGS.ShareImageReward = 10;
		GAME_SETTINGS.BOVSound = eActiveState.off;
		GAME_SETTINGS.CommentrySound = eActiveState.off;
		GAME_SETTINGS.CrowSound = eActiveState.off;
		GAME_SETTINGS.MusicVolume = 0.1f;
		GAME_SETTINGS.SoundFxVolume = 0.2f;
		GAME_SETTINGS.EngineFxValue = 0.3f;
		GAME_SETTINGS.IsOwnMusicPlaying = 1;
		GAME_SETTINGS.ControlType = eControlType.pedal;
		GAME_SETTINGS.ThrottleStyle = eThrottleStyle.style_a;
		GAME_SETTINGS.HUDOpcacity = eOpacitySettings.low;
		GAME_SETTINGS.HUDLayout = eHUDLayout.layout_left;
		GAME_SETTINGS.Language = (LanguageCode)1;
		GAME_SETTINGS.LastUnlockedTrack = 3;

		// One key per item, "GAME_SETTINGS" + its name; the race reads the crowd switch from the same key.
		foreach (eGameSettingsItem item in Enum.GetValues(typeof(eGameSettingsItem)))
		{
			if (item != eGameSettingsItem.apptype)
				Assert.True(PlayerPrefs.HasKey("GAME_SETTINGS" + item), item.ToString());
		}
		// The default of 1 passed here means a missing key fails the check, so the 0 read back
		// must have been written.
		Assert.Equal(0, PlayerPrefsExt.GetInt(CONST.KEY_CROWD_SOUND_STATE, 1));

		// Everything below is read back from the folder by the new start.
		Play.Restart(folder);

		Assert.Equal(eGameDifficulty.hard, GAME_SETTINGS.GameDifficulty);
		Assert.Equal(eCameraMode.Hood, GAME_SETTINGS.CameraMode);
		Assert.Equal(eSensitivitySettings.max, GAME_SETTINGS.SensitivitySettings);
		Assert.Equal(eActiveState.off, GAME_SETTINGS.StabilityState);
		Assert.Equal(eSteeringType.virtual_wheel, GAME_SETTINGS.SteeringType);
		Assert.Equal(eSpeedUnit.kph, GAME_SETTINGS.UnitType);
		Assert.Equal(eActiveState.on, GAME_SETTINGS.LBAutoMode);
		Assert.Equal(eLBType.local, GAME_SETTINGS.LBDefaultMode);
		Assert.Equal(1, GAME_SETTINGS.ShowTutorial);
		Assert.Equal(2, GAME_SETTINGS.ShowUpgradeTip);
		Assert.Equal(3, GAME_SETTINGS.ShowUnlockTip);
		Assert.Equal(4, GAME_SETTINGS.ShowTrackTip);
		Assert.Equal(5, GAME_SETTINGS.ShowMMTip);
		Assert.Equal(6, GAME_SETTINGS.CongratsScreen);
		Assert.Equal(7, GAME_SETTINGS.ResetUILayout);
		Assert.Equal(8, GAME_SETTINGS.LBDefaultIndex);
		Assert.Equal(9, GAME_SETTINGS.SharePostReward);
		Assert.Equal(10, GAME_SETTINGS.ShareImageReward);
		Assert.Equal(eAppType.lite, GAME_SETTINGS.AppType);
		Assert.Equal(eActiveState.off, GAME_SETTINGS.BOVSound);
		Assert.Equal(eActiveState.off, GAME_SETTINGS.CommentrySound);
		Assert.Equal(eActiveState.off, GAME_SETTINGS.CrowSound);
		Assert.Equal(0.1f, GAME_SETTINGS.MusicVolume);
		Assert.Equal(0.2f, GAME_SETTINGS.SoundFxVolume);
		Assert.Equal(0.3f, GAME_SETTINGS.EngineFxValue);
		Assert.Equal(1, GAME_SETTINGS.IsOwnMusicPlaying);
		Assert.Equal(eControlType.pedal, GAME_SETTINGS.ControlType);
		Assert.Equal(eThrottleStyle.style_a, GAME_SETTINGS.ThrottleStyle);
		Assert.Equal(eOpacitySettings.low, GAME_SETTINGS.HUDOpcacity);
		Assert.Equal(eHUDLayout.layout_left, GAME_SETTINGS.HUDLayout);
		Assert.Equal((LanguageCode)1, GAME_SETTINGS.Language);
		Assert.Equal(3, GAME_SETTINGS.LastUnlockedTrack);
	}

	[Fact]
	public void ApplyCheatsCopiesTheInspectorValuesIntoTheGame()
	{
		Play.Start(Play.NewFolder());
		// The chase camera is set up first, so switching the cheat camera to Hood must change the
		// camera distance.
		CONST.InitCameraProperty(eCameraMode.showCar);
		float chaseDistance = CONST.CAMERA_DIST;

		CHEATS cheats = new GameObject("Cheats").AddComponent<CHEATS>();
		cheats.m_car = eCarType.car_vulture;
		cheats.m_carStage = eCarStage.stage_2;
		cheats.m_Laps = 5;
		cheats.m_raceTime = 99f;
		cheats.m_forcePlayMode = ePlayMode.playmode_practice;
		cheats.m_camera = eCameraMode.Hood;
		cheats.m_forceQualitySetting = eDeviceClass.DEVICE_CLASS_03;
		cheats.ApplyCheats();

		// The values are copied both into the game's statics and into the CHEATS statics.
		Assert.Equal(eCarType.car_vulture, CONST.CAR_TYPE);
		Assert.Equal(eCarType.car_vulture, CHEATS.s_car);
		Assert.Equal(eCarStage.stage_2, CONST.CAR_STAGE);
		Assert.Equal(5, CONST.LAP_COUNT);
		Assert.Equal(99f, CONST.RACE_TIME);
		Assert.Equal(ePlayMode.playmode_practice, GameManager.Instance.PlayMode);
		Assert.Equal(ePlayMode.playmode_practice, CHEATS.s_forcePlayMode);
		Assert.Equal(eCameraMode.Hood, GAME_SETTINGS.CameraMode);
		Assert.NotEqual(chaseDistance, CONST.CAMERA_DIST);
		Assert.Equal(eDeviceClass.DEVICE_CLASS_03, DEVICE.DEVICE_CLASS);

		// The "no change" values keep what is set.
		CHEATS defaults = new GameObject("Defaults").AddComponent<CHEATS>();
		// A fresh CHEATS holds car_current and the other "no change" values, which leave the
		// game's values as they are.
		defaults.ApplyCheats();
		Assert.Equal(eCarType.car_current, CHEATS.s_car);
		Assert.Equal(eCarType.car_vulture, CONST.CAR_TYPE);
		Assert.Equal(5, CONST.LAP_COUNT);
		Assert.Equal(99f, CONST.RACE_TIME);
		Assert.Equal(eCameraMode.Hood, GAME_SETTINGS.CameraMode);
		Assert.Equal(eDeviceClass.DEVICE_CLASS_03, DEVICE.DEVICE_CLASS);

		// Puts back the statics this test changed: no forced play mode and device class 21, the
		// value the track test also restores.
		CHEATS.s_forcePlayMode = ePlayMode.playmode_none;
		DEVICE.DEVICE_CLASS = eDeviceClass.DEVICE_CLASS_21;
	}

	[Fact]
	public void TracksGiveTheirDataAndQualitySwapsTheMaterialsForTheDeviceClass()
	{
		Play.Start(Play.NewFolder());

		// Laps, time, headlights and cup points come from the track, and the cup points also from
		// the difficulty.
		TRACKS.InitTrackProperties(eTrack.chicago, eGameDifficulty.hard);
		Assert.Equal("track_11", TRACKS.GetSceneNameFromTrack(eTrack.chicago));
		Assert.Equal(eTrack.chicago, TRACKS.GetTrackFromSceneName("track_11"));
		// Chicago on hard: scene track_11, 4 laps, 330 s, no headlights, cups at 85000, 110000 and
		// 140000 points.
		Assert.Equal(4, CONST.LAP_COUNT);
		Assert.Equal(330f, CONST.RACE_TIME);
		Assert.False(CONST.HAS_HEADLIGHTS);
		Assert.Equal(85000, CONST.BRONZE_CUP_PTS);
		Assert.Equal(110000, CONST.SILVER_CUP_PTS);
		Assert.Equal(140000, CONST.GOLDEN_CUP_PTS);

		TRACKS.InitTrackProperties(eTrack.charlotte, eGameDifficulty.easy);
		// Charlotte on easy has headlights, with bronze at 55000 and gold at 90000.
		Assert.True(CONST.HAS_HEADLIGHTS);
		Assert.Equal(55000, CONST.BRONZE_CUP_PTS);
		Assert.Equal(90000, CONST.GOLDEN_CUP_PTS);

		// Track 7, class 5: the ground01 row gives XLarge (TRACKS_QUALITY's own example); class 0 gives Lowres.
		Assert.Same(Resources.Load("Textures/Tracks/XLarge/track07_ground01"), RoadTexture(eDeviceClass.DEVICE_CLASS_05));
		Assert.Same(Resources.Load("Textures/Tracks/Lowres/track07_ground01"), RoadTexture(eDeviceClass.DEVICE_CLASS_00));
		DEVICE.DEVICE_CLASS = eDeviceClass.DEVICE_CLASS_21;
		Assert.Empty(Engine.Errors);
	}

	// The texture track_7's road shows once a race started straight into it on this device class
	// has loaded: its common ground material's copy, the material itself left alone.
	static Texture RoadTexture(eDeviceClass deviceClass)
	{
		// A new process on a new folder for each class, so the class chosen below is in place
		// before anything loads.
		Play.NewProcess(Play.NewFolder());
		DEVICE.DEVICE_CLASS = deviceClass;
		Play.StartStraightInto("track_7");
		Engine.Frame();
		Material ground = (Material)Resources.Load("Materials/track07_ground01", typeof(Material));
		Renderer road = GameObject.Find("Road").GetComponent<Renderer>();
		// The road holds a copy of the material under the same name, carrying its own texture. The
		// shared material keeps its texture.
		Assert.NotSame(ground, road.sharedMaterial);
		Assert.Equal(ground.name, road.sharedMaterial.name);
		Assert.NotSame(road.sharedMaterial.mainTexture, ground.mainTexture);
		return road.sharedMaterial.mainTexture;
	}
}
