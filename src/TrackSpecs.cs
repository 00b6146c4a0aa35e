using UnityEngine;

public enum eCountry
	{ usa = 0, canada }

namespace DATA_ACCESS
{
	/// <summary>
	/// A track's fixed data: laps, turns, elevation (feet), race time (seconds), whether the cars
	/// light their headlights, grip, time of day, road condition, country and the ambient colour the
	/// car materials take.
	/// </summary>
	public struct sTrackSpec
	{
		public int m_lapCount;
		public int m_turns;
		public int m_elevation;
		public float m_raceTime;
		public bool m_hasHeadLights;
		public float m_grip;
		public eRaceTime m_timeOfDay;
		public eRaceCondition m_condition;
		public eCountry m_country;
		public Color m_ambiantColor;

		public sTrackSpec(int lapCount, int turns, int elevation, float raceTime, bool hasHeadLights, float grip,
			eRaceTime timeOfDay, eRaceCondition condition, eCountry country, Color ambiantColor)
		{
			m_lapCount = lapCount;
			m_turns = turns;
			m_elevation = elevation;
			m_raceTime = raceTime;
			m_hasHeadLights = hasHeadLights;
			m_grip = grip;
			m_timeOfDay = timeOfDay;
			m_condition = condition;
			m_country = country;
			m_ambiantColor = ambiantColor;
		}
	}

	/// <summary>
	/// The points a race on a track needs for the bronze, silver and gold cup at one difficulty.
	/// </summary>
	public struct sTrackDiffSpec
	{
		public int m_bronzeCupPts;
		public int m_silverCupPts;
		public int m_goldCupPts;

		public sTrackDiffSpec(int bronzeCupPts, int silverCupPts, int goldCupPts)
		{
			m_bronzeCupPts = bronzeCupPts;
			m_silverCupPts = silverCupPts;
			m_goldCupPts = goldCupPts;
		}
	}

	/// <summary>
	/// A track's career achievement goals: a time in seconds, a longest drift and a best combo.
	/// </summary>
	public struct sTrackAchievementData
	{
		public int m_time;
		public int m_longestDrift;
		public int m_bestCombo;

		public sTrackAchievementData(int time, int longestDrift, int bestCombo)
		{
			m_time = time;
			m_longestDrift = longestDrift;
			m_bestCombo = bestCombo;
		}
	}

	/// <summary>
	/// Everything TRACKS keeps about one track: its name, fixed data, cup points for easy, medium
	/// and hard (arDifficultySpecs is read by (int)eGameDifficulty) and achievement goals.
	/// </summary>
	public struct sTrackDifficulties
	{
		public string m_name;
		public sTrackSpec m_trackSpec;
		public sTrackDiffSpec[] arDifficultySpecs;
		public sTrackAchievementData m_achievementData;

		public sTrackDifficulties(string name, sTrackSpec trackSpec, sTrackDiffSpec easy, sTrackDiffSpec medium,
			sTrackDiffSpec hard, sTrackAchievementData achievementData)
		{
			m_name = name;
			m_trackSpec = trackSpec;
			arDifficultySpecs = new sTrackDiffSpec[] { easy, medium, hard };
			m_achievementData = achievementData;
		}
	}
}
