using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The menu screens' scenes: settings, shop and leaderboards. Each holds its screen, which loads
	/// its view (OPTIONS, SHOP, LEADERBOARDS), and the UI camera the view's sliders measure with (a
	/// unit a pixel of the 800 high screen). A start straight into one goes through the boot chain
	/// first (the intro sets the game and its plug-ins up, then the dummy loader brings it back here).
	/// </summary>
	static partial void RegisterMenus()
	{
		Menu(GameManager.GetLevelName(eGameState.gamestate_game_options), typeof(RRGameSettingsController));
		Menu(GameManager.GetLevelName(eGameState.gamestate_shop), typeof(RRShopController));
		Menu(GameManager.GetLevelName(eGameState.gamestate_leaderboards), typeof(RRLeaderboardsController));
	}

	static void Menu(string name, Type screen)
	{
		Engine.AddScene(name, () =>
		{
			if (BootFirst(name))
				return;
			new GameObject("UICamera").AddComponent<Camera>().orthographicSize = 400f;
			new GameObject(screen.Name).AddComponent(screen);
		});
	}
}
