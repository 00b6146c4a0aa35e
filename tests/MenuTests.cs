using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Ralteza.Localization;
using RRPlugin;
using UnityEngine;
using Xunit;

/// <summary>
/// A run of the app from the intro (which sets the game and its plug-ins up) to
/// a menu scene the way the menus go there (LevelLoading and the dummy loader); typing and reading
/// the screen; and the statics a new process starts with that these tests change.
/// </summary>
public static class Menu
{
	public static void Open(string folder, string scene)
	{
		Start(folder);
		Go(scene);
	}

	public static void Start(string folder)
	{
		Play.NewProcess(folder);
		// A new process: no store subscribers (the IAPController of an earlier run still listens),
		// no paid products, plug-ins not started, no earlier leaderboard error, the saved language.
		foreach (Type type in new Type[] { typeof(RRIAP), typeof(RRGameNetwork), typeof(RRVersionCheck) })
			foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
				if (typeof(Delegate).IsAssignableFrom(field.FieldType))
					field.SetValue(null, null);
		typeof(RRIAP).GetField("s_paidProducts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<string>());
		PluginsController.hasInitialized = false;
		typeof(RRLeaderboardsController).GetField("hadError", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(Language).GetField("s_isLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Engine.LoadScene(Scenes.Intro);
		Assert.True(Play.FramesUntil(() => Application.loadedLevelName == CONST.MAIN_MENU, 200));
	}

	public static void Go(string scene)
	{
		IEnumerator load = LevelLoading.INSTANCE.LoadLevelByName(scene);
		load.MoveNext();
		Assert.True(Play.FramesUntil(() => Application.loadedLevelName == scene, 200));
		Engine.Frames(2);
	}

	// Keys as the host's input script presses them; \n is Return, \b Backspace.
	public static void Type(string text)
	{
		foreach (char c in text)
		{
			KeyCode key = c == '\n' ? KeyCode.Return : c == '\b' ? KeyCode.Backspace : c == '@' ? KeyCode.At : c == '.' ? KeyCode.Period : char.IsDigit(c) ? KeyCode.Alpha0 + (c - '0') : KeyCode.A + (c - 'a');
			Play.Key(key);
		}
		Engine.Frames(4);
	}

	public static GameObject Find(string path)
	{
		return GameObject.Find(path);
	}

	public static bool Shown(string path)
	{
		GameObject go = Find(path);
		return go != null && go.activeInHierarchy && !go.GetComponent<SpriteText>().IsHidden();
	}

	// The state a gesture option shows: the text of the one state whose NORMAL look is not hidden.
	public static string State(string path)
	{
		string shown = null;
		foreach (Transform state in Find(path).transform)
			if (!state.Find("NORMAL").GetComponent<SpriteText>().IsHidden())
				shown = (shown == null ? "" : shown + "+") + state.Find("NORMAL").GetComponent<SpriteText>().Text;
		return shown;
	}

	public static string Popup()
	{
		return PopUpController.INSTANCE.IsPopupActive() ? Play.Text("UIRoot/UITextLayer/UITextTitle") + ": " + Play.Text("UIRoot/UITextLayer/UITextBody") : null;
	}

	// Row N of the leaderboard: its rank, name, time and score; null when hidden.
	public static string Row(int n)
	{
		string row = "UIRows/" + n + "/";
		return Shown(row + "2_NAME") ? string.Join(" ", Play.Text(row + "1_RANK"), Play.Text(row + "2_NAME"), Play.Text(row + "4_TIME"), Play.Text(row + "5_HIGH_SCORE").Trim()) : null;
	}

	// The web service stand-in, in this process, on the address DRIFT_WEB_SERVICE gives (as CONST).
	// Another run of these tests may hold the address for a while: wait for it.
	public static void WithWebService(Action run)
	{
		for (int i = 0; ; i++)
		{
			try
			{
				WebService.Start();
				break;
			}
			catch (HttpListenerException) when (i < 30)
			{
				Thread.Sleep(500);
			}
		}
		try
		{
			run();
		}
		finally
		{
			WebService.Stop();
		}
	}
}

/// <summary>
/// The settings, the shop and the leaderboards, with the plug-ins and the web
/// service.
/// </summary>
public class MenuTests
{
	[Fact]
	public void SettingsTabsOpenAndEachChangedSettingIsSavedAndShownAgainAfterARestart()
	{
		string folder = Play.NewFolder();
		Menu.Open(folder, "game_options");
		Assert.Null(GameObject.Find("LoadingScreen"));
		Assert.Equal("GAME SETTINGS", Play.Text("UITextLayer/UITitleText"));
		Assert.Equal("SHOW CAR", Menu.State("UICameraMid"));
		Play.Tap("UICameraMid");
		Play.Tap("UIDifficultyMid");
		Play.Tap("UISensitivityMid");
		Play.Tap("UIStabilizationMid");
		Play.Tap("UISteeringMid");
		Play.Tap("UIUnitsMid");
		Assert.Equal("FAR", Menu.State("UICameraMid"));

		Play.Tap("UIAudioBtn");
		Assert.Equal("AUDIO SETTINGS", Play.Text("UITextLayer/UITitleText"));
		Assert.Null(Menu.Find("OPTIONS(Clone)/GAME_SETTINGS"));
		Play.Tap("UICrowdOpt");
		Play.Tap("UIBOVSoundOpt");
		// A finger along the music slider (200 wide from the screen's middle, 100 up): at 3/4.
		Play.Touch(790, 500, 2);
		Play.Tap("UIGameProfilesBtn");
		Assert.Equal("PROFILE MANAGER", Play.Text("UITextLayer/UITitleText"));
		Assert.Equal("PLAYER", Play.Text("UIEditProfileLayer/UITextLayer/UINameText"));
		Play.Tap("UILanguageBtn");
		Assert.Equal("LANGUAGE SELECTION", Play.Text("UITextLayer/UITitleText"));
		Assert.Equal("ON", Menu.Find("LANGUAGE_SELECT/EN").GetComponent<UIStateToggleBtn>().StateName);

		Assert.Equal(eCameraMode.Far, GAME_SETTINGS.CameraMode);
		Assert.Equal(eGameDifficulty.hard, GAME_SETTINGS.GameDifficulty);
		Assert.Equal(eSensitivitySettings.high, GAME_SETTINGS.SensitivitySettings);
		Assert.Equal(eActiveState.disabled, GAME_SETTINGS.StabilityState);
		Assert.Equal(eSteeringType.virtual_wheel, GAME_SETTINGS.SteeringType);
		Assert.Equal(eSpeedUnit.kph, GAME_SETTINGS.UnitType);
		Assert.Equal(eActiveState.disabled, GAME_SETTINGS.CrowSound);
		Assert.Equal(eActiveState.disabled, GAME_SETTINGS.BOVSound);
		Assert.Equal(0.75f, GAME_SETTINGS.MusicVolume, 2);

		// Back goes to the main menu (through the dummy loader).
		Play.Tap("UIBotBar/UILeftArrowBtn");
		Assert.True(Play.FramesUntil(() => Application.loadedLevelName == CONST.MAIN_MENU, 200));

		Engine.Quit();
		PlayerPrefs.Save();
		Menu.Open(folder, "game_options");
		Assert.Equal("FAR", Menu.State("UICameraMid"));
		Assert.Equal("HARD", Menu.State("UIDifficultyMid"));
		Assert.Equal("HIGH", Menu.State("UISensitivityMid"));
		Assert.Equal("OFF", Menu.State("UIStabilizationMid"));
		Assert.Equal("WHEEL", Menu.State("UISteeringMid"));
		Assert.Equal("KPH", Menu.State("UIUnitsMid"));
		Play.Tap("UIAudioBtn");
		Assert.Equal("OFF", Menu.State("UICrowdOpt"));
		Assert.Equal("OFF", Menu.State("UIBOVSoundOpt"));
		Assert.Equal(0.75f, GAME_SETTINGS.MusicVolume, 2);
		Assert.Equal(0.75f, Menu.Find("UIMusicSlider").GetComponent<UISlider>().defaultValue, 2);
		Assert.Equal(0.75f, Menu.Find("UIMusicSlider").GetComponent<UISlider>().Value, 2);
		Assert.Empty(Engine.Errors);
	}

	// Each tab registers the back arrow again; Up from it reaches the open tab's control.
	[Fact]
	public void SettingsArrowsGoFromTheBackArrowToTheOpenTabsControlsAndReturnChangesThem()
	{
		Menu.Open(Play.NewFolder(), "game_options");
		Play.Key(KeyCode.UpArrow);
		Assert.Equal(UIButton.CONTROL_STATE.OVER, Menu.Find("UIBotBar/UILeftArrowBtn").GetComponent<UIButton>().controlState);
		Play.Key(KeyCode.UpArrow);
		Assert.Equal(UIButton.CONTROL_STATE.OVER, Menu.Find("UIDifficultyMid").GetComponent<UIButton>().controlState);
		Play.Key(KeyCode.Return);
		Assert.Equal(eGameDifficulty.hard, GAME_SETTINGS.GameDifficulty);

		Play.Tap("UILanguageBtn");
		Play.Key(KeyCode.DownArrow);
		Play.Key(KeyCode.LeftArrow);
		Assert.Equal(UIButton.CONTROL_STATE.OVER, Menu.Find("UIBotBar/UILeftArrowBtn").GetComponent<UIButton>().controlState);
		Play.Key(KeyCode.UpArrow);
		Assert.Equal("ON", Menu.Find("LANGUAGE_SELECT/ZH").GetComponent<UIStateToggleBtn>().StateName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SettingsNameEntryAcceptsAValidNameAndRefusesAnEmptyOrInvalidOne()
	{
		Menu.Open(Play.NewFolder(), "game_options");
		Play.Tap("UIGameProfilesBtn");
		Play.Tap("UINameBtn");
		Assert.Equal("PLAYER NAME", Play.Text("InputHandler/PROFILE_INPUT(Clone)/UITextLayer/UITextTitle"));
		// Nothing typed: the empty name is not taken and the entry opens again.
		Play.Tap("UIButtonLayer/UIConfirmBtn");
		Assert.True(UIInputController.INSTANCE.IsActive());
		// The default name is refused with a popup (Return closes the keyboard and confirms).
		Menu.Type("player\n");
		Assert.Equal("WARNING: \nNOT A VALID NAME.\n\nPLEASE TRY AGAIN!", Menu.Popup());
		Assert.Equal("PLAYER", GameManager.Instance.Player.Name);
		Play.Tap("UIRoot/UIButtonLayer/UICloseBtn");
		// The keyboard opens again with what was typed.
		Play.Tap("UINameBtn");
		Menu.Type("one\n");
		Assert.Null(Menu.Popup());
		Assert.Equal("PLAYERONE", GameManager.Instance.Player.Name);
		Assert.Equal("PLAYERONE", Play.Text("UIEditProfileLayer/UITextLayer/UINameText"));
		Assert.Equal("PLAYERONE", Play.Text("PROFILE_INFO/UITextNameValue"));
		Assert.Empty(Engine.Errors);
	}

	// Backspace on the on-screen keyboard.
	[Fact]
	public void SettingsNameEntryBackspaceDeletesTheLastLetterTyped()
	{
		Menu.Open(Play.NewFolder(), "game_options");
		Play.Tap("UIGameProfilesBtn");
		Play.Tap("UINameBtn");
		Menu.Type("abcx\b\n");
		Assert.Equal("ABC", GameManager.Instance.Player.Name);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SettingsPostsAValidEmailToTheWebServiceAndResetAsksThenResetsTheProfile()
	{
		Menu.WithWebService(() =>
		{
			Menu.Open(Play.NewFolder(), "game_options");
			Play.Tap("UIGameProfilesBtn");
			Play.Tap("UIEmailBtn");
			Menu.Type("bob\n");
			Assert.Equal("INVALID: \nNOT A VALID E-MAIL ADDRESS.\n\nWOULD YOU LIKE TO TRY AGAIN?", Menu.Popup());
			Play.Tap("UIRoot/UIButtonLayer/UIRightBtn");
			Menu.Type("@drift.com\n");
			Assert.True(Play.FramesUntil(() => WebService.Email(GameUtil.GetUUID()) != null, 200));
			Assert.Equal("bob@drift.com", WebService.Email(GameUtil.GetUUID()));
			Assert.Equal("BOB@DRIFT.COM", Play.Text("UIEditProfileLayer/UITextLayer/UIEmailAddText"));
		});

		int money = GameManager.Instance.Player.Money;
		GameManager.Instance.Player.Money += 5000;
		GAME_SETTINGS.CameraMode = eCameraMode.Hood;
		Play.Tap("UIResetBtn");
		Assert.Equal("RESET DATA: \nALL GAME PROGRESS FOR THIS\nPROFILE WILL BE LOST.\n\nARE YOU SURE?", Menu.Popup());
		Play.Tap("UIRoot/UIButtonLayer/UIRightBtn");
		Assert.Equal(eCameraMode.showCar, GAME_SETTINGS.CameraMode);
		Assert.Equal(money, GameManager.Instance.Player.Money);
		Assert.Equal(money.ToString("N0"), Play.Text("PROFILE_INFO/UITextCashValue"));
		Assert.Equal("$" + money.ToString("N0"), Play.Text("2_CASH/VALUE"));
		// The new profile is asked its name.
		Assert.True(UIInputController.INSTANCE.IsActive());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SettingsLanguageSwitchChangesTheTextsAndReloadsTheScreenOnItsLanguageTab()
	{
		string resources = Resources.Folder;
		try
		{
			// Only English ships: this run has a few French texts.
			Resources.Folder = Play.NewFolder();
			foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(Resources.Folder, Path.GetRelativePath(resources, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			File.WriteAllText(Path.Combine(Resources.Folder, "Localization", "FR.txt"), "text_language_selection=LANGUE\ngame_settings=JEU\n");
			Menu.Open(Play.NewFolder(), "game_options");
			GameObject screen = Menu.Find("OPTIONS(Clone)");
			Assert.Equal("MPH", Menu.State("UIUnitsMid"));
			Play.Tap("UILanguageBtn");
			Play.Tap("LANGUAGE_SELECT/FR");
			Assert.True(Play.FramesUntil(() => Menu.Find("OPTIONS(Clone)") != screen && Menu.Find("OPTIONS(Clone)") != null, 200));
			Engine.Frames(2);
			Assert.Equal("LANGUE", Play.Text("UITextLayer/UITitleText"));
			Assert.Equal("ON", Menu.Find("LANGUAGE_SELECT/FR").GetComponent<UIStateToggleBtn>().StateName);
			Assert.Equal("OFF", Menu.Find("LANGUAGE_SELECT/EN").GetComponent<UIStateToggleBtn>().StateName);
			Assert.Equal(LanguageCode.FR, GAME_SETTINGS.Language);
			// The speed unit follows the language.
			Play.Tap("UIGameSettingsBtn");
			Assert.Equal("JEU", Play.Text("UITextLayer/UITitleText"));
			Assert.Equal("KPH", Menu.State("UIUnitsMid"));
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			Resources.Folder = resources;
			Language.SwitchLanguage(LanguageCode.EN);
		}
	}

	// Russian loads its own views (suffix _RU), from the choice to the next start.
	[Fact]
	public void ChoosingRussianReloadsTheSettingsOnItsOwnViewsAndTheNextStartBootsOnThem()
	{
		try
		{
			string folder = Play.NewFolder();
			Menu.Open(folder, "game_options");
			GameObject screen = Menu.Find("OPTIONS(Clone)");
			Play.Tap("UILanguageBtn");
			Play.Tap("LANGUAGE_SELECT/RU");
			Assert.True(Play.FramesUntil(() => Menu.Find("OPTIONS(Clone)") != screen && Menu.Find("OPTIONS(Clone)") != null, 200));
			Engine.Frames(2);
			Assert.Equal("ON", Menu.Find("LANGUAGE_SELECT/RU").GetComponent<UIStateToggleBtn>().StateName);
			Assert.Equal("LANGUAGE SELECTION", Play.Text("UITextLayer/UITitleText"));
			Menu.Go(CONST.MAIN_MENU);
			PlayerPrefs.Save();
			Menu.Start(folder);
			Assert.Equal("_RU", GAME_SETTINGS.PrefabLanguageSuffix);
			Assert.NotNull(GameObject.Find("UITopBar/UITitle"));
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			Language.SwitchLanguage(LanguageCode.EN);
		}
	}

	[Fact]
	public void ShopBuyingAsksThenTheStoreAnswersUnpaidUnlessMarkedPaidAndOwnedItemsAreRefused()
	{
		Menu.Open(Play.NewFolder(), "shop");
		// The intro started the plug-ins (PluginsController.Initialize).
		Assert.True(PluginsController.hasInitialized && RRPlugins.GetInstance().IAP.HasInitialized());
		PlayerProfile player = GameManager.Instance.Player;
		int money = player.Money;
		Assert.NotNull(Menu.Find("UIGetmorecashPanel/UIButtonLayer/1_UIInAppSparechangeBtn"));
		Assert.Null(Menu.Find("SHOP(Clone)/UIItemPanel"));
		Assert.Equal(money.ToString("N0"), Play.Text("PROFILE_INFO/UITextCashValue"));

		// Unpaid: the purchase fails at the store and nothing is granted.
		Play.Tap("1_UIInAppSparechangeBtn");
		Assert.Equal("PURCHASE: \nDO YOU WANT TO BUY\nSPARE CHANGE\nFOR $0.99?", Menu.Popup());
		Play.Tap("UIRoot/UIButtonLayer/UIRightBtn");
		Assert.Null(Menu.Popup());
		Assert.Equal(money, player.Money);
		Assert.False(UIManager.instance.IsInputLocked());

		// Paid: IAPController adds the bundle's cash and the money shown follows.
		RRIAP.MarkProductPaid(PluginDatabase.Instance.GetProductDefinition(GameLogic.IAPKeys.ProductKeys.IAP_BUNDLE_1).ProductKey);
		Play.Tap("1_UIInAppSparechangeBtn");
		Play.Tap("UIRoot/UIButtonLayer/UIRightBtn");
		Assert.Equal(money + 10000, player.Money);
		Assert.Equal("PURCHASED: \n$10,000 HAS BEEN ADDED\nTO YOUR CASH.", Menu.Popup());
		Play.Tap("UIRoot/UIButtonLayer/UICloseBtn");
		Engine.Frames(60);
		Assert.Equal((money + 10000).ToString("N0"), Play.Text("PROFILE_INFO/UITextCashValue"));

		// An item: its flag is set and its button greyed; bought, it is refused.
		Play.Tap("UIItemBtn");
		Assert.Null(Menu.Find("SHOP(Clone)/UIGetmorecashPanel"));
		RRIAP.MarkProductPaid(PluginDatabase.Instance.GetProductDefinition(GameLogic.IAPKeys.ProductKeys.AddOn_DoubleCash).ProductKey);
		Play.Tap("1_UIDoubleGenBtn");
		Play.Tap("UIRoot/UIButtonLayer/UIRightBtn");
		Assert.True(player.DoubleGen);
		Assert.Equal(Color.gray, Menu.Find("1_UIDoubleGenBtn").GetComponent<Renderer>().material.color);
		Assert.Equal(Color.white, Menu.Find("2_UIQuadGenBtn").GetComponent<Renderer>().material.color);
		Play.Tap("UIRoot/UIButtonLayer/UICloseBtn");
		Play.Tap("1_UIDoubleGenBtn");
		Assert.Null(Menu.Popup());

		// The free-cash offer: no video, no reward.
		Play.Tap("UIFreeEXPBtn");
		Play.Tap("UIOfferWall/UIVideoBtn");
		Assert.Equal("REWARDS: \nNO VIDEO AVAILABLE.", Menu.Popup());
		Assert.Equal(money + 10000, player.Money);
		Assert.Empty(Engine.Errors);
	}

	// The connected MOGA pad navigates the shop as the arrows and Return do; its buttons act
	// on release after a hold.
	[Fact]
	public void ShopPadDpadAndButtonAOpenThePurchasePopup()
	{
		Menu.Open(Play.NewFolder(), "shop");
		MOGAController.Connected = true;
		Engine.Frames(3);
		foreach (string key in new[] { "KEYCODE_DPAD_DOWN", "KEYCODE_DPAD_UP", "KEYCODE_DPAD_UP", "KEYCODE_DPAD_RIGHT", "KEYCODE_BUTTON_A" })
		{
			MOGAController.SetKey(key, true);
			Engine.Frames(2);
			MOGAController.SetKey(key, false);
			Engine.Frames(4);
		}
		Assert.Equal("PURCHASE: \nDO YOU WANT TO BUY\nPIGGY BANK\nFOR $0.99?", Menu.Popup());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeaderboardsLocalListShowsTheScoresSavedPagedOverTheTracksComboAndCareer()
	{
		Menu.Start(Play.NewFolder());
		GAME_SETTINGS.LBDefaultMode = eLBType.local;
		SESSION.Reset();
		SESSION.STAT.RACE_TIME = 95;
		SESSION.STAT.BEST_COMBO = 3000;
		SESSION.RECORD.TOTAL_SCORE = 12000;
		SCORE.SaveLocalScore("ACE", 0, true);
		SCORE.CareerTotal = 20000;
		SESSION.STAT.BEST_COMBO = 1500;
		SESSION.RECORD.TOTAL_SCORE = 8000;
		SCORE.SaveLocalScore("PLAYER", 0, true);
		SESSION.RECORD.TOTAL_SCORE = 5000;
		SCORE.SaveLocalScore("PLAYER", 1, true);
		Menu.Go("leaderboards");

		Assert.Equal("LOCAL LEADERBOARDS", Play.Text("_OnlineLBInfo/ATTRIB"));
		Assert.Equal(TRACKS.GetTrackName(TRACKS.GetTrackUnlockOrder(0)).ToUpper(), Play.Text("_OnlineLBInfo/VALUE_MM"));
		Assert.Equal("1 ACE 00:01:35 12,000", Menu.Row(1));
		Assert.Equal("2 PLAYER 00:01:35 8,000", Menu.Row(2));
		Assert.Null(Menu.Row(3));
		Assert.Equal("2", Play.Text("_WorldRankInfo/VALUE_MM"));
		Play.Tap("UIMainRightArrowBtn");
		Assert.Equal("1 PLAYER 00:01:35 5,000", Menu.Row(1));
		Assert.Null(Menu.Row(2));
		Play.Tap("UIMainLeftArrowBtn");
		Play.Tap("UIMainLeftArrowBtn");
		Assert.Equal("CAREER TOTAL", Play.Text("_OnlineLBInfo/VALUE_T"));
		Assert.Equal("TOTAL SCORE", Play.Text("5_UIHighScoreText"));
		Assert.Equal("1 PLAYER 00:04:45 20,000", Menu.Row(1));
		Assert.Null(Menu.Row(2));
		Play.Tap("UIMainLeftArrowBtn");
		Assert.Equal("BEST COMBO", Play.Text("_OnlineLBInfo/VALUE_T"));
		Assert.Equal("1 ACE 00:01:35 3,000", Menu.Row(1));
		Assert.Equal("2 PLAYER 00:01:35 1,500", Menu.Row(2));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeaderboardsWorldListShowsWhatTheWebServiceKeepsForAPostedScoreAndAnUnreachableServiceGivesTheErrorPopup()
	{
		Menu.WithWebService(() =>
		{
			Menu.Start(Play.NewFolder());
			// Another device's score, then this one's as the race result posts it: a later lower
			// score leaves the better one.
			ServerManager.INSTANCE.UpdateLeaderBoard("postdata#score#other-device#ACE#1#20000#4000#100#Mk2#hash#2024-05-01", null, CONST.SCORE_URL_DEV, "key", "password");
			SESSION.Reset();
			SESSION.STAT.RACE_TIME = 120;
			SESSION.STAT.BEST_COMBO = 2500;
			SESSION.RECORD.TOTAL_SCORE = 9000;
			ServerManager.INSTANCE.UpdateLeaderBoard(SCORE.FormattedPostDataForTrack("PLAYER", 1), null, CONST.SCORE_URL_DEV, "key", "password");
			SESSION.RECORD.TOTAL_SCORE = 100;
			ServerManager.INSTANCE.UpdateLeaderBoard(SCORE.FormattedPostDataForTrack("PLAYER", 1), null, CONST.SCORE_URL_DEV, "key", "password");
			Menu.Go("leaderboards");

			Assert.Equal("ONLINE LEADERBOARDS", Play.Text("_OnlineLBInfo/ATTRIB"));
			Assert.Equal("1 ACE 100 20,000", Menu.Row(1));
			Assert.Equal("2 PLAYER 120 9,000", Menu.Row(2));
			Assert.Null(Menu.Row(3));
			Assert.Equal("2", Play.Text("_WorldRankInfo/VALUE_MM"));
			Play.Tap("UIMainLeftArrowBtn");
			Play.Tap("UIMainLeftArrowBtn");
			Assert.Equal("BEST COMBO", Play.Text("_OnlineLBInfo/VALUE_T"));
			Assert.Equal("1 ACE 100 4,000", Menu.Row(1));
			Assert.Equal("2 PLAYER 120 2,500", Menu.Row(2));

			WebService.Stop();
			Play.Tap("UIMainLeftArrowBtn");
			Assert.Equal("WARNING: \nNETWORK CONNECTION ERROR.\nYOUR SCORE CAN'T BE SUBMITTED.\nPLEASE TRY LATER.", Menu.Popup());
			Assert.Null(Menu.Row(1));
			Assert.Empty(Engine.Errors);
		});
	}
}
