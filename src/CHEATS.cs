/*
 * Holds debug and cheat options set on a scene component and publishes them through static fields
 * that stay in effect for the rest of the session. ApplyCheats copies the instance fields into the
 * statics and pushes some values into CONST, DEVICE, GAME_SETTINGS and GameManager.
 * UnlockUpgradeByCategory is independent of the instance fields and unlocks every stage of one
 * group of four upgrades.
 */
using UnityEngine;

public class CHEATS : MonoBehaviour
{
    //debug mode
    public eDebugMode m_debugMode = eDebugMode.debugmode_None;
    public static eDebugMode s_debugMode = eDebugMode.debugmode_None;

    //car to make super fast
    public bool m_superCar = false;
    public static bool s_superCar = false;
    public static bool s_superPoints = false;
    public static bool s_easyAchievements = false; 
    public bool m_skipCountDown = false;
    public static bool s_skipCountDown = false;
    public static bool s_cheatLap = false;
    public bool m_blockMusic = false;

    //Track
    public float m_raceTime;

    //Laps
    public int m_Laps;

    //Play Mode
    public ePlayMode m_forcePlayMode = ePlayMode.playmode_none;
    public static ePlayMode s_forcePlayMode = ePlayMode.playmode_none;
    public static int UNLOCK_EVERYTHING = 0;
    public static int FRESH_INSTALL = 0;
    public static int RESET = 0;
    public static bool CHEATMONEY = false;
    public static bool s_hasMusic = true;

    public static bool s_clipThroughWalls = false;
    public bool m_clipThroughWalls = false;
    
    //Car type
    public eCarType m_car = eCarType.car_current;
    public eCarStage m_carStage = eCarStage.stage_current;

    public eCarType m_aiCar = eCarType.car_current;
    public eCarStage m_aiCarStage = eCarStage.stage_current;

    //Car colors
    public CAR_SPECS.eWindowColor m_carWindow = CAR_SPECS.eWindowColor.None;
    public int m_carSpoiler=-1;
    public int m_carWheel = -1;

    public CAR_SPECS.eWindowColor m_aiWindow = CAR_SPECS.eWindowColor.None;
    public int m_aiSpoiler = -1;
    public int m_aiWheel = -1;

    public static eCarType s_car = eCarType.car_current;
    public static eCarStage s_carStage = eCarStage.stage_current;

    public static eCarType s_aiCar = eCarType.car_current;
    public static eCarStage s_aiCarStage = eCarStage.stage_current;

    //Car colors
    public static CAR_SPECS.eWindowColor s_carWindow = CAR_SPECS.eWindowColor.None;
    public static int s_carSpoiler = -1;
    public static int s_carWheel = -1;

    public static CAR_SPECS.eWindowColor s_aiWindow = CAR_SPECS.eWindowColor.None;
    public static int s_aiSpoiler = -1;
    public static int s_aiWheel = -1;

    ///////// REPLAYS
    public eReplayType m_forcedReplayType = eReplayType.None;
    public static eReplayType s_forcedReplayType = eReplayType.None;

    public int m_forceReplayScore = -1;
    public static int s_forceReplayScore = -1;

    public eDeviceClass m_forceQualitySetting = eDeviceClass.DEVICE_CLASS_NONE;
    public eCameraMode m_camera = eCameraMode.None;

    /// <summary>
    /// Some fields are copied unconditionally, such as the car choices, colours, wall clipping and
    /// countdown skip, so a component left at defaults resets those statics. Others are copied only
    /// when they differ from their sentinel, so an earlier forced value survives a later call.
    /// </summary>
    public void ApplyCheats()
    {
        //Set the static vars to the values in this class.
        //These vars will be set and will remain for the remainder of this session.
        
        s_car = m_car;
        s_carStage = m_carStage;

        s_aiCar = m_aiCar;
        s_aiCarStage = m_aiCarStage;

        s_carWindow = m_carWindow;
        s_carSpoiler = m_carSpoiler;
        s_carWheel = m_carWheel;
        
        s_aiWindow = m_aiWindow;
        s_aiSpoiler = m_aiSpoiler;
        s_aiWheel = m_aiWheel;

        // A value of -1 or None means leave the current setting alone, not clear it.
        if (m_forceReplayScore != -1)
        {
            s_forceReplayScore = m_forceReplayScore;
        }

        if (m_forcedReplayType != eReplayType.None)
        {
            s_forcedReplayType = m_forcedReplayType;
        }

        s_clipThroughWalls = m_clipThroughWalls;

        if (m_car != eCarType.car_current) { CONST.CAR_TYPE = m_car;}
        
        // s_carStage was assigned from m_carStage above, so this tests the same value as the
        // player car check uses for its type.
        if (s_carStage != eCarStage.stage_current) { CONST.CAR_STAGE = s_carStage;}

        // Zero or negative values keep the existing lap count and race time.
        if (m_Laps > 0) { CONST.LAP_COUNT = m_Laps; }
        if (m_raceTime > 0f) { CONST.RACE_TIME = m_raceTime; }
        
        // The super car and music flags only ever change in one direction here, so calling this
        // again with the option off does not restore them.
        if (m_superCar) { s_superCar = true;}
        
        if (m_blockMusic) { s_hasMusic = false;}

        s_skipCountDown = m_skipCountDown;

        
        if (m_forceQualitySetting != eDeviceClass.DEVICE_CLASS_NONE) { DEVICE.DEVICE_CLASS = m_forceQualitySetting; }
        if (m_debugMode != eDebugMode.debugmode_None) { s_debugMode = m_debugMode; }

        if (m_forcePlayMode != ePlayMode.playmode_none)
        {
            s_forcePlayMode = m_forcePlayMode;
            // GameManager.Instance must already exist when this runs.
            GameManager.Instance.PlayMode = m_forcePlayMode;
        }
        if (m_camera != eCameraMode.None)
        {
            GAME_SETTINGS.CameraMode = m_camera;
            // The camera property is initialised with the same mode just stored in the settings,
            // so the two stay consistent.
            CONST.InitCameraProperty(m_camera);
        }
    }

    /// <summary>
    /// The category selects a block of four consecutive eUpgrade values: Performance gives 0 to 3,
    /// DriveTrain gives 4 to 7, and any other category gives 8 to 11. For example, DriveTrain
    /// unlocks upgrades 4, 5, 6 and 7, each at every stage.
    /// </summary>
    public static void UnlockUpgradeByCategory(eUpgradeCategory category)
    {
        int index = 0;
        if (category == eUpgradeCategory.Performance)
            {index = 0;}
        else if (category == eUpgradeCategory.DriveTrain)
            {index = 4;}
        else
            {index = 8;}
        
        for (int upgradeIterator = index;
            upgradeIterator < index + 4; upgradeIterator++)
        {
            // The cast relies on the eUpgrade enum being ordered in these groups of four.
            eUpgrade upgrade = (eUpgrade) upgradeIterator;
            // eUpgradeStage.qty is the stage count and is not itself unlocked.
            for (int stageIterator = 0;
                stageIterator < (int)eUpgradeStage.qty;
                stageIterator++)
            {
                eUpgradeStage stage = (eUpgradeStage) stageIterator;
                UNLOCKING.UnlockUpgrade(upgrade, stage);
            }
        }
    }
}
