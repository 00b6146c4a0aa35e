using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The multiplayer screen's scene, where online matchmaking runs: OnlineConnectionManager offers
	/// its retry only here, and the results and the pause menu come back here. The screen's own
	/// script, which picks the online game and starts matchmaking, is not among the game's files, so
	/// the scene does what that choice does: multiplayer play mode, online, and
	/// OnlineConnectionManager.Connect. Who hosts follows the game's own defaults: a player first
	/// looks for a game room as guest (CONST.SESSION_MODE), and after the time-out the retry hosts one
	/// (OnlineConnectionManager.BASE_MODE). A start straight into it goes through the boot chain
	/// first (the intro, then the dummy loader brings it back here).
	/// </summary>
	static partial void RegisterOnline()
	{
		string multiplayer = GameManager.GetLevelName(eGameState.gamestate_multiplayer);
		Engine.AddScene(multiplayer, () =>
		{
			new GameObject("UICamera").AddComponent<Camera>();
			if (BootFirst(multiplayer))
				return;
			GameManager.Instance.PlayMode = ePlayMode.playmode_multiplayer;
			CONST.MM_TYPE = eMMType.online;
			OnlineConnectionManager.INSTANCE.Connect();
		});
	}
}
