using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's results, kept through PlayerPrefsExt under "SCORE_" keys named after eScoreKey:
/// per track the best score, the best medal and which medals have paid out their upgrade unlock;
/// the career total (the sum of the tracks' best scores), the events won and the time raced; and
/// the local leaderboards, one per track (by unlock order), one for the best combo and one for the
/// career, each at most LOCAL_BOARD_SIZE rows, best first, one row per player name.
///
/// The leaderboard requests to the score web service are one line of '#'-separated fields, in the
/// same form as the e-mail request of RRGameSettingsController:
///   type#board#udid#name#track#score#combo#time#car#hash#date
/// type is an eServerResuestType name (getdata, postdata), board an eServerResuestFor name (score,
/// combo, career), track counts from 1 (0 when the board is not a track's), time is in seconds,
/// hash is the MD5 of the udid followed by KEYS.SERVER_HASH_KEY and date is yyyy-MM-dd. A request
/// for data carries 0 and an empty car in the fields it has no use for.
/// </summary>
public class SCORE
{
	private static int LOCAL_BOARD_SIZE = 15;

	private static string KEY = "SCORE_";
	private static string KEY_LOCAL_TRACK = "SCORE_LOCAL_TRACK_";
	private static string KEY_LOCAL_COMBO = "SCORE_LOCAL_COMBO";
	private static string KEY_LOCAL_CAREER = "SCORE_LOCAL_CAREER";

	private static bool s_isValidScore = false;

	/// <summary>
	/// Whether the race score given to the last SaveLocalScore can go to the online leaderboard:
	/// a race that scored nothing is not posted.
	/// </summary>
	public static bool IsValidScore
	{
		get { return s_isValidScore; }
	}

	public static long CareerTotal
	{
		get { return GetLong(KEY + eScoreKey.careertotal, 0); }
		set { PlayerPrefsExt.SetString(KEY + eScoreKey.careertotal, value.ToString(CultureInfo.InvariantCulture)); }
	}

	public static int EventWon
	{
		get { return PlayerPrefsExt.GetInt(KEY + eScoreKey.eventwon, 0); }
		set { PlayerPrefsExt.SetInt(KEY + eScoreKey.eventwon, value); }
	}

	/// <summary>
	/// Seconds raced in all the races saved so far.
	/// </summary>
	private static int CareerTime
	{
		get { return PlayerPrefsExt.GetInt(KEY + eScoreKey.careertime, 0); }
		set { PlayerPrefsExt.SetInt(KEY + eScoreKey.careertime, value); }
	}

	//////////////////////////////////////////////////////// PER TRACK

	public static eMedal GetMedalByTrack(eTrack track)
	{
		return (eMedal)PlayerPrefsExt.GetInt(KEY + eScoreKey.medal + "_" + track, (int)eMedal.none);
	}

	/// <summary>
	/// A medal once won stays: a lesser one does not replace it.
	/// </summary>
	public static void SetMedalByTrack(eTrack track, eMedal medal)
	{
		if (medal > GetMedalByTrack(track))
		{
			PlayerPrefsExt.SetInt(KEY + eScoreKey.medal + "_" + track, (int)medal);
		}
	}

	private static long GetBestScoreByTrack(eTrack track)
	{
		return GetLong(KEY + eScoreKey.highscore + "_" + track, 0);
	}

	/// <summary>
	/// Keeps the better score; what it betters the old best by is added to the career total.
	/// </summary>
	public static void SetBestScoreByTrack(eTrack track, long score)
	{
		long best = GetBestScoreByTrack(track);
		if (score > best)
		{
			PlayerPrefsExt.SetString(KEY + eScoreKey.highscore + "_" + track, score.ToString(CultureInfo.InvariantCulture));
			CareerTotal = CareerTotal + (score - best);
		}
	}

	/// <summary>
	/// 1 once this medal on this track has unlocked its upgrade, else 0.
	/// </summary>
	public static int GetUpgradeUnlockByTrack(eTrack track, eMedal medal)
	{
		return PlayerPrefsExt.GetInt(KEY + eScoreKey.upgrade_unlock + "_" + track + "_" + medal, 0);
	}

	public static void SetUpgradeUnlockByTrack(eTrack track, eMedal medal)
	{
		PlayerPrefsExt.SetInt(KEY + eScoreKey.upgrade_unlock + "_" + track + "_" + medal, 1);
	}

	//////////////////////////////////////////////////////// LOCAL LEADERBOARDS

	/// <summary>
	/// Saves the race just run (SESSION) on the local boards under this name: with isTrack, its
	/// score on the board of the track at this unlock-order index and its best combo on the combo
	/// board; always, the career total and the time raced on the career board.
	/// </summary>
	public static void SaveLocalScore(string name, int trackIndex, bool isTrack)
	{
		string carModel = GetCurrentCarModel();
		CareerTime = CareerTime + SESSION.STAT.RACE_TIME;

		if (isTrack)
		{
			s_isValidScore = SESSION.RECORD.TOTAL_SCORE > 0;
			AddLocalRecord(KEY_LOCAL_TRACK + trackIndex, name, carModel, SESSION.STAT.RACE_TIME, SESSION.RECORD.TOTAL_SCORE, false);
			AddLocalRecord(KEY_LOCAL_COMBO, name, carModel, SESSION.STAT.RACE_TIME, SESSION.STAT.BEST_COMBO, false);
		}
		AddLocalRecord(KEY_LOCAL_CAREER, name, carModel, CareerTime, CareerTotal, true);
	}

	public static ArrayList GetLocalTrackScore(int trackIndex)
	{
		return LoadLocalBoard(KEY_LOCAL_TRACK + trackIndex);
	}

	public static ArrayList GetLocalTrackCombo()
	{
		return LoadLocalBoard(KEY_LOCAL_COMBO);
	}

	public static ArrayList GetLocalTrackCareer()
	{
		return LoadLocalBoard(KEY_LOCAL_CAREER);
	}

	//////////////////////////////////////////////////////// WEB SERVICE REQUESTS

	public static string FormattedGetDataForTrack(string name, int track)
	{
		return FormatData(eServerResuestType.getdata, eServerResuestFor.score, name, track, 0, 0, 0, string.Empty);
	}

	public static string FormattedGetDataForCombo(string name)
	{
		return FormatData(eServerResuestType.getdata, eServerResuestFor.combo, name, 0, 0, 0, 0, string.Empty);
	}

	public static string FormattedGetDataForCareer(string name)
	{
		return FormatData(eServerResuestType.getdata, eServerResuestFor.career, name, 0, 0, 0, 0, string.Empty);
	}

	/// <summary>
	/// The race just run, for the board of this track (counted from 1); its best combo goes with
	/// it for the combo board.
	/// </summary>
	public static string FormattedPostDataForTrack(string name, int track)
	{
		return FormatData(eServerResuestType.postdata, eServerResuestFor.score, name, track,
			SESSION.RECORD.TOTAL_SCORE, SESSION.STAT.BEST_COMBO, SESSION.STAT.RACE_TIME, GetCurrentCarModel());
	}

	public static string FormattedPostDataForCareer(string name)
	{
		return FormatData(eServerResuestType.postdata, eServerResuestFor.career, name, 0,
			CareerTotal, 0, CareerTime, GetCurrentCarModel());
	}

	//////////////////////////////////////////////////////// HELPERS

	private static string FormatData(eServerResuestType type, eServerResuestFor board, string name, int track, long score, long combo, int time, string carModel)
	{
		string udid = GameUtil.GetUUID();
		string hashKey = Encription.Md5Sum(udid + KEYS.SERVER_HASH_KEY);
		string date = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

		return type + "#" + board + "#" + udid + "#" + name.Replace("#", string.Empty) + "#" + track
			+ "#" + score + "#" + combo + "#" + time + "#" + carModel.Replace("#", string.Empty) + "#" + hashKey + "#" + date;
	}

	private static string GetCurrentCarModel()
	{
		return Language.Get(CAR_SPECS.GetCarNameByIndex(CAR_SPECS.GetCurrentCar()));
	}

	private static long GetLong(string key, long defaultValue)
	{
		long value;
		if (long.TryParse(PlayerPrefsExt.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return defaultValue;
	}

	// Rows are stored one per line, their fields (name, car, time, score, date) separated by tabs.
	private static ArrayList LoadLocalBoard(string key)
	{
		ArrayList list = new ArrayList();
		string data = PlayerPrefsExt.GetString(key, string.Empty);
		foreach (string line in data.Split('\n'))
		{
			string[] fields = line.Split('\t');
			if (fields.Length != 5)
			{
				continue;
			}
			RecordTemplate rec = new RecordTemplate();
			rec.name = fields[0];
			rec.car_model = fields[1];
			rec.time = int.Parse(fields[2], CultureInfo.InvariantCulture);
			rec.score = double.Parse(fields[3], CultureInfo.InvariantCulture);
			rec.date = fields[4];
			list.Add(rec);
		}
		return list;
	}

	private static void SaveLocalBoard(string key, ArrayList list)
	{
		string data = string.Empty;
		for (int i = 0; i < list.Count; ++i)
		{
			RecordTemplate rec = (RecordTemplate)list[i];
			if (i > 0)
			{
				data += "\n";
			}
			data += rec.name + "\t" + rec.car_model + "\t" + rec.time.ToString(CultureInfo.InvariantCulture)
				+ "\t" + rec.score.ToString("R", CultureInfo.InvariantCulture) + "\t" + rec.date;
		}
		PlayerPrefsExt.SetString(key, data);
	}

	// The player's row holds their best score (or, with replace, their latest one); the board is
	// kept in score order and cut to LOCAL_BOARD_SIZE rows.
	private static void AddLocalRecord(string key, string name, string carModel, int time, long score, bool replace)
	{
		name = name.Replace("\t", " ").Replace("\n", " ");
		carModel = carModel.Replace("\t", " ").Replace("\n", " ");
		ArrayList list = LoadLocalBoard(key);

		RecordTemplate rec = null;
		for (int i = 0; i < list.Count; ++i)
		{
			if (((RecordTemplate)list[i]).name == name)
			{
				rec = (RecordTemplate)list[i];
				break;
			}
		}
		if (rec == null)
		{
			rec = new RecordTemplate();
			rec.name = name;
			rec.score = -1;
			list.Add(rec);
		}
		if (replace || score > rec.score)
		{
			rec.car_model = carModel;
			rec.time = time;
			rec.score = score;
			rec.date = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		list.Sort(new ScoreOrder());
		while (list.Count > LOCAL_BOARD_SIZE)
		{
			list.RemoveAt(list.Count - 1);
		}
		SaveLocalBoard(key, list);
	}

	private class ScoreOrder : IComparer
	{
		public int Compare(object a, object b)
		{
			return ((RecordTemplate)b).score.CompareTo(((RecordTemplate)a).score);
		}
	}
}
