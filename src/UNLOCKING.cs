using UnityEngine;
using System.Collections.Generic;

public class UNLOCKING
{
    public static int UNLOCK_ALL_PRICE = 5000;

    // names
    public static string[] WHEEL_NAME = new string[] { "Shuriken", "Fuji 7", "Kermadak", "Obscura", "TI Spider", "Laser", "Ranger", "Rotor", "Itali", "Black Widow",
    "Dodger", "Locker", "Slider", "Cutter", "DH Twister", "Grim Reaper", "Boomerang", "Splitter", "Arc Plus", "DH Endura", "Hunter", "Diego", "Rotor", "Decca",
    "DH Acid Drop", "DH Lagoon", "DH Hotwire", "DH Jungle", "Airborne", "DH Pro Double", "Steeler", "Sharkrace", "Starfish", "Groove", "DH Pro Indy", "Paralax",
    "Pentahex TI", "Polygon", "Turba", "Kansen", "Tanker", "Kombat", "Inferno", "Doomsday", "Pimp Shield", "DH Kamikaze", "DH Champion"};
    public static string[] WINDOW_TINT = new string[] { "Black Out", "Piggy Bank", "Gold Digger", "Silver Spoon", "Biohazard", "Deep Sea", "Hot Pink", "Purple Haze", "Atomic Red", "Aquatic" };

    private static string LOCK_PRE_STRING = "UNCLOK_";
    private static string LOCK_HASH_PRE_STRING = "DM2_UNLOCK_STUFF";

    public static Dictionary<eCarType, string[]> STAGE_NAME = new Dictionary<eCarType, string[]>();
    public static Dictionary<eCarType, string[]> SPOILER_NAME = new Dictionary<eCarType, string[]>();
    public static Dictionary<eCarType, int[]> STAGE_PRICE = new Dictionary<eCarType, int[]>();
    public static Dictionary<eCarType, int[]> SPOILER_PRICE = new Dictionary<eCarType, int[]>();

    public static Dictionary<eItemKeys, int> WHEEL_PRICE = new Dictionary<eItemKeys, int>();
    public static Dictionary<eItemKeys, int> WHINDOW_PRICE = new Dictionary<eItemKeys, int>();
    public static Dictionary<eTrack, int> TRACK_PRICE = new Dictionary<eTrack, int>();
    public static Dictionary<eTrack, string> GC_KEYS = new Dictionary<eTrack, string>();
    public static Dictionary<eTrack, string[]> GC_ACHIEVEMENTS = new Dictionary<eTrack, string[]>();
    public static List<eUpgrade[]> UPGRADE_UNLOCK = new List<eUpgrade[]>();
    public static Dictionary<eCarType, string> CAR_ANALYTICS_KEY = new Dictionary<eCarType, string>();
    public static Dictionary<eTrack, string> TRACK_ANALYTICS_KEY = new Dictionary<eTrack, string>();

    public static string[] TRACK_ACHIEVEMENT_DESC = new string[] {"Stay on the track", "Keep it pristine", "Finish in {0} mins", "Drift for {0} secs", "Execute a combo of {0} Pts"} ;

    public static void Initialize()
    {
        TRACK_PRICE.Add(eTrack.albuquerque, 5000);
        TRACK_PRICE.Add(eTrack.anchorage, 5000);
        TRACK_PRICE.Add(eTrack.calgary, 0);
        TRACK_PRICE.Add(eTrack.charlotte, 5000);
        TRACK_PRICE.Add(eTrack.chicago, 10000);
        TRACK_PRICE.Add(eTrack.losangeles, 10000);
        TRACK_PRICE.Add(eTrack.milwaukee, 5000);
        TRACK_PRICE.Add(eTrack.minneapolis, 10000);
        TRACK_PRICE.Add(eTrack.montreal, 5000);
        TRACK_PRICE.Add(eTrack.phoenix, 10000);
        TRACK_PRICE.Add(eTrack.vancouver, 5000);
        TRACK_PRICE.Add(eTrack.winnipeg, 5000);


        STAGE_NAME.Add(eCarType.car_mizuchi_srz, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_vampire_svx, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_tomahawk_600gt, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_rohr_turbo, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_stinger_gts, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_wada_r2, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_tomahawk_69, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_hydra_gsr, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_vulture, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_tensio_gtx, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_intenza_gs, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_elixa_m12, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });
        STAGE_NAME.Add(eCarType.car_radia_helix, new string[] { "DEFAULT", "STAGE 1", "STAGE 2", "WIDE BODY" });


        SPOILER_NAME.Add(eCarType.car_mizuchi_srz, new string[] { "NONE", "JDM Style", "GT Style", "Ultra Wing" });
        SPOILER_NAME.Add(eCarType.car_vampire_svx, new string[] { "NONE", "Delta Wing", "Racing Style", "Super Wing" });
        SPOILER_NAME.Add(eCarType.car_tomahawk_600gt, new string[] { "NONE", "Factory Style", "GT Concept", "DH Pro Style" });
        SPOILER_NAME.Add(eCarType.car_rohr_turbo, new string[] { "NONE", "Vector Wing", "Carbon Pro", "Zero Gravity" });
        SPOILER_NAME.Add(eCarType.car_stinger_gts, new string[] { "NONE", "SS Style", "Sport Wing", "Razor Wing" });
        SPOILER_NAME.Add(eCarType.car_wada_r2, new string[] { "NONE", "Mini Wing", "Carbon SE", "DH Pro Comp" });
        SPOILER_NAME.Add(eCarType.car_tomahawk_69, new string[] { "NONE", "Deflector", "Trident Wing", "Super Drag" });
        SPOILER_NAME.Add(eCarType.car_hydra_gsr, new string[] { "NONE", "Liberty Wing", "Carbon Racer", "Super Street" });
        SPOILER_NAME.Add(eCarType.car_vulture, new string[] { "NONE", "Fly Catcher", "Razor Blade", "Death Visor" });
        SPOILER_NAME.Add(eCarType.car_tensio_gtx, new string[] { "NONE", "Factory Style", "Roof Wing", "DH Competition" });
        SPOILER_NAME.Add(eCarType.car_intenza_gs, new string[] { "NONE", "Racer Wing", "JDM Carbon", "Rally Wing" });
        SPOILER_NAME.Add(eCarType.car_elixa_m12, new string[] { "NONE", "Shark Wing", "GT Carbon", "DH Carbon" });
        SPOILER_NAME.Add(eCarType.car_radia_helix, new string[] { "NONE", "JDM Style", "GT Wing", "DH Aero" });

        STAGE_PRICE.Add(eCarType.car_mizuchi_srz, new int[] { 0, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_vampire_svx, new int[] { 40000, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_tomahawk_600gt, new int[] { 7500, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_rohr_turbo, new int[] { 12500, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_stinger_gts, new int[] { 17250, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_wada_r2, new int[] { 10000, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_tomahawk_69, new int[] { 35000, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_hydra_gsr, new int[] { 25000, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_vulture, new int[] { 0, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_tensio_gtx, new int[] { 20000, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_intenza_gs, new int[] { 0, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_elixa_m12, new int[] { 15000, 1500, 2500, 3500 });
        STAGE_PRICE.Add(eCarType.car_radia_helix, new int[] { 5000, 1500, 2500, 3500 });

        SPOILER_PRICE.Add(eCarType.car_mizuchi_srz, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_vampire_svx, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_tomahawk_600gt, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_rohr_turbo, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_stinger_gts, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_wada_r2, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_tomahawk_69, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_hydra_gsr, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_vulture, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_tensio_gtx, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_intenza_gs, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_elixa_m12, new int[] { 0, 250, 500, 850 });
        SPOILER_PRICE.Add(eCarType.car_radia_helix, new int[] { 0, 250, 500, 850 });

        WHEEL_PRICE.Add(eItemKeys.Wheel01, 850);
        WHEEL_PRICE.Add(eItemKeys.Wheel02, 850);
        WHEEL_PRICE.Add(eItemKeys.Wheel03, 850);
        WHEEL_PRICE.Add(eItemKeys.Wheel04, 850);
        WHEEL_PRICE.Add(eItemKeys.Wheel05, 850);
        WHEEL_PRICE.Add(eItemKeys.Wheel06, 850);
        WHEEL_PRICE.Add(eItemKeys.Wheel07, 850);
        WHEEL_PRICE.Add(eItemKeys.Wheel08, 850);
        WHEEL_PRICE.Add(eItemKeys.Wheel09, 850);
        WHEEL_PRICE.Add(eItemKeys.Wheel10, 850);
        WHEEL_PRICE.Add(eItemKeys.Wheel11, 1050);
        WHEEL_PRICE.Add(eItemKeys.Wheel12, 1050);
        WHEEL_PRICE.Add(eItemKeys.Wheel13, 1050);
        WHEEL_PRICE.Add(eItemKeys.Wheel14, 1050);
        WHEEL_PRICE.Add(eItemKeys.Wheel15, 1050);
        WHEEL_PRICE.Add(eItemKeys.Wheel16, 1050);
        WHEEL_PRICE.Add(eItemKeys.Wheel17, 1050);
        WHEEL_PRICE.Add(eItemKeys.Wheel18, 1050);
        WHEEL_PRICE.Add(eItemKeys.Wheel19, 1050);
        WHEEL_PRICE.Add(eItemKeys.Wheel20, 1050);
        WHEEL_PRICE.Add(eItemKeys.Wheel21, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel22, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel23, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel24, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel25, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel26, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel27, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel28, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel29, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel30, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel31, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel32, 1600);
        WHEEL_PRICE.Add(eItemKeys.Wheel33, 1600);
        WHEEL_PRICE.Add(eItemKeys.Wheel34, 1600);
        WHEEL_PRICE.Add(eItemKeys.Wheel35, 1600);
        WHEEL_PRICE.Add(eItemKeys.Wheel36, 1600);
        WHEEL_PRICE.Add(eItemKeys.Wheel37, 1600);
        WHEEL_PRICE.Add(eItemKeys.Wheel38, 1600);
        WHEEL_PRICE.Add(eItemKeys.Wheel39, 1600);
        WHEEL_PRICE.Add(eItemKeys.Wheel40, 1600);
        WHEEL_PRICE.Add(eItemKeys.Wheel41, 200);
        WHEEL_PRICE.Add(eItemKeys.Wheel42, 300);
        WHEEL_PRICE.Add(eItemKeys.Wheel43, 400);
        WHEEL_PRICE.Add(eItemKeys.Wheel44, 500);
        WHEEL_PRICE.Add(eItemKeys.Wheel45, 2200);
        WHEEL_PRICE.Add(eItemKeys.Wheel46, 1350);
        WHEEL_PRICE.Add(eItemKeys.Wheel47, 1350);

        WHINDOW_PRICE.Add(eItemKeys.Window_Black, 0);
        WHINDOW_PRICE.Add(eItemKeys.Window_Bronze, 350);
        WHINDOW_PRICE.Add(eItemKeys.Window_Gold, 350);
        WHINDOW_PRICE.Add(eItemKeys.Window_Silver, 350);
        WHINDOW_PRICE.Add(eItemKeys.Window_Green, 450);
        WHINDOW_PRICE.Add(eItemKeys.Window_Blue, 450);
        WHINDOW_PRICE.Add(eItemKeys.Window_Pink, 450);
        WHINDOW_PRICE.Add(eItemKeys.Window_Purple, 450);
        WHINDOW_PRICE.Add(eItemKeys.Window_Red, 550);
        WHINDOW_PRICE.Add(eItemKeys.Window_Aqua, 550);

        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.Lubricants, eUpgrade.Suspension, eUpgrade.EngineOil });
        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.Tires, eUpgrade.Clutch, eUpgrade.Exhaust });
        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.Handbrake, eUpgrade.ECU, eUpgrade.Flywheel });
        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.WeightReduction, eUpgrade.Lubricants, eUpgrade.AirFilter });
        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.EngineOil, eUpgrade.Transmission, eUpgrade.Suspension });
        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.Handbrake, eUpgrade.Clutch, eUpgrade.ECU });
        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.Flywheel, eUpgrade.WeightReduction, eUpgrade.Exhaust });

        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.Suspension, eUpgrade.EngineOil, eUpgrade.Lubricants });
        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.Transmission, eUpgrade.Tires, eUpgrade.AirFilter });
        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.Clutch, eUpgrade.Exhaust, eUpgrade.WeightReduction });
        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.AirFilter, eUpgrade.Flywheel, eUpgrade.Handbrake });
        UPGRADE_UNLOCK.Add(new eUpgrade[] { eUpgrade.Tires, eUpgrade.ECU, eUpgrade.Transmission });


        GC_KEYS.Add(eTrack.albuquerque, "GPGS_LEADERBOARD_ID_01");
        GC_KEYS.Add(eTrack.anchorage, "GPGS_LEADERBOARD_ID_02");
        GC_KEYS.Add(eTrack.calgary, "GPGS_LEADERBOARD_ID_03");
        GC_KEYS.Add(eTrack.charlotte, "GPGS_LEADERBOARD_ID_04");
        GC_KEYS.Add(eTrack.chicago, "GPGS_LEADERBOARD_ID_05");
        GC_KEYS.Add(eTrack.losangeles, "GPGS_LEADERBOARD_ID_06");
        GC_KEYS.Add(eTrack.milwaukee, "GPGS_LEADERBOARD_ID_07");
        GC_KEYS.Add(eTrack.minneapolis, "GPGS_LEADERBOARD_ID_08");
        GC_KEYS.Add(eTrack.montreal, "GPGS_LEADERBOARD_ID_09");
        GC_KEYS.Add(eTrack.phoenix, "GPGS_LEADERBOARD_ID_10");
        GC_KEYS.Add(eTrack.vancouver, "GPGS_LEADERBOARD_ID_11");
        GC_KEYS.Add(eTrack.winnipeg, "GPGS_LEADERBOARD_ID_12");


        GC_ACHIEVEMENTS.Add(eTrack.albuquerque, new string[] { "GPGS_ACHIEVEMENT_ID_01_1", "GPGS_ACHIEVEMENT_ID_01_2", "GPGS_ACHIEVEMENT_ID_01_3", "GPGS_ACHIEVEMENT_ID_01_4", "GPGS_ACHIEVEMENT_ID_01_5" });
        GC_ACHIEVEMENTS.Add(eTrack.anchorage, new string[] { "GPGS_ACHIEVEMENT_ID_02_1", "GPGS_ACHIEVEMENT_ID_02_2", "GPGS_ACHIEVEMENT_ID_02_3", "GPGS_ACHIEVEMENT_ID_02_4", "GPGS_ACHIEVEMENT_ID_02_5" });
        GC_ACHIEVEMENTS.Add(eTrack.calgary, new string[] { "GPGS_ACHIEVEMENT_ID_03_1", "GPGS_ACHIEVEMENT_ID_03_2", "GPGS_ACHIEVEMENT_ID_03_3", "GPGS_ACHIEVEMENT_ID_03_4", "GPGS_ACHIEVEMENT_ID_03_5" });
        GC_ACHIEVEMENTS.Add(eTrack.charlotte, new string[] { "GPGS_ACHIEVEMENT_ID_04_1", "GPGS_ACHIEVEMENT_ID_04_2", "GPGS_ACHIEVEMENT_ID_04_3", "GPGS_ACHIEVEMENT_ID_04_4", "GPGS_ACHIEVEMENT_ID_04_5" });
        GC_ACHIEVEMENTS.Add(eTrack.chicago, new string[] { "GPGS_ACHIEVEMENT_ID_05_1", "GPGS_ACHIEVEMENT_ID_05_2", "GPGS_ACHIEVEMENT_ID_05_3", "GPGS_ACHIEVEMENT_ID_05_4", "GPGS_ACHIEVEMENT_ID_05_5" });
        GC_ACHIEVEMENTS.Add(eTrack.losangeles, new string[] { "GPGS_ACHIEVEMENT_ID_06_1", "GPGS_ACHIEVEMENT_ID_06_2", "GPGS_ACHIEVEMENT_ID_06_3", "GPGS_ACHIEVEMENT_ID_06_4", "GPGS_ACHIEVEMENT_ID_06_5" });
        GC_ACHIEVEMENTS.Add(eTrack.milwaukee, new string[] { "GPGS_ACHIEVEMENT_ID_07_1", "GPGS_ACHIEVEMENT_ID_07_2", "GPGS_ACHIEVEMENT_ID_07_3", "GPGS_ACHIEVEMENT_ID_07_4", "GPGS_ACHIEVEMENT_ID_07_5" });
        GC_ACHIEVEMENTS.Add(eTrack.minneapolis, new string[] { "GPGS_ACHIEVEMENT_ID_08_1", "GPGS_ACHIEVEMENT_ID_08_2", "GPGS_ACHIEVEMENT_ID_08_3", "GPGS_ACHIEVEMENT_ID_08_4", "GPGS_ACHIEVEMENT_ID_08_5" });
        GC_ACHIEVEMENTS.Add(eTrack.montreal, new string[] { "GPGS_ACHIEVEMENT_ID_09_1", "GPGS_ACHIEVEMENT_ID_09_2", "GPGS_ACHIEVEMENT_ID_09_3", "GPGS_ACHIEVEMENT_ID_09_4", "GPGS_ACHIEVEMENT_ID_09_5" });
        GC_ACHIEVEMENTS.Add(eTrack.phoenix, new string[] { "GPGS_ACHIEVEMENT_ID_10_1", "GPGS_ACHIEVEMENT_ID_10_2", "GPGS_ACHIEVEMENT_ID_10_3", "GPGS_ACHIEVEMENT_ID_10_4", "GPGS_ACHIEVEMENT_ID_10_5" });
        GC_ACHIEVEMENTS.Add(eTrack.vancouver, new string[] { "GPGS_ACHIEVEMENT_ID_11_1", "GPGS_ACHIEVEMENT_ID_11_2", "GPGS_ACHIEVEMENT_ID_11_3", "GPGS_ACHIEVEMENT_ID_11_4", "GPGS_ACHIEVEMENT_ID_11_5" });
        GC_ACHIEVEMENTS.Add(eTrack.winnipeg, new string[] { "GPGS_ACHIEVEMENT_ID_12_1", "GPGS_ACHIEVEMENT_ID_12_2", "GPGS_ACHIEVEMENT_ID_12_3", "GPGS_ACHIEVEMENT_ID_12_4", "GPGS_ACHIEVEMENT_ID_12_5" });


        TRACK_ANALYTICS_KEY.Add(eTrack.albuquerque,"Track_albuquerque");
        TRACK_ANALYTICS_KEY.Add(eTrack.anchorage, "Track_anchorage");
        TRACK_ANALYTICS_KEY.Add(eTrack.calgary, "Track_calgary");
        TRACK_ANALYTICS_KEY.Add(eTrack.charlotte,"Track_charlotte");
        TRACK_ANALYTICS_KEY.Add(eTrack.chicago, "Track_chicago");
        TRACK_ANALYTICS_KEY.Add(eTrack.losangeles,"Track_losangeles");
        TRACK_ANALYTICS_KEY.Add(eTrack.milwaukee, "Track_milwaukee");
        TRACK_ANALYTICS_KEY.Add(eTrack.minneapolis, "Track_minneapolis");
        TRACK_ANALYTICS_KEY.Add(eTrack.montreal, "Track_montreal");
        TRACK_ANALYTICS_KEY.Add(eTrack.phoenix, "Track_phoenix");
        TRACK_ANALYTICS_KEY.Add(eTrack.vancouver, "Track_vancouver");
        TRACK_ANALYTICS_KEY.Add(eTrack.winnipeg, "Track_winnipeg");

        CAR_ANALYTICS_KEY.Add(eCarType.car_mizuchi_srz, "VehicleStats_mizuchi");
        CAR_ANALYTICS_KEY.Add(eCarType.car_vampire_svx, "VehicleStats_vampire");
        CAR_ANALYTICS_KEY.Add(eCarType.car_tomahawk_600gt, "VehicleStats_tomahawk_600gt");
        CAR_ANALYTICS_KEY.Add(eCarType.car_rohr_turbo, "VehicleStats_rohr_turbo");
        CAR_ANALYTICS_KEY.Add(eCarType.car_stinger_gts, "VehicleStats_stinger");
        CAR_ANALYTICS_KEY.Add(eCarType.car_wada_r2, "VehicleStats_wada");
        CAR_ANALYTICS_KEY.Add(eCarType.car_tomahawk_69, "VehicleStats_tomahawk_69");
        CAR_ANALYTICS_KEY.Add(eCarType.car_hydra_gsr, "VehicleStats_hydra");
        CAR_ANALYTICS_KEY.Add(eCarType.car_vulture, "VehicleStats_vulture");
        CAR_ANALYTICS_KEY.Add(eCarType.car_tensio_gtx, "VehicleStats_tensio");
        CAR_ANALYTICS_KEY.Add(eCarType.car_intenza_gs, "VehicleStats_intenza");
        CAR_ANALYTICS_KEY.Add(eCarType.car_elixa_m12, "VehicleStats_elixa");
        CAR_ANALYTICS_KEY.Add(eCarType.car_radia_helix, "VehicleStats_radia_helix");
    }

    public static void SetFreshProfile()
    {
        UnlockItem(eItemKeys.Car01_Default);
        UnlockItem(eItemKeys.Car02_Default);
        UnlockItem(eItemKeys.Track01);
        UnlockItem(eItemKeys.Track13);
        UnlockItem(eItemKeys.Window_Black);
        UnlockItem(CAR_SPECS.GetDefaultWheel(0));
        UnlockItem(CAR_SPECS.GetDefaultWheel(1));
        UnlockItem(eItemKeys.Car01_Spoiler_Default);
        UnlockItem(eItemKeys.Car02_Spoiler_Default);
        UnlockItem(eItemKeys.Car03_Spoiler_Default);
        UnlockItem(eItemKeys.Car04_Spoiler_Default);
        UnlockItem(eItemKeys.Car05_Spoiler_Default);
        UnlockItem(eItemKeys.Car06_Spoiler_Default);
        UnlockItem(eItemKeys.Car07_Spoiler_Default);
        UnlockItem(eItemKeys.Car08_Spoiler_Default);
        UnlockItem(eItemKeys.Car09_Spoiler_Default);
        UnlockItem(eItemKeys.Car10_Spoiler_Default);
        UnlockItem(eItemKeys.Car11_Spoiler_Default);
        UnlockItem(eItemKeys.Car12_Spoiler_Default);
        UnlockItem(eItemKeys.Car13_Spoiler_Default);

        // AirFilter - stage 1
        UnlockUpgrade(eUpgrade.AirFilter, eUpgradeStage.Stage1);

        // Exhaust - stage 1
        UnlockUpgrade(eUpgrade.Exhaust, eUpgradeStage.Stage1);

        // ECU - stage 1
        UnlockUpgrade(eUpgrade.ECU, eUpgradeStage.Stage1);

        // All first Stage Upgrades
        UnlockUpgrade(eUpgrade.EngineOil, eUpgradeStage.Stage1);
        UnlockUpgrade(eUpgrade.Clutch, eUpgradeStage.Stage1);
        UnlockUpgrade(eUpgrade.Lubricants, eUpgradeStage.Stage1);
        UnlockUpgrade(eUpgrade.Transmission, eUpgradeStage.Stage1);
        UnlockUpgrade(eUpgrade.Flywheel, eUpgradeStage.Stage1);
        UnlockUpgrade(eUpgrade.Tires, eUpgradeStage.Stage1);
        UnlockUpgrade(eUpgrade.Suspension, eUpgradeStage.Stage1);
        UnlockUpgrade(eUpgrade.Handbrake, eUpgradeStage.Stage1);
        UnlockUpgrade(eUpgrade.WeightReduction, eUpgradeStage.Stage1);
    }

    public static void UnlockAll()
    {
        for (int i = 0; i < 174; i++)
        {
            eItemKeys key = (eItemKeys)((int)eItemKeys.Car01_Default + i);
            UnlockItem(key);
        }

        for (int i = 0; i < (int)eUpgrade.qty; i++)
        {
            eUpgrade up = (eUpgrade)i;
            for (int j = 1; j < (int)eUpgradeStage.qty; j++)
            {
                eUpgradeStage key = (eUpgradeStage)j;

                UnlockUpgrade(up, key);
            }

        }
    }

    public static void LockAll()
    {
        for (int i = 0; i < 174; i++)
        {
            eItemKeys key = (eItemKeys)((int)eItemKeys.Car01_Default + i);
            LockItem(key);
        }

        for (int i = 0; i < (int)eUpgrade.qty; i++)
        {
            eUpgrade up = (eUpgrade)i;
            for (int j = 1; j < (int)eUpgradeStage.qty; j++)
            {
                eUpgradeStage key = (eUpgradeStage)j;

                LockUpgrade(up, key);
            }
        }
    }

    public static void Reset()
    {
        LockAll();

        SetFreshProfile();
    }


    public static bool IsLocked(eItemKeys key)
    {
        return false;
    }

    public static bool IsLokced(eUpgrade upgrade, eUpgradeStage stage)
    {

        return IsLocked(upgrade.ToString() + "_" + stage.ToString());

    }


    private static bool IsLocked(string key)
    {

        string hash = PlayerPrefsExt.GetString(LOCK_HASH_PRE_STRING + key, string.Empty);
        int unlock = PlayerPrefsExt.GetInt(LOCK_PRE_STRING + key, 0);
        string source = string.Format("{0}{1}{2}", CONST.UNLOCK_SECRET_KEY, unlock, 0);

        string lockhash = Encription.Md5Sum(source);

        if (unlock == CONST.UNLOCK_VALUE && hash == lockhash)
        {
            return false;
        }
        else
        {
            return true;
        }

    }

    public static void UnlockItem(eItemKeys key)
    {
        UnlockItem(key.ToString());
    }

    public static void UnlockUpgrade(eUpgrade upgrade, eUpgradeStage stage)
    {
        UnlockItem(upgrade.ToString() + "_" + stage.ToString());
    }

    private static void UnlockItem(string key)
    {
        string source = string.Format("{0}{1}{2}", CONST.UNLOCK_SECRET_KEY, CONST.UNLOCK_VALUE, 0);
        string hash = Encription.Md5Sum(source);

        PlayerPrefsExt.SetString(LOCK_HASH_PRE_STRING + key, hash);

        PlayerPrefsExt.SetInt(LOCK_PRE_STRING + key, CONST.UNLOCK_VALUE);
    }


    public static void LockItem(eItemKeys key)
    {
        LockItem(key.ToString());
    }

    public static void LockUpgrade(eUpgrade upgrade, eUpgradeStage stage)
    {
        LockItem(upgrade.ToString() + "_" + stage.ToString());
    }

    private static void LockItem(string key)
    {
        PlayerPrefsExt.DeleteKey(LOCK_HASH_PRE_STRING + key);

        PlayerPrefsExt.DeleteKey(LOCK_PRE_STRING + key);
    }

}
