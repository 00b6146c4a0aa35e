using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts of the game for the tests, with fresh data folders. A "start" is what a
/// run of the app does before its menus: the engine booted on a data folder, the game's statics as a
/// new process has them, CONST.InitGlobal (the intro's init, which counts the run) and
/// GameManager.Instance.Initialize(). A restart saves PlayerPrefs, as the host does on exit, and
/// starts again on the same folder.
/// </summary>
public static class Play
{
	public static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "drift-tests", Guid.NewGuid().ToString("N"));
	}

	// The statics a new process starts with: GameManager's singleton, UNLOCKING's tables (which
	// UNLOCKING.Initialize fills with Add) and the globals InitGlobal and Initialize set.
	public static void ResetGameStatics()
	{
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
		Host.Boot(folder);
		ResetGameStatics();
		CONST.InitGlobal();
		GameManager.Instance.Initialize();
		return GameManager.Instance.Player;
	}

	public static PlayerProfile Restart(string folder)
	{
		PlayerPrefs.Save();
		return Start(folder);
	}
}
