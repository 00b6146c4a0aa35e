using UnityEngine;
using System;
/// <summary>
/// This class keep track of the game state
/// </summary>
public class GameManager
{
    //private
    private PlayerProfile m_PlayerProfile;
    //Game state and transition managers
    private eGameState m_CurrentGameState = eGameState.gamestate_none;
    private eGameState m_PreviousGameState = eGameState.gamestate_none;
    private ePlayMode m_PlayMode = ePlayMode.playmode_none; // An indicator used to decide which scene should be loaded next

    //suffixs
    public static string szLowResSceneSuffix = "_lowres";


    //level names
    public static string[] arSceneNames =
    {
        "main_menu",
        "select_vehicle",
        "upgrade_vehicle",
        "select_course",
        "congratulations",
        "drift_battle",
        "game_options",
        "leaderboards",
        "multiplayer",
        "race_results",
        "shop",
        "extra",
        "dummy_loader",
        "tutorial",
        "upgrade",
        //TRACK SCENE NAMES
        "track_1",
        "track_2",
        "track_3",
        "track_4",
        "track_5",
        "track_6",
        "track_7",
        "track_8",
        "track_9",
        "track_10",
        "track_11",
        "track_12",
    };
    //Singleton
    private static GameManager INSTANCE = null;
    public static GameManager Instance
    {
        get
        {
            if (INSTANCE == null)
            {
                INSTANCE = new GameManager();
            }
            return INSTANCE;
        }
    }
    // Properties exposing underlying objects

    public eGameState GameState
    {
        get { return m_CurrentGameState; }
        set { m_CurrentGameState= value; }
    }
    public eGameState GamePrevState
    {
        get { return m_PreviousGameState; }
        set { m_PreviousGameState = value; }
    }
    public ePlayMode PlayMode
    {
        get { return m_PlayMode; }
        set {  m_PlayMode = value; }
    }
    public PlayerProfile Player
    {
        get { return m_PlayerProfile; }
    }
    public bool IsPlaymodeWithOpponent()
    {
        return m_PlayMode == ePlayMode.playmode_multiplayer || m_PlayMode ==ePlayMode.playmode_tournament;
    }

#region Database structures    The offset is device class specific since different ranges may apply to different devices
    /* This structure covers all races on all devices and is calculated as follows
		race_index = (device*nr of play_modes+play_mode)
		i.e. GetDevicePlaymodeOffset()+current_race
    */
    public int GetDevicePlaymodeOffset()
    {
        return (int)DEVICE.DEVICE_CLASS * (int)ePlayMode.playmode_qty + (int)m_PlayMode;
    }
#endregion

    public static string GetLevelName(eGameState state)
    {
        return arSceneNames[(int)state];
    }


    /// <summary>
    /// Initiates the game singletons
    /// </summary>
    public void Initialize()
    {
        m_PlayerProfile = new PlayerProfile();

        // reset() should only be called once, when uploading the build to the store, then it's exported from the lib folder
        if (CHEATS.RESET == 1)
        {
            Player.Reset();
            GameUtil.MarkGreen();
            GameUtil.UpdateCache();
        }

        if (CONST.APP_RUN_COUNT == 1 || CHEATS.FRESH_INSTALL == 1)
        {
            UNLOCKING.SetFreshProfile();
            CAR_CUSTOMIZATION.SetFreshProfile();
            Player.SetFreshAccount();
        }

        UNLOCKING.Initialize();
		UPGRADES.InitValues ();

        m_PlayerProfile.LoadProfile();

        if (CHEATS.UNLOCK_EVERYTHING == 1)
        {
            UNLOCKING.UnlockAll();
        }

        #if UNITY_IPHONE
            DEVICE.DEVICE_CLASS = GameUtil.LoadDeviceClassFromSettings();
        #endif

        if (CONST.APP_TYPE == eAppType.lite)
        {
            CONST.APP_TYPE = GAME_SETTINGS.AppType;
        }
        Debug.Log("App Version type: " + CONST.APP_VERSION_TYPE+" App type: "+CONST.APP_TYPE);
    }

    void TestCases()
    {
        CHEATS.UnlockUpgradeByCategory(eUpgradeCategory.Performance);
    }
}
