using UnityEngine;

/// <summary>
/// The host's scene table: for each scene name the game loads, the objects it starts with (in the
/// view format, see README, or as code). Application.LoadLevel finds scenes here; a scene missing
/// from the table is an error that names it.
/// </summary>
public static partial class Scenes
{
	/// <summary>The game's first scene, the intro (RRIntroController), with the objects the game expects from its start on (Scenes.Boot.cs).</summary>
	public const string Intro = "Intro";

	// Each part of the game adds its scenes in its own file (Scenes.Boot.cs, Scenes.Menus.cs, ...).
	static partial void RegisterBoot();
	static partial void RegisterMenus();
	static partial void RegisterTracks();
	static partial void RegisterResults();
	static partial void RegisterOnline();

	public static void Register()
	{
		RegisterBoot();
		RegisterMenus();
		RegisterTracks();
		RegisterResults();
		RegisterOnline();
	}

	// A start straight into a menu, a track or the multiplayer scene runs the intro's start first:
	// the dummy loader then brings the game back to the scene saved here. True when it goes that way.
	static bool BootFirst(string scene)
	{
		if (PopUpController.INSTANCE != null)
			return false;
		PlayerPrefsExt.SetString(CONST.KEY_CURRENT_SCENE, scene);
		Application.LoadLevel(Intro);
		return true;
	}
}
