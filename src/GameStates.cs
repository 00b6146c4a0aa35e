// The game's states: screens, race, network session and popups, and the UI sounds.

/// <summary>
/// The screens, in the order of GameManager.arSceneNames (GetLevelName reads it by value).
/// gamestate_none (-1) has no scene.
/// </summary>
public enum eGameState
{
	gamestate_none = -1,
	gamestate_main_menu = 0,
	gamestate_select_vehicle,
	gamestate_upgrade_vehicle,
	gamestate_select_course,
	gamestate_congratulations,
	gamestate_drift_battle,
	gamestate_game_options,
	gamestate_leaderboards,
	gamestate_multiplayer,
	gamestate_race_results,
	gamestate_shop,
	gamestate_extra,
	gamestate_dummy_loader,
	ganestate_tutorial,
	gamestate_upgrade
}

/// <summary>
/// The race's state, kept by GameController.GameCurrentState.
/// </summary>
public enum GameState
	{ GameWaiting = 0, GameCountDown, GameRunning, GamePaused, GameEnding, GameFinished, GameReplay }

public enum eConnectionState
	{ Dosconnected = 0, Connecting, Connected }

/// <summary>
/// The online session's role: the server creates the game room, the client joins one.
/// </summary>
public enum GameKitSessionMode
	{ Server = 0, Client }

/// <summary>
/// The kind of popup PopUpController shows: info (one close button), query (yes/no or
/// confirm/cancel) or reward.
/// </summary>
public enum PopupType
	{ NoPopUp = 0, InfoPopup, QueryPopUp, RewardPopup }

/// <summary>
/// The sounds UISoundController.PlaySoundById plays.
/// </summary>
public enum UISound
{
	NAVIGATION_SOUND = 0,
	SELECTION_SOUND,
	EXTRA_SOUND,
	CHANGE_SELECTION,
	BACK_SOUND,
	PURCHASE_CONFIRM,
	OVERLAY_CLOSE,
	CAMERA_SHOT,
	SLIDER_CHANGE,
	INSTALL_UPGRADE,
	LOCKED_UPGRADE,
	POPUP_APPEAR,
	ACCEPT_SOUND,
	CASH_GAIN,
	TOGGLE_SOUND,
	UNI_SELECTION_FX,
	THUMBNAIL_FX
}
