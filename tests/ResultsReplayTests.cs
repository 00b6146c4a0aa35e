using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Through the game's own code: the pause menu, the race results, the AI opponent,
/// the highlight replay and the AI run recording.
/// </summary>
public class ResultsReplayTests : IDisposable
{
	// The race's globals these tests set (the track and its figures, the cheats), put back after each.
	readonly object[] m_saved = { CONST.TRACK_TYPE, CONST.LAP_COUNT, CONST.RACE_TIME, CONST.HAS_HEADLIGHTS, CONST.BRONZE_CUP_PTS, CONST.SILVER_CUP_PTS, CONST.GOLDEN_CUP_PTS };

	public void Dispose()
	{
		CONST.TRACK_TYPE = (eTrack)m_saved[0];
		CONST.LAP_COUNT = (int)m_saved[1];
		CONST.RACE_TIME = (float)m_saved[2];
		CONST.HAS_HEADLIGHTS = (bool)m_saved[3];
		CONST.BRONZE_CUP_PTS = (int)m_saved[4];
		CONST.SILVER_CUP_PTS = (int)m_saved[5];
		CONST.GOLDEN_CUP_PTS = (int)m_saved[6];
		CHEATS.s_debugMode = eDebugMode.debugmode_None;
		CHEATS.s_forceReplayScore = -1;
	}

	// A start of the game and the objects the intro leaves for every later scene
	// (RRIntroController.InitInit): the UI sounds, the popups and the text entry.
	static PlayerProfile Start()
	{
		PlayerProfile player = Play.Start(Play.NewFolder());
		new GameObject("UISoundController").AddComponent<UISoundController>();
		new GameObject("PopUpController").AddComponent<PopUpController>().Initialize();
		UIInputController.Instantiate();
		return player;
	}

	static GameState State()
	{
		return GameController.GetInstance() == null ? GameState.GameWaiting : GameController.GetInstance().GameCurrentState;
	}

	// A race in this play mode on the host's track, track_1 (montreal), which the AI's run is for,
	// loaded up to its intro: the cars are built and wait.
	static void Load(ePlayMode mode, float raceTime = 180f)
	{
		Play.NewProcess(Play.NewFolder());
		Play.LoadTrack1(4, raceTime, false, mode);
	}

	// The intro skipped by a touch (and the countdown by the cheat): the race runs.
	static void Go()
	{
		Play.Touch(640, 400, 3);
		Assert.Equal(GameState.GameRunning, State());
	}

	static bool Hidden(string path)
	{
		return GameObject.Find(path).GetComponent<SpriteRoot>().IsHidden();
	}

	// The results screen after a race on the first career track in this mode, the day's bonus
	// already had: the race's figures in SESSION, the track's cup points in CONST.
	static PlayerProfile Results(ePlayMode mode, long total, bool valid)
	{
		PlayerProfile player = Start();
		PlayerPrefs.SetString("KEY_DAILYREWARD_LAST_DAY", DateTime.Now.ToString("yyyyMMdd"));
		GameManager.Instance.PlayMode = mode;
		TRACKS.InitTrackProperties(TRACKS.GetCurrentTrack(), GAME_SETTINGS.GameDifficulty);
		FillSession(total, 1000);
		SESSION.VALID = valid;
		Engine.LoadScene("race_results");
		Engine.Frames(250);
		return player;
	}

	// The race's figures in SESSION, as the race leaves them for the results screen.
	static void FillSession(long total, int gain)
	{
		SESSION.Reset();
		SESSION.RECORD.RACE_RESULT = total - 210;
		SESSION.RECORD.TIME_BONUS = 250;
		SESSION.RECORD.DMG_PENALTY = -40;
		SESSION.RECORD.TOTAL_SCORE = total;
		SESSION.RECORD.GAIN = gain;
		SESSION.STAT.RACE_TIME = 170;
		SESSION.STAT.TIME_LEFT = 65;
		SESSION.STAT.BEST_COMBO = 4200;
		SESSION.STAT.OFF_TRACK = 2;
		SESSION.STAT.VEHCLE_DMG = 12;
		SESSION.STAT.TOP_SPEED = 100;
		SESSION.VALID = true;
	}

	// The popup's buttons. Taps here take 20 frames unless they say otherwise: a popup takes no
	// input for its first half second.
	const string PopupClose = "POPUPS(Clone)/UIRoot/UIButtonLayer/UICloseBtn";
	const string PopupYes = "POPUPS(Clone)/UIRoot/UIButtonLayer/UIRightBtn";
	const string PopupNo = "POPUPS(Clone)/UIRoot/UIButtonLayer/UILeftBtn";

	[Fact]
	public void PauseStopsTheRaceEachSettingTakesAtOnceAndIsSavedAndExitAsksThenLeaves()
	{
		Load(ePlayMode.playmode_none);
		Go();
		AudioSource[] motor = GameObject.Find("Car_Player/AudioSources/Motor").GetComponentsInChildren<AudioSource>();

		// Escape pauses: time stops, the car goes quiet, the menu shows; resume goes on.
		Play.Key(KeyCode.Escape, 3);
		Assert.Equal(GameState.GamePaused, State());
		Assert.Equal(0f, Time.timeScale);
		Assert.All(motor, source => Assert.Equal(0f, source.volume));
		Play.Tap("UIGameOptionsPanel/UIButtonLayer/UI5ResumeGameBtn", 20);
		Assert.Equal(GameState.GameRunning, State());
		Assert.Equal(2f, Time.timeScale);
		Assert.Contains(motor, source => source.volume > 0f);
		Assert.Null(GameObject.Find("UIPauseRoot"));

		// So does a touch in the pause area.
		Rect area = (Rect)typeof(HUDController).GetField("m_pauseRect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(HUDController.GetInstance());
		Play.Touch(area.center.x, area.center.y, 3);
		Assert.Equal(GameState.GamePaused, State());

		// Main settings: each change is saved and applied at once.
		Play.Tap("UI3MainSettingsBtn", 20);
		Play.Tap("UI1ControlsBtn", 20);
		Assert.Equal(eControlType.pedal, GAME_SETTINGS.ControlType);
		Assert.False(Hidden("HUD_GAS/GASPEDAL"));
		Play.Tap("UI2CameraBtn", 20);
		Assert.Equal(eCameraMode.Far, GAME_SETTINGS.CameraMode);
		Assert.Equal(0.9f, CONST.CAMERA_DIST);
		Play.Tap("UI3SteeringBtn", 20);
		Assert.Equal(eSteeringType.virtual_wheel, GAME_SETTINGS.SteeringType);
		Assert.False(Hidden("HUD_STEERING/STEERING"));
		eSensitivitySettings sensitivity = GAME_SETTINGS.SensitivitySettings;
		Play.Tap("UI4SteerSensitivityBtn", 20);
		Assert.Equal((eSensitivitySettings)(((int)sensitivity + 1) % 5), GAME_SETTINGS.SensitivitySettings);
		Play.Tap("UI5MSConfirmBtn", 20);

		// Adjust controls: throttle style, opacity, layout, then moving and resetting the controls.
		Play.Tap("UI4AdjustControlsBtn", 20);
		eThrottleStyle style = GAME_SETTINGS.ThrottleStyle;
		Play.Tap("UI2ThrottleStyleBtn", 20);
		Assert.Equal((eThrottleStyle)(1 - (int)style), GAME_SETTINGS.ThrottleStyle);
		eOpacitySettings opacity = GAME_SETTINGS.HUDOpcacity;
		Play.Tap("UI3SetOpacityBtn", 20);
		Assert.Equal((eOpacitySettings)(((int)opacity + 1) % 5), GAME_SETTINGS.HUDOpcacity);
		Assert.Equal(((int)GAME_SETTINGS.HUDOpcacity + 1) / 5f, GameObject.Find("HUD_EBRAKE/EBRAKE").GetComponent<SpriteRoot>().color.a, 3);
		Transform brake = GameObject.Find("INGAMEHUD(Clone)/HUD_EBRAKE").transform;
		float x = brake.localPosition.x;
		Play.Tap("UI4LayoutBtn", 20);
		Assert.Equal(eHUDLayout.layout_left, GAME_SETTINGS.HUDLayout);
		Assert.Equal(-x, brake.localPosition.x);
		// Change position: a control dragged in edit mode keeps its new place; reset puts it back.
		Play.Tap("UI1ChangePositionBtn", 20);
		Assert.True(UIEditModeHandler.INSTANCE.uiEditState);
		Vector2 at = new Vector2((brake.position.x / 512f + 1f) * 640f, (brake.position.y / 320f + 1f) * 400f);
		Engine.Touch(at.x, at.y, TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(at.x - 100f, at.y + 80f, TouchPhase.Moved);
		Engine.Frame();
		Engine.Touch(at.x - 100f, at.y + 80f, TouchPhase.Ended);
		Engine.Frame();
		float moved = brake.localPosition.x;
		Assert.NotEqual(-x, moved);
		Play.Tap("UI2CPConfirmBtn", 20);
		Assert.False(UIEditModeHandler.INSTANCE.uiEditState);
		Assert.Equal(moved, PlayerPrefs.GetFloat("UI_EDIT_MODE_HUD_EBRAKE_X", 0f));
		Play.Tap("UI1ChangePositionBtn", 20);
		Play.Tap("UI1ResetToDefaultBtn", 20);
		Assert.Equal(-x, brake.localPosition.x);
		Play.Tap("UI2CPConfirmBtn", 20);
		Play.Tap("UI5ACConfirmBtn", 20);

		// Exit race asks first; yes leaves the race for track select, in the lite app too.
		Play.Tap("UI2ExitRaceBtn", 20);
		Assert.True(PopUpController.INSTANCE.IsPopupActive());
		Play.Tap(PopupYes, 10);
		Assert.Equal("select_course", Application.loadedLevelName);
		Assert.Equal(eAppType.lite, CONST.APP_TYPE);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(ePlayMode.playmode_practice, "UI2ExitRaceBtn", "race_results")]
	[InlineData(ePlayMode.playmode_tournament, "UI2ExitRaceBtn", "drift_battle")]
	[InlineData(ePlayMode.playmode_career, "UI1MainMenuBtn", "main_menu")]
	public void ExitRaceAndMainMenuAskFirstThenLeaveByPlayMode(ePlayMode mode, string button, string scene)
	{
		SESSION.VALID = false;
		Load(mode);
		Go();
		Play.Key(KeyCode.Escape, 3);
		Play.Tap(button, 20);
		Play.Tap(PopupNo, 20);
		Assert.Equal(GameState.GamePaused, State());
		Play.Tap(button, 20);
		Play.Tap(PopupYes, 10);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(mode == ePlayMode.playmode_practice, SESSION.VALID);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CareerResultsRollUpPayOnceAwardTheMedalUnlockUpgradesSaveTheScoreAndLeave()
	{
		PlayerProfile player = Start();
		player.Name = "alice";
		player.DoubleGen = true;
		long money = player.Money;
		GameManager.Instance.PlayMode = ePlayMode.playmode_career;
		eTrack track = TRACKS.GetCurrentTrack();
		TRACKS.InitTrackProperties(track, GAME_SETTINGS.GameDifficulty);
		FillSession(CONST.SILVER_CUP_PTS + 10, 3500);

		Engine.LoadScene("race_results");
		Engine.Frames(20);
		// The day's first result brings the daily bonus; the totals roll up once it is closed.
		Assert.True(PopUpController.INSTANCE.IsPopupActive());
		Play.Tap(PopupClose, 10);
		Assert.Equal("20", Play.Text("2_TIME_BONUS/VALUE"));
		Assert.Equal("-20", Play.Text("3_DMG_PENALTY/VALUE"));
		Engine.Frames(40);
		Assert.Equal("250", Play.Text("2_TIME_BONUS/VALUE"));
		Assert.Equal("-40", Play.Text("3_DMG_PENALTY/VALUE"));
		Assert.Equal((CONST.SILVER_CUP_PTS + 10).ToString(), Play.Text("4_TOTAL_SCORE/VALUE"));
		Assert.Equal("+7,500", Play.Text("UITextLayer/UITextAddup"));
		Assert.Equal("01:05:00", Play.Text("1_TIME_LEFT/VALUE"));
		// The top speed is kept in miles, and English shows mph.
		Assert.Equal("100", Play.Text("4_TOP_SPEED/VALUE"));
		Assert.Equal(money, player.Money);

		// Three seconds on the gain is paid: clamped to 2000, doubled, plus the daily bonus.
		Engine.Frames(190);
		Assert.Equal(money + 4500, player.Money);
		Assert.Equal(eMedal.silver, SCORE.GetMedalByTrack(track));
		Assert.Equal(CONST.SILVER_CUP_PTS + 10, SCORE.CareerTotal);
		Assert.Equal("CONGRATULATIONS", Play.Text("UIPopupLayer/UITextTitle"));
		Assert.False(GameObject.Find("UIMedals/SILVER").GetComponent<UIButton>().IsHidden());
		Assert.True(GameObject.Find("UIMedals/GOLD").GetComponent<UIButton>().IsHidden());

		// Closing the medal unlocks the silver and bronze upgrades of the track, not the gold one.
		eUpgrade[] upgrades = UNLOCKING.UPGRADE_UNLOCK[TRACKS.GetCurrentTrackIndex()];
		Play.Tap("UIPopupLayer/UICloseBtn", 20);
		Assert.True(UNLOCKING.IsLokced(upgrades[0], eUpgradeStage.Stage2));
		Assert.False(UNLOCKING.IsLokced(upgrades[1], eUpgradeStage.Stage2));
		Assert.False(UNLOCKING.IsLokced(upgrades[2], eUpgradeStage.Stage2));
		Play.Tap(PopupClose, 20);
		Play.Tap(PopupClose, 20);

		// Then the score is offered to the leaderboards; yes saves it on the local board.
		Assert.Equal("SUBMIT SCORE", Play.Text("UITextLayer/UITextTitle"));
		Play.Tap(PopupYes, 20);
		Assert.Equal(eActiveState.enabled, GAME_SETTINGS.LBAutoMode);
		Assert.Single(SCORE.GetLocalTrackScore(TRACKS.GetCurrentTrackIndex()));

		Play.Tap("UIButtonLayer/UICarSelectBtn", 10);
		Assert.Equal("select_vehicle", Application.loadedLevelName);
		Assert.Equal(money + 4500, player.Money);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("UICommonLayer/UIBotBar/UIRightArrowBtn", "select_course")]
	[InlineData("UIButtonLayer/UITrackSelectBtn", "select_course")]
	[InlineData("UIButtonLayer/UIMainMenuBtn", "main_menu")]
	public void ResultsAlreadyCountedLeaveAtOnceByEachButton(string button, string scene)
	{
		PlayerProfile player = Results(ePlayMode.playmode_career, 50000, false);
		long money = player.Money;
		Play.Tap(button, 10);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(money, player.Money);
		Assert.Equal(eMedal.none, SCORE.GetMedalByTrack(TRACKS.GetCurrentTrack()));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheGoldCupWinsAnEventAndNoCupOffersToTryAgainOnceTheScoreIsNotSubmitted()
	{
		// A fresh profile's first career track is calgary, at medium.
		DATA_ACCESS.sTrackDiffSpec cups = TRACKS.GetTrackDiffSpec(eTrack.calgary, eGameDifficulty.medium);
		Results(ePlayMode.playmode_career, cups.m_goldCupPts, true);
		Assert.Equal(eMedal.gold, SCORE.GetMedalByTrack(TRACKS.GetCurrentTrack()));
		Assert.Equal(1, SCORE.EventWon);

		Results(ePlayMode.playmode_career, cups.m_bronzeCupPts - 1, true);
		Assert.Equal(eMedal.none, SCORE.GetMedalByTrack(TRACKS.GetCurrentTrack()));
		Assert.Equal("SUBMIT SCORE", Play.Text("UITextLayer/UITextTitle"));
		Play.Tap(PopupNo, 20);
		Assert.Equal("NOT QUALIFIED", Play.Text("UITextLayer/UITextTitle"));
		Assert.Empty(SCORE.GetLocalTrackScore(TRACKS.GetCurrentTrackIndex()));
		Assert.Equal(eActiveState.disabled, GAME_SETTINGS.LBAutoMode);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(true, "WON", "YOU WON!")]
	[InlineData(false, "LOST", "YOU LOST!")]
	public void AMultiplayerResultShowsWonOrLostAndPaysNoRaceGain(bool won, string medal, string text)
	{
		PlayerProfile player = Start();
		long money = player.Money;
		PlayerPrefs.SetString("KEY_DAILYREWARD_LAST_DAY", DateTime.Now.ToString("yyyyMMdd"));
		GameManager.Instance.PlayMode = ePlayMode.playmode_multiplayer;
		FillSession(30000, 1000);
		SESSION.STAT.PLAYER_WON = won;
		SESSION.STAT.OPPONENT_SCORE = 25000;
		Engine.LoadScene("race_results");
		Engine.Frames(250);
		Assert.Equal("25000", Play.Text("1_OPT_RESULT/VALUE"));
		Assert.Equal("N/A", Play.Text("5_GAIN/VALUE"));
		Assert.False(GameObject.Find("UIMedals/" + medal).GetComponent<UIButton>().IsHidden());
		Assert.Equal(text, Play.Text("UIPopupLayer/UITextBodyWinLost"));
		Assert.Equal(money, player.Money);
		Assert.Empty(Engine.Errors);
	}

	// Keeps the player's car at this distance ahead of the AI car (behind when negative), on its line.
	static void Keep(carController player, AICar ai, float distance, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			player.transform.position = ai.transform.position + ai.transform.forward * distance;
			player.transform.rotation = ai.transform.rotation;
			player.GetComponent<Rigidbody>().velocity = Vector3.zero;
			Engine.Frame();
		}
	}

	[Fact]
	public void InACareerRaceTheAiPlaysItsRunAroundThePlayerFindsItsWayBackWhenStuckAndItsScoreShows()
	{
		Load(ePlayMode.playmode_career);
		AICar ai = GameController.GetInstance().GetAI();
		carController player = GameController.GetInstance().GetPlayer();

		// Before the start it waits, its run loaded and paused, just ahead of the player.
		Vector3 start = ai.transform.position;
		Assert.InRange(Vector3.Distance(start, player.transform.position), GameController.AI_START_GAP, GameController.AI_START_GAP + 1f);
		Assert.Equal(eRecorderState.state_paused, ai.m_replayer.State);
		Go();
		Engine.Frames(100);
		Assert.Equal(eRecorderState.state_playing, ai.m_replayer.State);
		Assert.True(ai.transform.position.x > start.x + 30f);

		// Its run slows down with the player just ahead of it and speeds up, past its own pace either
		// side of the player (0.9, 1.1), with the player close behind.
		Keep(player, ai, 6f, 60);
		Assert.True(ai.m_replayer.m_timeMult < 0.5f);
		Keep(player, ai, -8f, 420);
		Assert.True(ai.m_replayer.m_timeMult > 1.12f);

		// Its run halted, as when it is held up, it drives itself back onto its line and plays on.
		player.transform.position = new Vector3(-90f, 0f, -100f);
		ai.m_replayer.pause();
		Engine.Frames(60);
		Assert.Equal(eRecorderState.state_paused, ai.m_replayer.State);
		Assert.True(Play.FramesUntil(() => ai.m_replayer.State == eRecorderState.state_playing, 600));

		// Its score shows on the HUD as its run scores.
		Assert.True(Play.FramesUntil(() => HUDController.GetInstance().OpponentScoreText.Text != "0", 900));
		Assert.True(long.Parse(HUDController.GetInstance().OpponentScoreText.Text) > 0);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AfterTheFinishEveryCarReplaysItsRaceFromTheReplayCamerasAndAKeyGoesOnToTheResults()
	{
		Load(ePlayMode.playmode_tournament, 12f);
		Go();
		carController player = GameController.GetInstance().GetPlayer();
		AICar ai = GameController.GetInstance().GetAI();
		Engine.PressKey(KeyCode.V, true);
		Assert.True(Play.FramesUntil(() => State() == GameState.GameFinished, 400));
		Engine.PressKey(KeyCode.V, false);

		Assert.True(Play.FramesUntil(() => State() == GameState.GameReplay, 120));
		Engine.Frame();
		Assert.Equal(eRecorderState.state_playing, player.recRef.State);
		Assert.Equal(eRecorderState.state_playing, ai.recRef.State);
		Assert.True(Vector3.Distance(player.transform.position, new Vector3(-90f, 0f, -100f)) < 5f);
		Assert.NotNull(HUDController.GetInstance().ReplayUI.GetComponent<Cinematic>());
		Engine.Frames(60);
		Transform view = CameraFollow.INSTANCE.transform;
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(ReplayCamera)), c => ((ReplayCamera)c).transform.position == view.position);
		Assert.Equal(eRecorderState.state_playing, player.recRef.State);

		Play.Key(KeyCode.Space, 10);
		Assert.Equal("race_results", Application.loadedLevelName);

		// The AI's score is its run's final one; the results show it and the tournament lost.
		// Read shared, as by a second game while another holds the run open.
		Replay run = null;
		using (File.OpenRead(Path.Combine(Resources.Folder, "Replays", "montreal_medium_Leader.bytes")))
			Assert.True(REPLAYS.ReadReplay(ref run, GAME_SETTINGS.GameDifficulty, eReplayType.Leader, eTrack.montreal));
		long final = (long)(run.m_arSnapshots[run.m_nbSnaps - 1].score * GAME_SETTINGS.GetAiCarScoreMultiplier(eTrack.montreal, GAME_SETTINGS.GameDifficulty));
		Assert.Equal(final, SESSION.STAT.OPPONENT_SCORE);
		Engine.Frames(20);
		Assert.Equal(final.ToString(), Play.Text("1_OPT_RESULT/VALUE"));
		Play.Tap(PopupClose, 250);
		Assert.Equal("YOU LOST!", Play.Text("UITextLayer/UITextTitle"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheDebugRecordingModeWritesTheRunWhereReplaysReadsItAndReadBackItDrivesAnAiCar()
	{
		string written = null;
		try
		{
			CHEATS.s_debugMode = eDebugMode.RecordingAI_Leader;
			Load(ePlayMode.playmode_none, 12f);
			carController player = GameController.GetInstance().GetPlayer();
			Assert.Null(GameController.GetInstance().GetAI());
			Vector3 recordedStart = player.transform.position;
			Engine.PressKey(KeyCode.V, true);
			Go();
			Vector3[] path = new Vector3[40];
			for (int i = 0; i < path.Length; i++)
			{
				Engine.Frame();
				path[i] = player.transform.position;
			}
			Assert.True(Play.FramesUntil(() => State() == GameState.GameFinished, 400));
			Engine.PressKey(KeyCode.V, false);
			long score = HUDController.GetInstance().ComboController.TotalPoints;
			written = Path.Combine(Resources.Folder, "Replays", "montreal_medium_Leader_" + score + ".bytes");
			Assert.True(File.Exists(written));

			// With no key the replay plays to its end, then the results.
			Assert.True(Play.FramesUntil(() => Application.loadedLevelName == "race_results", 600));

			// The run, chosen by its score, is the AI's in the next race: from where it started it
			// goes where it went.
			CHEATS.s_debugMode = eDebugMode.debugmode_None;
			CHEATS.s_forceReplayScore = (int)score;
			Load(ePlayMode.playmode_career);
			AICar ai = GameController.GetInstance().GetAI();
			Assert.True(Vector3.Distance(recordedStart, ai.transform.position) < 1f);
			Go();
			Engine.Frames(30);
			Assert.Contains(path, at => Vector3.Distance(at, ai.transform.position) < 1f);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			CHEATS.s_debugMode = eDebugMode.debugmode_None;
			CHEATS.s_forceReplayScore = -1;
			if (written != null)
				File.Delete(written);
		}
	}

	[Fact]
	public void ARunInWhichTheCarNeverMovedStillLoadsAsTheAisAndItWaitsAtItsStart()
	{
		string written = Path.Combine(Resources.Folder, "Replays", "montreal_medium_Leader_0.bytes");
		try
		{
			CHEATS.s_debugMode = eDebugMode.RecordingAI_Leader;
			Load(ePlayMode.playmode_none, 3f);
			Go();
			Assert.True(Play.FramesUntil(() => File.Exists(written), 200));

			CHEATS.s_debugMode = eDebugMode.debugmode_None;
			CHEATS.s_forceReplayScore = 0;
			Load(ePlayMode.playmode_career);
			AICar ai = GameController.GetInstance().GetAI();
			Vector3 start = ai.transform.position;
			Go();
			Engine.Frames(60);
			Assert.True(Vector3.Distance(start, ai.transform.position) < 0.5f);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			File.Delete(written);
		}
	}
}
