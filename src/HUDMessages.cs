/*
 * Holds two sets of string keys as static fields on structs: HUDMessages for HUD message
 * identifiers, including four countdown steps, and MessageKey for a second set of message keys.
 */
using UnityEngine;

public struct HUDMessages{
	public static string Combo 		 = "combo";
	public static string TimesUp     = "times_up";
	public static string FinalLap    = "final_lap";
	public static string RaceFinished  = "race_finished";
	public static string OffTrack      = "off_track";
	public static string PointsLost    = "points_lost";
	public static string WrongWay      = "wrong_way";
	
	public static string CountDown3    = "count_down3";
	public static string CountDown2    = "count_down2";
	public static string CountDown1    = "count_down1";
	public static string CountDown0    = "count_down0";
}

/// <summary>
/// These values differ in spelling and letter case from the HUDMessages strings, so a key from one
/// set will not match the other.
/// </summary>
public struct MessageKey
{
	public static string MSGKEY_TIME_UP      = "Time_Up";
	public static string MSGKEY_GAME_FINISH  = "Game_Finished";
	public static string MSGKEY_WRONG_WAY    = "Wrong_Way";
	public static string MSGKEY_OFF_TRACK    = "Off_Track";
	public static string MSGKEY_POINT_LOST   = "Point_Lost";
	public static string MSGKEY_COMBO        = "Combo";
	public static string MSGKEY_BONUS        = "Bonus";
	public static string MSGKEY_DRIFT_ONLY   = "Drift_Only";

}
