using UnityEngine;

// The boot chain's scenes: the intro (the first scene), the dummy loader with the loading screen,
// and the main menu.
public static partial class Scenes
{
	static partial void RegisterBoot()
	{
		// The intro and the objects the game expects from its start on: the UI sounds, the web
		// requests and the cheats the intro applies.
		Engine.AddScene(Intro,
			"Intro: RRIntroController\n" +
			"UISoundController: UISoundController\n" +
			"NetController: NetController\n" +
			"CHEATS: CHEATS\n");
		// Every scene change goes through here (LevelLoading, and the intro's CONST.INTRO_LOADING).
		Engine.AddScene("dummy_loader",
			"LoadingScreen: RRLoadingScreenController\n" +
			"DummyLoader: RRDummyLoader\n");
		// The main menu's own screen is not among the game's files: the scene holds only its UI
		// camera.
		Engine.AddScene(CONST.MAIN_MENU,
			"UICamera: Camera\n");
	}
}
