/// <summary>
/// Shared enumerations and two plain data structs that the rest of the game uses as common
/// vocabulary. They cover item keys for cars, upgrade stages, wheels, window tints, spoilers and
/// tracks, plus server requests, play modes, settings, analytics tags, upgrades, physics layers and
/// network message tags. There are no methods and no shared state; the types are independent of one
/// another. Many enums end with a qty member whose value equals the number of members before it,
/// which makes it usable as a count or array length.
/// </summary>
public enum eItemKeys
{
	/// <summary>
	/// None is 0, so default(eItemKeys) is None and Car01_Default takes the value 1.
	/// </summary>
	None = 0,
	
    /// <summary>
    /// Car01_Default through Car13_Default are the values 1 to 13.
    /// </summary>
    Car01_Default,
    Car02_Default,
    Car03_Default,
    Car04_Default,
    Car05_Default,
    Car06_Default,
    Car07_Default,
    Car08_Default,
    Car09_Default,
    Car10_Default,
    Car11_Default,
    Car12_Default,
    Car13_Default,
	
    /// <summary>
    /// Each car has three consecutive stage values starting at 14, so CarN_StageK = 14 + 3*(N-1) +
    /// (K-1). For example, Car02_Stage1 is 17 and Car13_Stage3 is 52.
    /// </summary>
    Car01_Stage1,
    Car01_Stage2,
    Car01_Stage3,
	
    Car02_Stage1,
    Car02_Stage2,
    Car02_Stage3,
	
    Car03_Stage1,
    Car03_Stage2,
    Car03_Stage3,
	
    Car04_Stage1,
    Car04_Stage2,
    Car04_Stage3,
	
    Car05_Stage1,
    Car05_Stage2,
    Car05_Stage3,
	
    Car06_Stage1,
    Car06_Stage2,
    Car06_Stage3,
	
    Car07_Stage1,
    Car07_Stage2,
    Car07_Stage3,
	
    Car08_Stage1,
    Car08_Stage2,
    Car08_Stage3,
	
    Car09_Stage1,
    Car09_Stage2,
    Car09_Stage3,
	
    Car10_Stage1,
    Car10_Stage2,
    Car10_Stage3,
	
    Car11_Stage1,
    Car11_Stage2,
    Car11_Stage3,
	
    Car12_Stage1,
    Car12_Stage2,
    Car12_Stage3,
	
    Car13_Stage1,
    Car13_Stage2,
    Car13_Stage3,
	
    /// <summary>
    /// The wheels take the values 53 (Wheel01) to 99 (Wheel47). Inserting any member above this
    /// point shifts every later value, so any key stored as a number would then name a different
    /// item.
    /// </summary>
    Wheel01,
    Wheel02,
    Wheel03,
    Wheel04,
    Wheel05,
    Wheel06,
    Wheel07,
    Wheel08,
    Wheel09,
    Wheel10,
    Wheel11,
    Wheel12,
    Wheel13,
    Wheel14,
    Wheel15,
    Wheel16,
    Wheel17,
    Wheel18,
    Wheel19,
    Wheel20,
    Wheel21,
    Wheel22,
    Wheel23,
    Wheel24,
    Wheel25,
    Wheel26,
    Wheel27,
    Wheel28,
    Wheel29,
    Wheel30,
    Wheel31,
    Wheel32,
    Wheel33,
    Wheel34,
    Wheel35,
    Wheel36,
    Wheel37,
    Wheel38,
    Wheel39,
    Wheel40,
    Wheel41,
    Wheel42,
    Wheel43,
    Wheel44,
    Wheel45,
    Wheel46,
    Wheel47,
	
    /// <summary>
    /// The window tints take the values 100 (Window_Black) to 109 (Window_Aqua).
    /// </summary>
    Window_Black,
    Window_Bronze,
    Window_Gold,
    Window_Silver,
    Window_Green,
    Window_Blue,
    Window_Pink,
    Window_Purple,
    Window_Red,
    Window_Aqua,
	
    /// <summary>
    /// Each car has four spoiler values starting at 110, so CarN_Spoiler_Default = 110 + 4*(N-1).
    /// For example, Car03_Spoiler_Default is 118 and Car13_Spoiler_Stage3 is 161.
    /// </summary>
    Car01_Spoiler_Default,
    Car01_Spoiler_Stage1,
    Car01_Spoiler_Stage2,
    Car01_Spoiler_Stage3,
	
    Car02_Spoiler_Default,
    Car02_Spoiler_Stage1,
    Car02_Spoiler_Stage2,
    Car02_Spoiler_Stage3,
	
    Car03_Spoiler_Default,
    Car03_Spoiler_Stage1,
    Car03_Spoiler_Stage2,
    Car03_Spoiler_Stage3,
	
    Car04_Spoiler_Default,
    Car04_Spoiler_Stage1,
    Car04_Spoiler_Stage2,
    Car04_Spoiler_Stage3,
	
    Car05_Spoiler_Default,
    Car05_Spoiler_Stage1,
    Car05_Spoiler_Stage2,
    Car05_Spoiler_Stage3,
	
    Car06_Spoiler_Default,
    Car06_Spoiler_Stage1,
    Car06_Spoiler_Stage2,
    Car06_Spoiler_Stage3,
	
    Car07_Spoiler_Default,
    Car07_Spoiler_Stage1,
    Car07_Spoiler_Stage2,
    Car07_Spoiler_Stage3,
	
    Car08_Spoiler_Default,
    Car08_Spoiler_Stage1,
    Car08_Spoiler_Stage2,
    Car08_Spoiler_Stage3,
	
    Car09_Spoiler_Default,
    Car09_Spoiler_Stage1,
    Car09_Spoiler_Stage2,
    Car09_Spoiler_Stage3,
	
    Car10_Spoiler_Default,
    Car10_Spoiler_Stage1,
    Car10_Spoiler_Stage2,
    Car10_Spoiler_Stage3,
	
    Car11_Spoiler_Default,
    Car11_Spoiler_Stage1,
    Car11_Spoiler_Stage2,
    Car11_Spoiler_Stage3,
	
    Car12_Spoiler_Default,
    Car12_Spoiler_Stage1,
    Car12_Spoiler_Stage2,
    Car12_Spoiler_Stage3,
	
    Car13_Spoiler_Default,
    Car13_Spoiler_Stage1,
    Car13_Spoiler_Stage2,
    Car13_Spoiler_Stage3,

    /// <summary>
    /// The tracks take the values 162 to 174. Their city comments follow the same order as eTrack's
    /// albuquerque (0) to winnipeg (11).
    /// </summary>
    Track01, // Albuquerque
    Track02, // Anchorage
    Track03, // Calgary
    Track04, // Charlotte
    Track05, // Chicago
	
    Track06, // LosAngeles

    Track07, // Milwaukee
    Track08, // Minneapolis
    Track09, // Montreal
    Track10, // Phoenix
    Track11, // Vancouver
    Track12, // Winnipeg
    Track13,

    /// <summary>
    /// MAX_COUNT is 175, which counts every member above it including None.
    /// </summary>
    MAX_COUNT
}

public enum eServerResuestType
    { getdata = 0, postdata, qty, }

public enum eServerResuestFor
    { score = 0, combo, career, qty, }

/// <summary>
/// skidmark_qty is 4, one past the last skidmark value.
/// </summary>
public enum eSkidmark
    { skidmark_fl, skidmark_fr, skidmark_rl, skidmark_rr, skidmark_qty }

public enum eRecorderState
    { state_none, state_recording, state_playing, state_paused, state_qty  }

/// <summary>
/// None is 2 here, so default(eLeaderboardState) is LocalLB rather than None.
/// </summary>
public enum eLeaderboardState
    { LocalLB, WorldLB, None }

/// <summary>
/// None is -1, so Leader is 0, Follower is 1 and qty is 2. None therefore falls outside the
/// 0..qty-1 range and cannot serve as an array index.
/// </summary>
public enum eReplayType 
    { None = -1, Leader, Follower, qty }

public enum eSpeedUnit
    { mph = 0, kph, qty }
	
/// <summary>
/// The values are none 0, quater_final 1, semi_final 2, final 3 and qty 4.
/// </summary>
public enum eTournamentStage
    { none, quater_final, semi_final, final, qty } // don't change order it used as int in code

public enum eScoreType
    { score = 0, combo, career, qty }

/// <summary>
/// playmode_none is -1 and playmode_tutorial is 4, so playmode_qty is 5.
/// </summary>
public enum ePlayMode
    { playmode_none = -1, playmode_career = 0, playmode_multiplayer, playmode_practice, playmode_tournament, playmode_tutorial, playmode_qty }

/// <summary>
/// The values run from medal 0 to upgrade_unlock 6, so qty is 7.
/// </summary>
public enum eScoreKey
    { medal = 0, highscore, bestcombo, careertotal, eventwon, careertime, upgrade_unlock, qty }

public enum eTrackCommonTexture
    {   AlphaRailing = 0, AlphaTree,
        Barriers, Billboards, Building01, Building02, Ground01, Ground02, Ground_A, Sky01, Sky02, 
        Specific01, Specific02, Specific03, Specific04, qty }
	
/// <summary>
/// The values run from Small 0 to Lowerres 5, so qty is 6.
/// </summary>
public enum eTextureQuality
    { Small = 0, Medium, Large, XLarge, Lowres, Lowerres, qty } // order of items maches with ddl-maxsize that match with _TQ filter
	
public enum eThrottleStyle
    // for selection of two style of accel and brake
    { style_a = 0, style_b, qty }

public enum ePedalState
    // used both accel and brake pedal state
    { None = 0, Accel, Reverse, qty }

public enum eSteeringType
    { accelerometer, virtual_wheel, qty }

public enum eLocalyticsEventTag
    // events. order must maches with tag_names except we'll add non-identified 
    // tag for specific purpose. global one will be non-identified tag.
    { FavoriteDriftMode = 0, RatrodMoreChecked, Favorite_Vehicle, FavoriteTrack, Favorite_Upgrade, 
        Favorite_Customization, ExitRaceEvent, 
        InGameMainSettings, InGameAdjustControl, Favorite_Social_Share, 
        Mode_Career, Mode_Tournament, Mode_Multiplayer, SpeedShop,
        
        Settings_Main, Settings_Audio, LanguageSettings, ProfileSettings, 
        
        Bonus, Partners, Credits, Terms, Congrats_Tournament, Congrats_Career, 
        /// <summary>
        /// UpgradeLite is 27, the last value. With no qty member, the count of 28 tags is not
        /// available from the enum itself.
        /// </summary>
        Race_Results, Vehicle_Snapshot, Mode_Tutorial, UpgradeLite }
	
public enum eLocalyticsKey
    // key of attributes. order must matches with tag_names
    { DriftModesUsed = 0, RatrodMoreUsed, Vehicle_Used, 
        FavoriteVehicleColor, FavoriteVehicleBodyKit, FavoriteVehicleWheel, FavoriteVehicleWindowTint, FavoriteVehicleSpoiler, 
        VehicleTunning, VehicleGearRatioUsed, VehicleSteeringUsed, VehicleSuspensionUsed, VehicleWeightDsitributionUsed, 
        TrackUsed, TrackAchievedMedal, TrackAchievement, 
        ExitRaceMode, VehicleControlType, CameraMode, SteeringType, SteeringSensitivity, ThrottleStyleChange, OppacityChange, LayoutChange, HUDPositionChange, 
        FacebookShare, TwitterShare, EmailShare, SocialShare, 
        DifficultySettings, TournamentResult, MultiplayerResult, MultiplayerType, MMSessionType, MMTrack, 
        IAPSelected, IAPPurchased, IAPFailed, 
        StabilizationSettings, UnitType, AutoSubmitState, LBDefaultMode, 
        HowToplay, OurGames, BOVState, CommmentState, CrowdState, EngineFXState, UseOwnMusic, 
        SelectedLanguage, 
        ProfileRename, EmailChanges, SocialConnection, FacebookConnected, TwitterConnected, ResetProfile, RestoreIAP, 
        /// <summary>
        /// Rewards is 62, so there are 63 keys, numbered 0 to 62, and no qty member.
        /// </summary>
        BonusPhoto, BonusVideo, Sponsors, CreditURL, TermsURL, Rewards }

/// <summary>
/// None is -1, so ResourcesDirectory is 0 and qty is 3.
/// </summary>
public enum eUIResourceLoader
    { None = -1, ResourcesDirectory = 0, StreamingDirectory, LocalAssetBundleDirectory, qty }

public enum eWheelDrive
    // for selection of all wheel drive and rear wheel drive
    { wheeldrive_all = 0, wheeldrive_rear, wheeldrive_qty }

public enum eMotorState
    { ConstantSpeed = 0, Accel, Decel, GearUp, qty }

/// <summary>
/// min to max map to 0 to 4 and qty is 5. eSensitivitySettings below uses the same five levels.
/// </summary>
public enum eOpacitySettings
    { min = 0, low, medium, high, max, qty }

public enum eSensitivitySettings
    { min = 0, low, medium, high, max, qty }

public enum eTouchArea
    { toucharea_pause = 0, toucharea_gaspedal, toucharea_qty }

/// <summary>
/// None is last, at 4, so default(eVehicleUpgradeState) is TuningUpgrade, not None.
/// </summary>
public enum eVehicleUpgradeState
    { TuningUpgrade = 0, EngineUpgrade, DriveTrainUpgrade, HandlingUpgrade, None }
	
/// <summary>
/// None is 6 and sits last, so a zeroed value is VehicleSelection.
/// </summary>
public enum eVehicleSelectionState
    { VehicleSelection = 0, StageSelection, WheelSelection, WindowTintSelection, SpoilerSelection, CameraShots, None }

/// <summary>
/// current is -1 and sits outside the indexable range. The explicit numbers fix albuquerque at 0
/// through parking at 12, so qty is 13.
/// </summary>
public enum eTrack
    {   current = -1, albuquerque = 0, anchorage = 1,  calgary = 2, charlotte = 3, chicago = 4,
        losangeles = 5,
        milwaukee = 6, minneapolis = 7, montreal = 8, phoenix = 9, vancouver = 10, winnipeg = 11, parking = 12,
        qty }

public enum eTurnType
    { turntype_tilt = 0, turntype_steering = 1, turntype_keyboard = 2, turntype_qty = 3 }

/// <summary>
/// These values line up with ePedalState: None 0, Accel or Acceleration 1, and Reverse 2.
/// </summary>
public enum eThrottleState
    { None = 0, Acceleration = 1, Reverse = 2, qty }

public enum eOptionState
    { None = 0, GameSettingsState = 1, AudioSettingsState = 2, ProfileState = 3, LanguageState = 4, qty }

/// <summary>
/// none is 0, so an unset medal reads as none and gold is 3.
/// </summary>
public enum eMedal
    { none = 0, bronze, silver, gold, qty }

public enum eRaceCondition
    { dry = 0, muddy, slipy, wet, qty }

public enum eRaceTime
    { race_time_mid_day = 0, race_time_night, race_time_dawn, qty }

/// <summary>
/// There are twelve upgrades, four per row, numbered 0 to 11, so qty is 12.
/// </summary>
public enum eUpgrade
    { AirFilter,    Exhaust,    ECU, EngineOil, 
      Clutch,       Lubricants, Transmission, Flywheel, 
      Tires,        Suspension, Handbrake, WeightReduction,
      qty
    }

public enum eUpgradeCategory
    { Performance = 0, DriveTrain, Handling, qty }

/// <summary>
/// None is 0 and Stage4 is 4, so qty is 5.
/// </summary>
public enum eUpgradeStage
    { None = 0, Stage1, Stage2, Stage3, Stage4, qty }

public enum eUpgradeType
    { Acceleration = 0, TopSpeed, Handling, Braking, qty }

public enum eTunningUpgrade
    { steering_senesitivity = 0, acceleeration, suspension_adjustment, weigth_distribution, qty }

/// <summary>
/// Unity layer indices range from 0 to 31, and a mask for a layer is 1 &lt;&lt; value. For example,
/// player at 11 gives a mask of 2048. The explicit numbers leave 3 and 5 to 7 unused.
/// </summary>
public enum eLayer
    {   Default = 0, TransparentFX, IgnoreRaycast, Water = 4, UI = 8, sky = 9, collision = 10, player = 11,
        checkPoint = 12, bonusZone = 13, loading = 14, replayCam = 15, radarObject = 16, uiButton = 17,
        offRoadZone = 18, deadEnd = 19, rbCollider = 20, lapPoint = 21, popup = 22, bglayer = 23, 
        PlayerBox = 24, CollisionWall = 25,FlareCollider = 26, clipping = 27, opponent = 28, opponentBox = 29,
    }

// struct types
public struct sStat
{ 
    // player-won result
    public bool PLAYER_WON;
    // opponent score
    public long OPPONENT_SCORE;
    /// <summary>
    /// A new sStat is zero-filled, so PLAYER_WON starts false and every count starts at 0.
    /// </summary>
    public int TIME_LEFT;
    public int VEHCLE_DMG;
    public long BEST_COMBO;
    public int TOP_SPEED;
    /// <summary>
    /// LONGEST_DRIFT and TOTAL_DRIFT_LEN are the only float fields; the time and speed fields are
    /// whole ints.
    /// </summary>
    public float LONGEST_DRIFT;
    public int OFF_TRACK;
    public float TOTAL_DRIFT_LEN;
    public int PLAY_TIME;
    public int RACE_TIME;
}

public struct sRecords
{
    public long RACE_RESULT;
    public int TIME_BONUS;
    public int DMG_PENALTY;
    /// <summary>
    /// RACE_RESULT and TOTAL_SCORE are long while the bonus, penalty and gain fields are int.
    /// </summary>
    public long TOTAL_SCORE;
    public int GAIN;
}

/// <summary>
/// eLBType and eMMType share the same layout: local 0, online 1, qty 2.
/// </summary>
public enum eLBType
    { local = 0, online, qty }

public enum eMMType
    { local = 0, online, qty }

/// <summary>
/// none is 2, so a zeroed eMMState reads as host.
/// </summary>
public enum eMMState
    { host = 0, join, none, qty }

/// <summary>
/// The tags run from sending_token 0 to game_data 12, so qty is 13. Reordering them changes every
/// later tag's number.
/// </summary>
public enum eMessageTag
    { sending_token = 0, player_config, level_info, start_intro, skip_intro, count_down, resume_game, pause_game, end_game, transform_update, timer_update, replay_done, game_data, qty }

/// <summary>
/// header is 0, payload 1 and token 2, so qty is 3.
/// </summary>
public enum eMessageKeys
    { header = 0, payload, token, qty }
