// The settings' enums: what GAME_SETTINGS stores and the option buttons show.
// Where one value has two spellings, the name a button shows (ToString) is declared first, since
// ToString gives the first name declared for a value.

/// <summary>
/// An on/off switch saved as an int. The settings buttons add disabled then enabled, so index 0 is
/// disabled and 1 is enabled; off and on are the same values.
/// </summary>
public enum eActiveState
	{ disabled = 0, enabled = 1, off = disabled, on = enabled }

public enum eAppType
	{ lite = 0, full }

/// <summary>
/// The four camera modes, shown in this order on the camera buttons (index = value). None (-1) is
/// only the cheats' "keep the saved mode".
/// </summary>
public enum eCameraMode
	{ None = -1, showCar = 0, Far, Bumper, Hood }

/// <summary>
/// The two-state accelerator button: throttle bar (index 0) or pedals (index 1). tilt and
/// accelerometer are the throttle bar's other names.
/// </summary>
public enum eControlType
	{ throttle = 0, pedal = 1, tilt = throttle, accelerometer = throttle }

/// <summary>
/// Runs 0-2 in the order easy, medium, hard, as TRACKS.arDifficultyName and the per-track tables.
/// </summary>
public enum eGameDifficulty
	{ easy = 0, medium, hard }

/// <summary>
/// The HUD's side: the layout button adds layout_right then layout_left. DEFAULT is layout_right.
/// </summary>
public enum eHUDLayout
	{ layout_right = 0, layout_left = 1, DEFAULT = layout_right }

/// <summary>
/// GAME_SETTINGS saves each setting under "GAME_SETTINGS" + the member's name, so renaming a member
/// orphans its saved value.
/// </summary>
public enum eGameSettingsItem
{
	difficulty,
	camera_mode,
	sensitivity_settings,
	stabilization_state,
	steering_type,
	unit_type,
	lb_auto_mode,
	lb_default_type,
	show_tutorial,
	show_upgrade_tip,
	show_unlock_upgrade_tip,
	show_unlock_track_tip,
	show_mm_tip,
	congrats_has_shown,
	reset_layout,
	lb_default_index,
	share_post_reward,
	share_image_reward,
	apptype,
	bov_fx,
	comment_sound,
	crowd_sound,
	music_value,
	sound_fx_value,
	engine_fx_value,
	use_own_music,
	accelerator_type,
	throttle_style,
	opacity_settings,
	hud_layout,
	language,
	latest_unlocked_track
}

/// <summary>
/// Who plays the music, kept as an int in GAME_SETTINGS.IsOwnMusicPlaying (0 when never set).
/// </summary>
public enum eOwnMusicController
	{ unityControlled = 0, nativeControlled }

/// <summary>
/// Touch screen, or a game pad / keyboard driving the menus.
/// </summary>
public enum eInputMode
	{ TOUCH_MODE = 0, GAMEPAD_MODE }

public enum eDebugMode
	{ debugmode_None = 0, RecordingAI_Follower, RecordingAI_Leader }

/// <summary>
/// The device's quality class: the column of TRACKS_QUALITY's tables, which hold 22 classes.
/// DEVICE_CLASS_NONE (-1) is only the cheats' "keep the detected class".
/// </summary>
public enum eDeviceClass
{
	DEVICE_CLASS_NONE = -1,
	DEVICE_CLASS_00 = 0,
	DEVICE_CLASS_01,
	DEVICE_CLASS_02,
	DEVICE_CLASS_03,
	DEVICE_CLASS_04,
	DEVICE_CLASS_05,
	DEVICE_CLASS_06,
	DEVICE_CLASS_07,
	DEVICE_CLASS_08,
	DEVICE_CLASS_09,
	DEVICE_CLASS_10,
	DEVICE_CLASS_11,
	DEVICE_CLASS_12,
	DEVICE_CLASS_13,
	DEVICE_CLASS_14,
	DEVICE_CLASS_15,
	DEVICE_CLASS_16,
	DEVICE_CLASS_17,
	DEVICE_CLASS_18,
	DEVICE_CLASS_19,
	DEVICE_CLASS_20,
	DEVICE_CLASS_21
}

/// <summary>
/// GameUtil saves the licence cache as the member's name.
/// </summary>
public enum eLicenseState
	{ LICENSE_STATE_GREEN = 0, LICENSE_STATE_YELLOW, LICENSE_STATE_RED }

/// <summary>
/// The cache slots of TRACKS_QUALITY.ApplyTrackQuality, one per eTrackCommonTexture in the same
/// order; the last four slots also hold the track-specific materials.
/// </summary>
public enum eRequestedTrackTexture
{
	RTT_ALPHA_RAILING = 0,
	RTT_ALPHA_TREE,
	RTT_BARRIERS,
	RTT_BILLBOARDS,
	RTT_BUILDING01,
	RTT_BUILDING02,
	RTT_GROUND01,
	RTT_GROUND02,
	RTT_GROUND_A,
	RTT_SKY01,
	RTT_SKY02,
	RTT_SPECIFIC01,
	RTT_SPECIFIC02,
	RTT_SPECIFIC03,
	RTT_SPECIFIC04,
	RTT_COUNT
}
