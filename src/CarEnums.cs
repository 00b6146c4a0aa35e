// The cars' own enums: types, stages, wheels, drivers, sounds, bumpers and the AI's states.

/// <summary>
/// Values run in the order of CAR_SPECS' per-car tables (arSaveCarNames, arShadowNames, the car*4
/// prefab and spoiler tables, arCarSpecs), which are all read by (int)eCarType. arCarOrder keeps
/// the unlock order. car_current (-1) stands for CONST.CAR_TYPE and is not counted by total (13).
/// </summary>
public enum eCarType
{
	car_current = -1,
	car_mizuchi_srz = 0,
	car_rohr_turbo,
	car_wada_r2,
	car_hydra_gsr,
	car_vampire_svx,
	car_stinger_gts,
	car_tomahawk_69,
	car_vulture,
	car_tomahawk_600gt,
	car_intenza_gs,
	car_tensio_gtx,
	car_elixa_m12,
	car_radia_helix,
	total
}

/// <summary>
/// A car's body kit: stock, then levels 1 to 3, the "+ stage" part of the car*4 + stage tables.
/// stage_current (-1) stands for CONST.CAR_STAGE.
/// </summary>
public enum eCarStage
	{ stage_current = -1, stage_stock = 0, stage_1, stage_2, stage_3 }

/// <summary>
/// Same order and count as eSkidmark and CAR_SPECS.arWheelNames: front-left, front-right,
/// rear-left, rear-right.
/// </summary>
public enum eCarWheel
	{ wheel_fl = 0, wheel_fr, wheel_rl, wheel_rr, total }

public enum eCarDriver
	{ player = 0, ai, remote }

/// <summary>
/// One slot per clip of a sound type, in the order of CarSoundController.c_arCarSounds; Count (21)
/// is the number of slots per type.
/// </summary>
public enum eCarSound
{
	OnIdle = 0,
	OnVeryLow,
	OnLow,
	OnMid,
	OnHigh,
	OffIdle,
	OffIdleOffIdle,
	OffVeryLow,
	OffLow,
	OffMid,
	OffHigh,
	OffLimiter,
	OnLimiter,
	TurboDumpLow,
	TurboDumpMed,
	TurboDumpHigh,
	Rumble1,
	Rumble2,
	Rumble3,
	Rumble4,
	ExhaustResonation,
	Count
}

/// <summary>
/// Row of CarSoundController's tables and of GAME_SETTINGS.ar_carVolumes. None (-1) has no row;
/// CarSoundController replaces it by FourCylTurbo.
/// </summary>
public enum eCarSoundType
	{ None = -1, FourCylTurbo = 0, V8Muscle, V6TwinTurbo, EuroSport, V12Supercar }

/// <summary>
/// Column of GAME_SETTINGS.ar_carVolumes, five per sound type.
/// </summary>
public enum eCarVolumeType
	{ MotorOn = 0, MotorOff, Rumble, Exhaust, Turbo }

/// <summary>
/// Same order as CarSoundController.c_arCarDamageSounds.
/// </summary>
public enum eCarDamageSound
	{ Barrier = 0, Car, Cone, HayStack, ScrapeBarrier, Count }

public enum eFadeState
	{ None = 0, In, Out }

public enum eBumperState
	{ None = 0, DamagedLeft, DamagedRight, BrokenDelay, Broken }

/// <summary>
/// The layers a car's collision is sorted by, the numbers carController switches on: walls (25),
/// the opponent (28), the player (11) and the ground (20).
/// </summary>
public enum eCollisionEvents
	{ PLAYER = 11, PLAYER_STICKER = 20, WALL = 25, CAR_AI = 28 }

public enum eAIState
	{ state_none = 0, state_replaying, state_replaystuck, state_morphreplay, state_replaying_evade, state_end }

public enum eAIStuckState
	{ None = 0, FindPath }
