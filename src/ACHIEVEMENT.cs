using DATA_ACCESS;

/// <summary>
/// The five achievements of each track, in the order of UNLOCKING.TRACK_ACHIEVEMENT_DESC: stay on
/// the track, keep the car undamaged, finish within the track's time, drift for the track's
/// seconds in one go and score the track's combo. Each is earned once and kept, through
/// PlayerPrefsExt under "ACHIEVEMENT_" keys named after the track.
/// </summary>
public class ACHIEVEMENT
{
	private static string KEY = "ACHIEVEMENT_";
	private static int ACHIEVEMENTS_PER_TRACK = 5;

	/// <summary>
	/// How many of the track's achievements are earned.
	/// </summary>
	public static int GetAchievementCount(eTrack track)
	{
		int count = 0;
		for (int i = 0; i < ACHIEVEMENTS_PER_TRACK; ++i)
		{
			if (PlayerPrefsExt.GetInt(KEY + track + "_" + i, 0) == 1)
			{
				++count;
			}
		}
		return count;
	}

	/// <summary>
	/// Marks the achievements the race just run (SESSION.STAT) earned on this track, against the
	/// track's targets.
	/// </summary>
	public static void UpdateAchievement(eTrack track, sTrackAchievementData data)
	{
		sStat stat = SESSION.STAT;
		bool[] earned = new bool[]
		{
			stat.OFF_TRACK == 0,
			stat.VEHCLE_DMG == 0,
			stat.RACE_TIME > 0 && stat.RACE_TIME <= data.m_time,
			stat.LONGEST_DRIFT >= data.m_longestDrift,
			stat.BEST_COMBO >= data.m_bestCombo
		};

		for (int i = 0; i < ACHIEVEMENTS_PER_TRACK; ++i)
		{
			if (earned[i])
			{
				PlayerPrefsExt.SetInt(KEY + track + "_" + i, 1);
			}
		}
	}
}
