/*
 * Keeps tuning constants and persisted player settings in one static class. Audio levels and
 * reward amounts are fixed values, while two flat float tables are read through GetCarVolume and
 * GetAiCarScoreMultiplier, which turn a pair of enum values into a row-and-column index. Each
 * property stores one setting under a key made of KEY plus an eGameSettingsItem member, reading
 * through PlayerPrefsExt or Unity's PlayerPrefs and returning a built-in default when nothing is
 * stored. Nothing is cached, so every get reads storage and every set writes it.
 */
using UnityEngine;

/// <summary>
/// All members are static; the class has no instance state, and settings last between runs only
/// through the stores the properties write to.
/// </summary>
public class GAME_SETTINGS 
{
	/// <summary>
	/// These are const values, so unlike the static arrays below they cannot be changed at run
	/// time.
	/// </summary>
	public const float c_audioDistanceIngame     = 10;
	public const float c_audioDistanceReplay     = 8;
	public const float c_volumeGear              = 0.30f;
	public const float c_volumeDamage            = 0.5f;
	public const float c_volumeScrapeBarrier     = 0.50f;
	public const float c_volumeBackfire          = 0.4f;
	
	public const float c_volumeTireStart         = 0.55f;
	public const float c_volumeTireSkid          = 0.55f;
	public const float c_volumeComboSound        = 0.4f;

	public const float c_volumeCountDown         = 0.6f;
	
	
	/// <summary>
	/// Fixed music level, separate from MusicVolume, which is the player's stored setting
	/// defaulting to 0.5f.
	/// </summary>
	public const float c_volumeMusic             = 0.6f;
	

	/// <summary>
	/// Five rows of five volumes, one row per sound type named in the comments; GetCarVolume reads
	/// row (int)car and column (int)volumeType, so both enums must cast to 0 through 4 or the read
	/// throws IndexOutOfRangeException.
	/// </summary>
	public static float[] ar_carVolumes = new float[] 
	{ 
		0.5f, 0.5f, 0.5f, 0.5f, 0.3f,  // HoverBoard
		0.5f, 0.5f, 0.5f, 0.5f, 0.3f,  // Mustang GT
		0.5f, 0.5f, 0.5f, 0.5f, 0.3f,  // Buggy
		0.5f, 0.5f, 0.5f, 0.5f, 0.3f,  // SuperCar Skin 1
		1f,   1f,   0.5f, 0.5f, 0.3f   // SuperCarHybrid
	};


	// one row per track: easy, medium, hard
	public static float[] c_arAiCarScoreMultiplicator   = new float[]
    {
    0.70f, 0.75f, 0.80f,
    0.60f, 0.65f, 0.70f,
    0.60f, 0.65f, 0.70f,
    0.70f, 0.75f, 0.80f,
    0.75f, 0.80f, 0.85f,

    0.75f, 0.80f, 0.85f,
    0.60f, 0.65f, 0.70f,
    0.75f, 0.80f, 0.85f,
    0.60f, 0.65f, 0.70f,
    0.75f, 0.80f, 0.85f,

    0.70f, 0.75f, 0.80f,
    0.70f, 0.75f, 0.80f,
    0.60f, 0.65f, 0.70f
    };

    // ************************  Static Settings

	static readonly string KEY = "GAME_SETTINGS";
	
	/// <summary>
	/// Plain static ints rather than const, so they may be reassigned at run time and are not
	/// stored by this class.
	/// </summary>
	public static int MAX_IMG_REWARD_AMOUNT = 2500;
	public static int MAX_SCORE_REWARD_AMOUNT = 400;	
    public static int[] CAREER_REWARD_DIFF = new int[] { 2500, 5000, 7500 };
    /// <summary>
    /// Lite counterpart of CAREER_REWARD_DIFF with the same three positions, so one index works on
    /// either array; values are 1500, 3000 and 4500 against 2500, 5000 and 7500.
    /// </summary>
    public static int[] CAREER_REWARD_DIFF_LITE = new int[] { 1500, 3000, 4500 };

    public static int[] TOURNAMENT_REWARD_DIFF = new int[] { 1000, 2000, 3000 };
    /// <summary>
    /// Exactly half of TOURNAMENT_REWARD_DIFF at each position: 1000 becomes 500, 2000 becomes
    /// 1000, 3000 becomes 1500.
    /// </summary>
    public static int[] TOURNAMENT_REWARD_DIFF_LITE = new int[] { 500, 1000, 1500 };
    /// <summary>
    /// A static field, not a stored setting: it starts at eTournamentStage.none on every run and
    /// this class never writes it to storage.
    /// </summary>
    public static eTournamentStage TOURNAMENT_STAGE = eTournamentStage.none;

	/// <summary>
	/// Flattened two-dimensional lookup with index car * 5 + volumeType. Example: if car casts to 4
	/// and volumeType to 1, index 21 is the fifth row's second value, 1f.
	/// </summary>
	public static float GetCarVolume( eCarSoundType car, eCarVolumeType volumeType )
	{
		return ar_carVolumes[((int)car * 5) + (int)volumeType];
	}
	
	/// <summary>
	/// Resets only the difficulty, writing medium, the same value the getter returns when none is
	/// stored; every other setting keeps its stored value.
	/// </summary>
	public static void FreshConfig()
	{
        GameDifficulty = eGameDifficulty.medium;
	}

	// **********************************   GAMERELATED  ***************************

    

    public static eGameDifficulty GameDifficulty
    {
        get
        {
            // Concatenating KEY with an enum uses the member's name, so this key reads
            // "GAME_SETTINGSdifficulty"; renaming an eGameSettingsItem member changes its key and
            // the value saved under the old name is no longer read.
            return (eGameDifficulty)PlayerPrefsExt.GetInt( KEY + eGameSettingsItem.difficulty, (int)eGameDifficulty.medium);
        }
        set
        {
            PlayerPrefsExt.SetInt( KEY + eGameSettingsItem.difficulty, (int)value);
        }
    }

    /// <summary>
    /// The multiplier table has 13 rows of three, one row per track, with columns easy, medium and
    /// hard as its comment says, read at index track * 3 + diff. Example: track and diff casting to
    /// 1 and 2 give index 5, the second row's last value 0.70f; values past the table throw
    /// IndexOutOfRangeException.
    /// </summary>
    public static float GetAiCarScoreMultiplier( eTrack track, eGameDifficulty diff )
    {
        return c_arAiCarScoreMultiplicator[(((int)track))*3 + (int)diff];
    }


	// **********************************   CONFIG STUFF  ***************************
	
	public static eCameraMode CameraMode
	{
        get
        {
            // Each enum property follows this pattern: the getter casts the stored int back to the
            // enum or returns the given default when nothing is stored, and the setter writes the
            // cast int. A stored int that matches no member still casts without error.
            return (eCameraMode)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.camera_mode, (int)eCameraMode.showCar);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.camera_mode, (int)value);
        }
	}	
	
	public static eSensitivitySettings SensitivitySettings
	{
        get
        {
            return (eSensitivitySettings)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.sensitivity_settings, (int)eSensitivitySettings.medium);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.sensitivity_settings, (int)value);
        }
    }
	
	public static eActiveState StabilityState
	{
        get
        {
            return (eActiveState)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.stabilization_state, (int)eActiveState.on);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.stabilization_state, (int)value);
        }
    }
    
    public static eSteeringType SteeringType
	{
        get
        {
            return (eSteeringType)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.steering_type, (int)eSteeringType.accelerometer);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.steering_type, (int)value);
        }
    }

    public static eSpeedUnit UnitType
    {
        get
        {
            // The default is computed from Language at every read, so until UnitType is set it
            // follows language changes; once a value is stored, later language changes no longer
            // affect it.
            return (eSpeedUnit)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.unit_type, (int)GetUnitTypeLanguage());
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.unit_type, (int)value);
        }
    }

    public static eActiveState LBAutoMode
    {
        get
        {
            return (eActiveState)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.lb_auto_mode, (int)eActiveState.off);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.lb_auto_mode, (int)value);
        }
    }

    public static eLBType LBDefaultMode
    {
        get
        {
            return (eLBType)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.lb_default_type, (int)eLBType.online);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.lb_default_type, (int)value);
        }
    }

    public static int ShowTutorial
    {
        get
        {
            // The Show* flags and CongratsScreen are plain ints defaulting to 0; nothing in this
            // class limits them to 0 and 1.
            return PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.show_tutorial, 0);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.show_tutorial, value);
        }
    }

    public static int ShowUpgradeTip
    {
        get
        {
            return PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.show_upgrade_tip, 0);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.show_upgrade_tip, value);
        }
    }

    public static int ShowUnlockTip
    {
        get
        {
            return PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.show_unlock_upgrade_tip, 0);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.show_unlock_upgrade_tip, value);
        }
    }

    public static int ShowTrackTip
    {
        get
        {
            return PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.show_unlock_track_tip, 0);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.show_unlock_track_tip, value);
        }
    }

    public static int ShowMMTip
    {
        get
        {
            return PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.show_mm_tip, 0);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.show_mm_tip, value);
        }
    }

    public static int CongratsScreen
    {
        get
        {
            return PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.congrats_has_shown, 0);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.congrats_has_shown, value);
        }
    }

    public static int ResetUILayout
    {
        get
        {
            // This property and the next three call Unity's PlayerPrefs directly instead of
            // PlayerPrefsExt, with the same KEY-based key scheme, so these four values go through
            // Unity's store as is and not through the wrapper the other settings use.
            return PlayerPrefs.GetInt(KEY + eGameSettingsItem.reset_layout, 0);
        }
        set
        {            
            PlayerPrefs.SetInt(KEY + eGameSettingsItem.reset_layout, value);
        }
    }

    public static int LBDefaultIndex
    {
        get
        {
            return PlayerPrefs.GetInt(KEY + eGameSettingsItem.lb_default_index, 0);
        }
        set
        {
            PlayerPrefs.SetInt(KEY + eGameSettingsItem.lb_default_index, value);
        }
    }

    public static int SharePostReward
    {
        get
        {
            return PlayerPrefs.GetInt(KEY + eGameSettingsItem.share_post_reward, 0);
        }
        set
        {
            PlayerPrefs.SetInt(KEY + eGameSettingsItem.share_post_reward, value);
        }
    }

    public static int ShareImageReward
    {
        get
        {
            return PlayerPrefs.GetInt(KEY + eGameSettingsItem.share_image_reward, 0);
        }
        set
        {
            PlayerPrefs.SetInt(KEY + eGameSettingsItem.share_image_reward, value);
        }
    }

    public static eAppType AppType
    {
        get
        {
            // Defaults to eAppType.lite when no value has been stored.
            return (eAppType)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.apptype, (int)eAppType.lite);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.apptype, (int)value);
        }
    }

    public static eActiveState BOVSound
    {
        get
        {
            return (eActiveState)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.bov_fx, (int)eActiveState.on);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.bov_fx, (int)value);
        }
    }

    public static eActiveState CommentrySound
    {
        get
        {
            return (eActiveState)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.comment_sound, (int)eActiveState.on);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.comment_sound, (int)value);
        }
    }

    public static eActiveState CrowSound
    {
        get
        {
            return (eActiveState)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.crowd_sound, (int)eActiveState.on);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.crowd_sound, (int)value);
        }
    }

    public static float MusicVolume
    {
        get
        {
            // The volume settings are floats defaulting to 0.5f; the setters store whatever they
            // are given, with no clamping here.
            return PlayerPrefsExt.GetFloat(KEY + eGameSettingsItem.music_value,0.5f);
        }
        set
        {
            PlayerPrefsExt.SetFloat(KEY + eGameSettingsItem.music_value, value);
        }
    }

    public static float SoundFxVolume
    {
        get
        {
            return PlayerPrefsExt.GetFloat(KEY + eGameSettingsItem.sound_fx_value, 0.5f);
        }
        set
        {
            PlayerPrefsExt.SetFloat(KEY + eGameSettingsItem.sound_fx_value, value);
        }
    }

    public static float EngineFxValue
    {
        get
        {
            return PlayerPrefsExt.GetFloat(KEY + eGameSettingsItem.engine_fx_value, 0.5f);
        }
        set
        {
            PlayerPrefsExt.SetFloat(KEY + eGameSettingsItem.engine_fx_value, value);
        }
    }

    public static int IsOwnMusicPlaying
    {
        get
        {
            return PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.use_own_music, 0);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.use_own_music, value);
        }
    }

    //***********************************CONTROL STYLE
    public static eControlType ControlType
    {
        get
        {
            return (eControlType)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.accelerator_type, (int)eControlType.tilt);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.accelerator_type, (int)value);
        }
    }

    public static eThrottleStyle ThrottleStyle
    {
        get
        {
            return (eThrottleStyle)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.throttle_style, (int)eThrottleStyle.style_b);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.throttle_style, (int)value);
        }
    }

    public static eOpacitySettings HUDOpcacity
    {
        get
        {
            // The property name HUDOpcacity is what callers use; its stored key is
            // opacity_settings, defaulting to eOpacitySettings.max.
            return (eOpacitySettings)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.opacity_settings, (int)eOpacitySettings.max);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.opacity_settings, (int)value);
        }
    }

    public static eHUDLayout HUDLayout
    {
        get
        {
            return (eHUDLayout)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.hud_layout, (int)eHUDLayout.DEFAULT);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.hud_layout, (int)value);
        }
    }

    //************************************language

    public static string PrefabLanguageSuffix
    {
        get 
        {
            // Only four languages map to a suffix; every other language, English included, yields
            // string.Empty, so a name built as base plus suffix stays the base name.
            switch (GAME_SETTINGS.Language)
            {
                case LanguageCode.RUSSIAN: return "_RU";
                case LanguageCode.KOREAN: return "_KO";
                case LanguageCode.CHINESE: return "_ZH";
                case LanguageCode.JAPANESE: return "_JA";
                default: return string.Empty;
            }
        }
    }

    public static eSpeedUnit GetUnitTypeLanguage()
    {
        // English returns mph; the nine listed languages and any other value return kph, so the
        // listed cases give the same result as the default branch.
        switch (GAME_SETTINGS.Language)
        {
            case LanguageCode.ENGLISH: 
                return eSpeedUnit.mph;           
            case LanguageCode.FRENCH:
            case LanguageCode.GERMAN:
            case LanguageCode.JAPANESE:
            case LanguageCode.ITALIAN:
            case LanguageCode.KOREAN:
            case LanguageCode.SPANISH:
            case LanguageCode.TURKISH:
            case LanguageCode.RUSSIAN:
            case LanguageCode.CHINESE:
                return eSpeedUnit.kph;
            default:
                return eSpeedUnit.kph;
        }
    }

    public static LanguageCode Language
    {
        get
        {
            // The default is the enum's zero value, (int)default(LanguageCode), so a fresh install
            // reads whichever language has value 0 until one is set.
            return (LanguageCode)PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.language, (int)default(LanguageCode));
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.language, (int)value);
        }
    }

    //*************LAST UNLOCKED TRACK
    public static int LastUnlockedTrack
    {
        get
        {
            // The default -1 is distinct from any zero-based track index, so a read of -1 means no
            // track has been stored yet.
            return PlayerPrefsExt.GetInt(KEY + eGameSettingsItem.latest_unlocked_track, -1);
        }
        set
        {
            PlayerPrefsExt.SetInt(KEY + eGameSettingsItem.latest_unlocked_track, value);
        }
    }
}
