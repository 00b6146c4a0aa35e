using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts of the game for the tests, with fresh data folders, and input as the host's input script
/// makes it. A "start" is what a run of the app does before its menus: the engine booted on a data
/// folder, the game's statics as a new process has them, CONST.InitGlobal (the intro's init, which
/// counts the run) and GameManager.Instance.Initialize(). A restart saves PlayerPrefs, as the host
/// does on exit, and starts again on the same folder.
/// </summary>
public static class Play
{
	public static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "drift-tests", Guid.NewGuid().ToString("N"));
	}

	// The engine booted on the folder, and the statics a new process starts with: GameManager's
	// singleton, UNLOCKING's tables (which UNLOCKING.Initialize fills with Add) and the globals
	// InitGlobal and Initialize set.
	public static void NewProcess(string folder)
	{
		Host.Boot(folder);
		typeof(GameManager).GetField("INSTANCE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		foreach (FieldInfo field in typeof(UNLOCKING).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			object value = field.GetValue(null);
			if (value is IDictionary)
				((IDictionary)value).Clear();
			else if (value is IList && !field.FieldType.IsArray)
				((IList)value).Clear();
		}
		CONST.APP_TYPE = eAppType.lite;
		CONST.APP_RUN_COUNT = 0;
		DEVICE.DEVICE_CLASS = eDeviceClass.DEVICE_CLASS_21;
	}

	public static PlayerProfile Start(string folder)
	{
		NewProcess(folder);
		CONST.InitGlobal();
		GameManager.Instance.Initialize();
		return GameManager.Instance.Player;
	}

	public static PlayerProfile Restart(string folder)
	{
		PlayerPrefs.Save();
		return Start(folder);
	}

	// A start of the app from its first scene: the intro, the loading screen and the dummy loader,
	// then the main menu.
	public static void ToMainMenu(string folder)
	{
		NewProcess(folder);
		Engine.LoadScene(Scenes.Intro);
		Engine.Frames(6);
	}

	// A race on track_1 (montreal, which the AI's run is for) started as the host starts one: the
	// intro's start, then a career race on the track. Once the track has loaded, before its objects
	// start, the test's race: these laps, time and play mode, without countDown the countdown
	// skipped. Loaded up to its intro: the cars are built and wait.
	public static void LoadTrack1(int laps, float raceTime, bool countDown, ePlayMode mode = ePlayMode.playmode_career)
	{
		StartStraightInto("track_1");
		CONST.LAP_COUNT = laps;
		CONST.RACE_TIME = raceTime;
		GameManager.Instance.PlayMode = mode;
		CHEATS.s_skipCountDown = !countDown;
		Engine.Frames(30);
		CHEATS.s_skipCountDown = false;
	}

	// A start straight into the scene as the host's: the intro's start, then the dummy loader brings
	// the game back to the scene, which has just loaded.
	public static void StartStraightInto(string scene)
	{
		Engine.LoadScene(scene);
		Engine.Frame();
		Assert.True(FramesUntil(() => Application.loadedLevelName == scene, 30));
	}

	// The host's `tap` line: the active object at this path gets Tap; then the frames it takes (4:
	// a menu popup's input lock).
	public static void Tap(string path, int frames = 4)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "no active " + path);
		go.SendMessage("Tap");
		Engine.Frames(frames);
	}

	// A press and release of a key, a frame each, then the frames it takes.
	public static void Key(KeyCode key, int frames = 1)
	{
		Engine.PressKey(key, true);
		Engine.Frame();
		Engine.PressKey(key, false);
		Engine.Frames(frames);
	}

	// A finger down at screen pixel x, y for a frame and up, then the frames it takes.
	public static void Touch(float x, float y, int frames = 1)
	{
		Engine.Touch(x, y, TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(x, y, TouchPhase.Ended);
		Engine.Frames(frames);
	}

	// The text a label shows, of either of the UI library's kinds.
	public static string Text(string path)
	{
		GameObject go = GameObject.Find(path);
		SpriteText text = go.GetComponent<SpriteText>();
		return text != null ? text.Text : go.GetComponent<SpriteTextNew>().Text;
	}

	// Frames until done, at most max; whether done.
	public static bool FramesUntil(Func<bool> done, int max)
	{
		for (int i = 0; i < max && !done(); i++)
			Engine.Frame();
		return done();
	}
}
