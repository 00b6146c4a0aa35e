/*
 * Keeps the player's profile in PlayerPrefsExt. Name, money, emails and the boolean bonus flags
 * are read and written straight to stored keys, while upgrade purchases live in an Upgrades object
 * that LoadProfile and SaveProfile move to and from storage. Progress figures come from walking
 * the unlock orders of cars and tracks, the achievement counts per track and upgrade stages 2 to
 * 4, then comparing them with fixed maxima. Car stat queries combine each car's maximum stats, the
 * upgrade caps and the purchased upgrade amounts. Reset wipes storage, keeps the run count, the
 * name and the license info, and rebuilds a fresh profile.
 */
using UnityEngine;
using System.Collections;


public class PlayerProfile {

    /// <summary>
    /// Starting cash that SetFreshAccount stores when the money cheat is off.
    /// </summary>
    public static int BASE_MONEY = 2500;
    /// <summary>
    /// Prefix for the per-category unlock-all counters, whose keys are built as this prefix +
    /// "ALL_UNLOCK_COUNT" + the category's enum name.
    /// </summary>
    private static string PROFILE_KEY = "PROFILE_KEY_";

    // Variables
    private bool m_widgetInitialized = false;

    /// <summary>
    /// Holds per-car upgrade progress in memory; LoadProfile fills it from storage, and SaveProfile
    /// and Reset write it back.
    /// </summary>
    private Upgrades m_Upgrades = new Upgrades();
    /// <summary>
    /// Cached name used by SaveProfile; the Name getter reads storage instead, so the two agree
    /// only after the setter or LoadProfile has run.
    /// </summary>
    private string m_PlayerName = "PLAYER";

    public string Name
    {
        get { return PlayerPrefsExt.GetString(CONST.KEY_PROFILE_NAME, "PLAYER"); }
        set
        {
            // Stored upper-cased, so setting "ace" reads back as "ACE".
            m_PlayerName = value.ToUpper();
            PlayerPrefsExt.SetString(CONST.KEY_PROFILE_NAME, m_PlayerName);
        }
    }

    public bool IsUpdatedName
    {
        // Since names are upper-cased on set, a player who types "player" still counts as not
        // updated.
        get { return Name != "PLAYER"; }
    }

    public int Money
    {
        get
        {
            return PlayerPrefsExt.GetInt(CONST.KEY_PLAYER_MONEY, 0);
        }
        set
        {
            // Cash extra point from brute force
            int money = Mathf.Clamp(value, 0, CONST.MAX_CASH_LIMIT);
            // With unlimited cash on, every assignment stores the cap, so spending never lowers
            // the balance.
            money = (this.UnlimitedCash) ? CONST.MAX_CASH_LIMIT : money;
            // The checksum input is built from the final clamped amount, the same value stored
            // below, so the digest and the amount stay in step.
            string moneyString = string.Format("{0}{1}{2}", CONST.CASH_SECRET_KEY, money, 0);
            string pts_clues = Encription.Md5Sum(moneyString);

            // The MD5 digest is stored under its own key beside the amount; the getter returns the
            // amount without reading the digest.
            PlayerPrefsExt.SetString("HK_PTS_STUFF", pts_clues);
            PlayerPrefsExt.SetInt(CONST.KEY_PLAYER_MONEY, money);
        }
    }

    public string Email
    {
        get { return PlayerPrefsExt.GetString("PLAYER_EMAIL", string.Empty); }
        set { PlayerPrefsExt.SetString("PLAYER_EMAIL", value); }
    }

    public string FBemail
    {
        get { return PlayerPrefsExt.GetString("PLAYER_FBEMAIL", string.Empty); }
        set { PlayerPrefsExt.SetString("PLAYER_FBEMAIL", value); }
    }

    public bool HasShownRewardAvailablePopup
    {
        // Flags are stored as 1 or 0; a missing key or any stored value other than 1 reads as
        // false, and the same holds for every flag below.
        get { return PlayerPrefsExt.GetInt("KEY_DAILYREWARD_POPUP_SHOWN", 0) == 1 ? true : false; }
        set { PlayerPrefsExt.SetInt("KEY_DAILYREWARD_POPUP_SHOWN", (value) ? 1 : 0); }
    }

    public int EXPMultiplier(int aOriginalAmount)
    {
        // Quadruple takes precedence over double, so with both flags set 10 becomes 40, not 80.
        if (QuadGen) { aOriginalAmount *= 4; } 
        else if (DoubleGen) { aOriginalAmount *= 2; }
        return aOriginalAmount;
    }

    public bool DoubleGen
    {
        get { return PlayerPrefsExt.GetInt("PLAYER_DOUBLE_GEN", 0) == 1 ? true : false; }
        set { PlayerPrefsExt.SetInt("PLAYER_DOUBLE_GEN", (value) ? 1 : 0); }
    }

    public bool QuadGen
    {
        get { return PlayerPrefsExt.GetInt("PLAYER_QUAD_GEN", 0) == 1 ? true : false; }
        set { PlayerPrefsExt.SetInt("PLAYER_QUAD_GEN", (value) ? 1 : 0); }
    }

    public bool UnlimitedCash
    {
        get { return PlayerPrefsExt.GetInt("PLAYER_UNLIMITED_CASH", 0) == 1 ? true : false; }
        set { PlayerPrefsExt.SetInt("PLAYER_UNLIMITED_CASH", (value) ? 1 : 0); }
    }

    public bool UnlockAllTracks
    {
        get { return PlayerPrefsExt.GetInt("PLAYER_UNLOCK_ALL_TRACKS", 0) == 1 ? true : false; }
        set { PlayerPrefsExt.SetInt("PLAYER_UNLOCK_ALL_TRACKS", (value) ? 1 : 0); }
    }

    public bool UnlockAllCars
    {
        get { return PlayerPrefsExt.GetInt("PLAYER_UNLOCK_ALL_CARS", 0) == 1 ? true : false; }
        set { PlayerPrefsExt.SetInt("PLAYER_UNLOCK_ALL_CARS", (value) ? 1 : 0); }
    }

    public bool MaxAllStats
    {
        get { return PlayerPrefsExt.GetInt("PLAYER_MAX_ALL_STATS", 0) == 1 ? true : false; }
        set { PlayerPrefsExt.SetInt("PLAYER_MAX_ALL_STATS", (value) ? 1 : 0); }
    }

    public bool TwitterShareScoreBonus
    {
        get { return PlayerPrefsExt.GetInt("PLAYER_TWITTER_SCORE_SHARE_BONUS", 0) == 1 ? true : false; }
        set { PlayerPrefsExt.SetInt("PLAYER_TWITTER_SCORE_SHARE_BONUS", (value) ? 1 : 0); }
    }

    public bool TwitterShareImageBonus
    {
        get { return PlayerPrefsExt.GetInt("PLAYER_TWITTER_IMAGE_SHARE_BONUS", 0) == 1 ? true : false; }
        set { PlayerPrefsExt.SetInt("PLAYER_TWITTER_IMAGE_SHARE_BONUS", (value) ? 1 : 0); }
    }

    public long CareerTotal
    {
        // Career total and event wins are delegated to SCORE rather than kept in the profile's own
        // keys.
        get { return SCORE.CareerTotal; }
        set { SCORE.CareerTotal = value; }
    }

    public int EventWon
    {
        get { return SCORE.EventWon; }
        set { SCORE.EventWon = value; }
    }

    /// <summary>
    /// This is total achievements which can be unlocked in the game.
    /// </summary>
    public int TotalAchievement
    {
        get
        {
            // Adds ACHIEVEMENT.GetAchievementCount for each track in unlock order, without
            // checking whether the track is locked.
            int achievement = 0;
            int totalTrack = TRACKS.GetProgressTotal();
            for (int i = 0; i < totalTrack; ++i)
            {
                eTrack track = TRACKS.GetTrackUnlockOrder(i);
                achievement += ACHIEVEMENT.GetAchievementCount(track);
            }

            return achievement;
        }
    }

    /// <summary>
    /// This is total cars which can be unlocked in the game.
    /// </summary>
    public int TotalUnlockedCar
    {
        get
        {
            // Walks the unlock order, maps each car type to its index and counts the cars that are
            // not locked.
            int unlockCar = 0;
            int totalCar = CAR_SPECS.GetProgressTotal();
            for (int i = 0; i < totalCar; ++i)
            {
                eCarType carType = CAR_SPECS.GetCarUnlockOrder(i);
                int carIndex = CAR_SPECS.GetCarIndex(carType);
                if (!CAR_SPECS.IsCarLocked(carIndex))
                {
                    ++unlockCar;
                }
            }
            // Two are subtracted, so 5 unlocked cars report 3; the full-app maximum in Progress
            // subtracts the same 2.
            return unlockCar - 2;
        }
    }

    /// <summary>
    /// This is total tracks which can be unlocked in the game.
    /// </summary>
    public int TotalUnlockedTrack
    {
        get
        {
            // Mirrors TotalUnlockedCar for tracks: walks the unlock order, maps each track to its
            // index, counts the unlocked ones, then deducts one.
            int unlockTrack = 0;
            int totalTrack = TRACKS.GetProgressTotal();
            for (int i = 0; i < totalTrack; ++i)
            {
                eTrack trackType = TRACKS.GetTrackUnlockOrder(i);
                int trackIndex = TRACKS.GetTrackIndex(trackType);
                if (!TRACKS.IsTrackLocked(trackIndex))
                {
                    ++unlockTrack;
                }
            }            
            // Deduct OpenTraining
            return unlockTrack - 1;
        }
    }

    public int Progress
    {
        get
        {
            float percentage = 0.0f;
            // These maxima match the deductions in TotalUnlockedCar and TotalUnlockedTrack; the
            // lite build fixes tracks at 2 and subtracts 3 cars instead.
            int totalCars = CAR_SPECS.GetProgressTotal() - 2;
            int totalTracks = TRACKS.GetProgressTotal() - 1;
            if (CONST.APP_TYPE == eAppType.lite)
            {
                totalCars = CAR_SPECS.GetProgressTotal() - 3;
                totalTracks = 2;
            }
            // Five achievements per track, counting the deducted track too; with 5 tracks this
            // gives (5 + 1) × 5 = 30.
            int totalAchievement = (totalTracks + 1) * 5;
            // 36 is the maximum that GetTotalUpgradeCount can reach; it counts stages 2 to 4 for
            // every upgrade.
            int totalUpgrade = 36;

            int totalCurrent = this.TotalUnlockedCar + this.TotalUnlockedTrack + this.TotalAchievement + GetTotalUpgradeCount();
            int totalMax = totalCars + totalTracks + totalAchievement + totalUpgrade;

            // Example: 8 cars + 5 tracks + 30 achievements + 36 upgrades make 79; with 40 reached
            // the ratio is 0.506, and CeilToInt gives 51. Any non-zero progress rounds up to at
            // least 1.
            percentage = (float)totalCurrent / (float)totalMax;
            return Mathf.CeilToInt(percentage * 100);
        }
    }


    // Init widget
    public void InitWidget()
    {

        // The strings are built once per profile instance; UpdateWidget has no guard and rebuilds
        // them on every call.
        if (m_widgetInitialized)
        {
            return;
        }

        m_widgetInitialized = true;

        // Same maxima as Progress, so the "out of" figures match the percentage.
        int totalCars = CAR_SPECS.GetProgressTotal() - 2;
        int totalTracks = TRACKS.GetProgressTotal() - 1;
        if (CONST.APP_TYPE == eAppType.lite)
        {
            totalCars = CAR_SPECS.GetProgressTotal() - 3;
            totalTracks = 2;
        }
        int totalAchievement = (totalTracks + 1) * 5;
        int totalUpgrade = 36;

        int totalCurrent = this.TotalUnlockedCar + this.TotalUnlockedTrack + this.TotalAchievement + GetTotalUpgradeCount();
        int totalMax = totalCars + totalTracks + totalAchievement + totalUpgrade;

        // Captions and descriptions are paired by position, six of each; the first description
        // reads Progress, which recomputes all the counts.
        string[] TAB_CAPTION = new string[6] 
        {
            "Game Progress",
            "Events Won",
            "Achievements Completed",
            "Tracks Unlocked",
            "Cars Unlocked",
            "Upgrades Unlocked"
        };

        string[] TAB_DESCRIPTION = new string[6] 
        {
            "You completed " + Progress + "% of the game progress.", 
            "You've won " + EventWon + " events.",
            "You unlocked " + TotalAchievement + " out of " + totalAchievement + " achievements.",
            "You unlocked " + TotalUnlockedTrack + " out of " + totalTracks + " tracks.",
            "You unlocked " + TotalUnlockedCar + " out of " + totalCars + " cars.",
            "You unlocked " + GetTotalUpgradeCount() + " out of " + totalUpgrade + " upgrades."
        };
    }

    // Update widget
    public void UpdateWidget()
    {
        // Same computation as InitWidget.
        int totalCars = CAR_SPECS.GetProgressTotal() - 2;
        int totalTracks = TRACKS.GetProgressTotal() - 1;
        if (CONST.APP_TYPE == eAppType.lite)
        {
            totalCars = CAR_SPECS.GetProgressTotal() - 3;
            totalTracks = 2;
        }
        int totalAchievement = (totalTracks + 1) * 5;
        int totalUpgrade = 36;

        int totalCurrent = this.TotalUnlockedCar + this.TotalUnlockedTrack + this.TotalAchievement + GetTotalUpgradeCount();
        int totalMax = totalCars + totalTracks + totalAchievement + totalUpgrade;

        string[] TAB_CAPTION = new string[6] 
        {
            "Game Progress",
            "Events Won",
            "Achievements Completed",
            "Tracks Unlocked",
            "Cars Unlocked",
            "Upgrades Unlocked"
        };

        string[] TAB_DESCRIPTION = new string[6] 
        {
            "You completed " + Progress + "% of the game progress.", 
            "You've won " + EventWon + " events.",
            "You unlocked " + TotalAchievement + " out of " + totalAchievement + " achievements.",
            "You unlocked " + TotalUnlockedTrack + " out of " + totalTracks + " tracks.",
            "You unlocked " + TotalUnlockedCar + " out of " + totalCars + " cars.",
            "You unlocked " + GetTotalUpgradeCount() + " out of " + totalUpgrade + " upgrades."
        };
    }

    /// <summary>
    /// One counter per upgrade category; HasUnlockedByForce compares it against a fixed value.
    /// </summary>
    public void SetUnlockAllCount(eUpgradeCategory category, int value)
    {
        PlayerPrefsExt.SetInt(PROFILE_KEY + "ALL_UNLOCK_COUNT" + category.ToString(), value);
    }

    public int GetUnlockAllCount(eUpgradeCategory category)
    {
        return PlayerPrefsExt.GetInt(PROFILE_KEY + "ALL_UNLOCK_COUNT" + category.ToString(), 0);
    }

    public bool HasUnlockedByForce(eUpgrade upgrade)
    {
        // The counter is found through the upgrade's category, so all upgrades in one category
        // share it.
        int allUnlockCount = GetUnlockAllCount(UPGRADES.GetUpgradeCategory(upgrade));
        // Only an exact match counts; 38 or 40 both return false.
        if (allUnlockCount == 39)
        {
            return true;
        }
        return false;
    }
    public int GetTotalUpgradeCount()
    {
        int total = 0;
        // Covers every upgrade below the qty marker and stages 2 to 4, so each upgrade adds
        // between 0 and 3.
        for (int i = 0; i < (int)eUpgrade.qty; ++i)
        {
            // Only stages 2 to 4 count towards progress; stage 1, unlocked from the start, is ignored.
            for (int j = (int)eUpgradeStage.Stage2; j <= (int)eUpgradeStage.Stage4; ++j)
            {
                bool isLocked = UNLOCKING.IsLokced((eUpgrade)i, (eUpgradeStage)j);
                // A forced unlock counts all three stages even while UNLOCKING still reports them
                // locked.
                if (!isLocked || HasUnlockedByForce((eUpgrade)i))
                {
                    ++total;
                }
            }
        }
        return total;
    }
    
	public void SetFreshAccount()
	{
		// Goes through the Name setter, so both storage and the cached name get the default.
		Name = "PLAYER";
	
		// The Money setter clamps to MAX_CASH_LIMIT, so the stored cheat amount may be lower than
		// this.
		if (CHEATS.CHEATMONEY)
		{
			Money = 99999999;
		}
		else
		{
			Money = BASE_MONEY;
		}
	}

    public void Reset()
    {
        // Run count and name are read before DeleteAll wipes them, so they can be written back
        // afterwards.
        int appRunCount = PlayerPrefsExt.GetInt(CONST.KEY_APP_RUN_COUNT, 0);
        string playerName = PlayerPrefsExt.GetString(CONST.KEY_PROFILE_NAME, m_PlayerName);

        // License info is saved before the wipe and restored only at the end, after every
        // fresh-profile write.
        GameUtil.SaveLicenseInfo();
        PlayerPrefsExt.DeleteAll();
        PlayerPrefsExt.Save();

        GAME_SETTINGS.AppType = CONST.APP_TYPE;

        UNLOCKING.SetFreshProfile();
        CAR_CUSTOMIZATION.SetFreshProfile();
        m_Upgrades.Reset();
        // Writes the reset upgrade state to storage with the same call SaveProfile uses.
        m_Upgrades.SaveValuesToPlayerPrefsExt(-1);
        TRACKS.SetCurrentTrackIndex(0);
        CAR_SPECS.SetCurrentCarIndex(0);
		
		// Runs after DeleteAll, so UnlimitedCash reads false and the starting money is not forced
		// to the cap.
		SetFreshAccount();
		
        PlayerPrefsExt.SetInt(CONST.KEY_APP_RUN_COUNT, appRunCount);
        PlayerPrefsExt.SetInt(CONST.KEY_APP_RUN_COUNT_FOR_NAME_INPUT, 1);

        Debug.Log("Name " + playerName);
        // Replaces the default name set by SetFreshAccount with the one read before the wipe,
        // upper-cased again by the setter.
        Name = playerName;

        GameUtil.RestoreLicenseInfo();
    }

    public void LoadProfile()
    {
        // Refreshes the cached name from storage and loads upgrade progress into m_Upgrades.
        m_PlayerName = PlayerPrefsExt.GetString(CONST.KEY_PROFILE_NAME, "PLAYER");
        m_Upgrades.LoadValuesFromPlayerPrefsExt();
    }

    public void SaveProfile()
    {
        // Writes the cached name rather than the stored one, so a stored name changed without
        // going through the setter is overwritten here.
        PlayerPrefsExt.SetString(CONST.KEY_PROFILE_NAME, m_PlayerName);
        m_Upgrades.SaveValuesToPlayerPrefsExt(-1);
    }

    /** Track */

    public void SetCurrentTrackIndex(int index)
    {
        TRACKS.SetCurrentTrackIndex(index);
    }

    public eTrack GetCurrentTrack()
    {
        return TRACKS.GetCurrentTrack();
    }

    /** Car */

    public void SetCurrentCarIndex(int index)
    {
        CAR_SPECS.SetCurrentCarIndex(index);
    }

    public eCarType GetCurrentCar()
    {
        return CAR_SPECS.GetCurrentCar();
    }

    /** Car Customization */

    public CarCostume GetCarConfig(eCarType car)
    {
        return CAR_CUSTOMIZATION.GetCarCostume(car);
    }

    /** Car Upgrades */

    public float GetCarBaseValue(eCarType car, eUpgradeType type)
    {
        // The base is the part of the max stat that upgrades cannot add: with max 200 and an
        // upgrade cap of 0.25 the base is 150.
        return CAR_SPECS.GetCarMaxStats(car).GetStat(type) * (1f - UPGRADES.GetCarUpgradeMaxValue(car, type));
    }

    public float GetCarUpgradeAdd(eCarType car, eUpgradeType type)
    {
        return m_Upgrades.GetCarUpgradeAdd(car, type);
    }

    public float GetUpgradeTypeSettingOffset(eCarType car, eUpgradeType type)
    {
        float offset = 0f;
        // The car's acceleration setting a becomes 2a − 1 and is negated for acceleration but not
        // for top speed, so the two shift by equal and opposite amounts. For example, a = 0.75
        // gives −0.5·S and +0.5·S, and a = 0.5 gives no shift; other stat types get 0.
        if (type == eUpgradeType.Acceleration)
        {
            offset = CAR_SPECS.GetAcceleration(car);
            offset = offset * 2f - 1f;
            offset *= -UPGRADES.SLIDER_ACCEL_TS_VALUE;
        }
        else if (type == eUpgradeType.TopSpeed)
        {
            offset = CAR_SPECS.GetAcceleration(car);
            offset = offset * 2f - 1f;
            offset *= UPGRADES.SLIDER_ACCEL_TS_VALUE;
        }
        return offset;
    }

    public float GetCarCurrentValue(eCarType car, eUpgradeType type)
    {
        // Current stat = base + purchased upgrade amount + setting offset.
        return GetCarBaseValue(car, type) + GetCarUpgradeAdd(car, type) + GetUpgradeTypeSettingOffset(car, type);
    }

    public float GetCarMaxValue(eCarType car, eUpgradeType type)
    {
        return CAR_SPECS.GetCarMaxStats(car).GetStat(type);
    }

    public float GetPreviewUpgradeStage(eCarType car, eUpgrade upgrade, eUpgradeStage stage)
    {
        // Preview = stage ratio × upgrade cap × max stat; with ratio 0.5, cap 0.25 and max 200,
        // the stage adds 25.
        return UPGRADES.GetUpgradeValueRatio(upgrade, stage) * UPGRADES.GetCarUpgradeMaxValue(car, UPGRADES.GetUpgradeType(upgrade)) * CAR_SPECS.GetCarMaxStats(car).GetStat(UPGRADES.GetUpgradeType(upgrade));
    }

    public bool IsUpgradeStagePurchased(eCarType car, eUpgrade upgrade, eUpgradeStage stage)
    {
        return m_Upgrades.GetUpgradeProgress(car).IsUpgradeStagePurchased(upgrade, stage);
    }

    public bool IsUpgradeStagePurchasable(eCarType car, eUpgrade upgrade, eUpgradeStage stage)
    {
        // Stage1 is always purchasable; a later stage needs the one before it bought, found by
        // stepping the enum back by one.
        if (stage == eUpgradeStage.Stage1) { return true; }
        return IsUpgradeStagePurchased(car, upgrade, stage - 1);
    }

    public void SetUpgradeStagePurchased(eCarType car, eUpgrade upgrade, eUpgradeStage stage)
    {
        m_Upgrades.GetUpgradeProgress(car).SetUpgradeStagePurchased(upgrade, stage);
    }

    public bool IsUpgradeAllUnlocked(eCarType car, eUpgrade upgrade)
    {
        return m_Upgrades.GetUpgradeProgress(car).IsUpgradeAllUnlocked(upgrade);
    }

    public void SetUpgradeAllUnlocked(eCarType car, eUpgrade upgrade, bool isUnlocked = true)
    {
        m_Upgrades.GetUpgradeProgress(car).SetUpgradeAllUnlocked(upgrade, isUnlocked);
    }

    public void ApplyCarUpgrades(eCarType car)
    {
        // Car properties are initialised before the stats are applied; the four current values are
        // passed as acceleration, top speed, handling, braking.
        CAR_SPECS.initCarProperty();

        CarStats startStats = new CarStats(GetCarCurrentValue(car, eUpgradeType.Acceleration),
                                           GetCarCurrentValue(car, eUpgradeType.TopSpeed),
                                                                    GetCarCurrentValue(car, eUpgradeType.Handling),
                                                                    GetCarCurrentValue(car, eUpgradeType.Braking)
                                          );

       CAR_SPECS.initCarStats(startStats);
    }

    public CarCostume GetCarCostume(int carIndex)
    {
        // carIndex is a position in the unlock order and is converted to a car type before the
        // costume lookup.
        return CAR_CUSTOMIZATION.GetCarCostume(CAR_SPECS.GetCarUnlockOrder(carIndex));
    }

    /** Multiplayer Helper Functions */
    public Hashtable GetMMSerializedData()
    {
        int carIndex = CAR_SPECS.GetCurrentCarIndex();

        // Car data is ordered by unlock order, so the car type is looked up from it
        eCarType type = CAR_SPECS.GetCarUnlockOrder(carIndex);
        CarCostume costume = this.GetCarCostume(carIndex);

        // Every value is stored as a string; each key is added once, since Hashtable.Add throws on
        // a repeated key.
        Hashtable playerInfo = new Hashtable();
        playerInfo.Add("name", this.Name);
        playerInfo.Add("car_index", carIndex.ToString());
        playerInfo.Add("car_body_kit", costume.bodyKit.ToString());
        playerInfo.Add("car_wheel", costume.wheel.ToString());
        playerInfo.Add("car_window_tint", costume.windowColor.ToString());
        playerInfo.Add("car_spoiler", costume.spoiler.ToString());

        playerInfo.Add("race_time", CONST.MM_RACE_TIME.ToString());
        playerInfo.Add("lap_count", CONST.MM_LAP_COUNT.ToString());

        // The color is looked up by car type, while the other costume fields come from the costume
        // fetched by index.
        playerInfo.Add("car_color", CAR_CUSTOMIZATION.GetPlayerCarColorIndex(type).ToString());

        return playerInfo;
    }
}
