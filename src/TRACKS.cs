/*
 * Holds fixed per-track data for a racing game and converts between track identifiers, scene
 * names, progression positions and per-track car texture names. A static constructor fills a
 * dictionary with each track's display name, track spec, three difficulty specs and achievement
 * data, and the lookups read from it. InitTrackProperties copies the chosen track's lap count,
 * headlight flag, race time and cup point thresholds into CONST globals. The texture-name, spec
 * and difficulty-spec lookups turn eTrack.current into CONST.TRACK_TYPE first. Progress state is
 * kept elsewhere: the current position in PlayerPrefsExt and the last unlocked track in
 * GAME_SETTINGS.
 */
using UnityEngine;
using System.Collections.Generic;
using DATA_ACCESS;

public class TRACKS
{
	/// <summary>
	/// Keyed by eTrack and filled only in the static constructor, with 13 entries; lookups use the
	/// indexer, so a key with no entry throws KeyNotFoundException.
	/// </summary>
	private static Dictionary<eTrack, sTrackDifficulties> TRACK_SETTINGS = new Dictionary<eTrack, sTrackDifficulties>();
	
	/// <summary>
	/// Indexed by the eTrack integer value, not by progression order: GetTrackFromSceneName casts
	/// an array position to eTrack and GetSceneNameFromTrack indexes by (int)track, so this order
	/// must follow the enum.
	/// </summary>
	public static string[] arTrackSceneName = new string[] {
		"track_5",
		"track_8",
		"track_2",
		"track_9",
		"track_11",
		"track_10",
		"track_6",
		"track_12",
		"track_1",
		"track_7",
		"track_3",
		"track_4",
		"track_13"
	};
	
	/// <summary>
	/// Progression order of all 13 tracks. The saved current index and GetTrackIndex refer to
	/// positions here, which are unrelated to the enum's integer values.
	/// </summary>
	public static eTrack[] arTrackOrder = new eTrack[] {
		eTrack.calgary,
		eTrack.montreal,
		eTrack.milwaukee,
		eTrack.anchorage,
		eTrack.charlotte,
		eTrack.winnipeg,
		eTrack.vancouver,
		eTrack.albuquerque,
		eTrack.losangeles,
		eTrack.phoenix,
		eTrack.chicago,
		eTrack.minneapolis,
		eTrack.parking
	};
	
	/// <summary>
	/// Like the sphere and light map arrays, indexed by (int)track and parallel to
	/// arTrackSceneName: entry i carries the same number as scene name i, e.g. track_5 and
	/// track05_cubemap both at index 0.
	/// </summary>
	private static string[] arCarCubeMapNames = new string[] {
		"track05_cubemap",
		"track08_cubemap",
		"track02_cubemap",
		"track09_cubemap",
		"track11_cubemap",
		"track10_cubemap",
		"track06_cubemap",
		"track12_cubemap",
		"track01_cubemap",
		"track07_cubemap",
		"track03_cubemap",
		"track04_cubemap",
		"track13_cubemap"
	};
	
	private static string[] arCarSphereMapNames = new string[] {
		"track05_spheremap",
		"track08_spheremap",
		"track02_spheremap",
		"track09_spheremap",
		"track11_spheremap",
		"track10_spheremap",
		"track06_spheremap",
		"track12_spheremap",
		"track01_spheremap",
		"track07_spheremap",
		"track03_spheremap",
		"track04_spheremap",
		"track13_spheremap"
	};
	
	private static string[] arCarLightMapNames = new string[] {
		"track05_carlightmap",
		"track08_carlightmap",
		"track02_carlightmap",
		"track09_carlightmap",
		"track11_carlightmap",
		"track10_carlightmap",
		"track06_carlightmap",
		"track12_carlightmap",
		"track01_carlightmap",
		"track07_carlightmap",
		"track03_carlightmap",
		"track04_carlightmap",
		"track13_carlightmap"
	};
	
	/// <summary>
	/// Indexed by (int)eGameDifficulty and holds three names.
	/// </summary>
	private static string[] arDifficultyName = new string[] {
		"easy",
		"medium",
		"hard"
	};
	
	
	// Track level specifications
	static TRACKS()
	{
		// Dictionary.Add throws on a duplicate key, so each eTrack may be added only once here.
		TRACK_SETTINGS.Add( eTrack.albuquerque, new sTrackDifficulties( "Albuquerque, NM", 
			new sTrackSpec(4, 19, 5090, 300.0f, false, 0.700f, eRaceTime.race_time_mid_day, eRaceCondition.dry, eCountry.usa, new Color(0.609f, 0.609f, 0.609f)),
			new sTrackDiffSpec(55000,70000,90000),
			new sTrackDiffSpec(65000,90000,110000),
			new sTrackDiffSpec(80000,100000,130000),
			new sTrackAchievementData(270,20,20000) ) );

		TRACK_SETTINGS.Add( eTrack.anchorage, new sTrackDifficulties( "Anchorage, AK", 
			new sTrackSpec( 4, 21, 98, 240.0f, false, 0.700f, eRaceTime.race_time_mid_day, eRaceCondition.dry, eCountry.usa, new Color(0.609f, 0.609f, 0.609f)),
				new sTrackDiffSpec(55000,70000,90000),
				new sTrackDiffSpec(65000,85000,110000),
				new sTrackDiffSpec(80000,100000,130000),
				new sTrackAchievementData(210,35,35000) ) );
		
		TRACK_SETTINGS.Add( eTrack.calgary, new sTrackDifficulties( "Calgary, AB", 
			new sTrackSpec( 3, 9, 3221, 180.0f, false , 0.700f, eRaceTime.race_time_dawn, eRaceCondition.dry, eCountry.canada, new Color(0.492f, 0.492f, 0.492f) ),
				new sTrackDiffSpec(25000,30000,40000),
				new sTrackDiffSpec(30000,40000,50000),
				new sTrackDiffSpec(35000,50000,60000),
				new sTrackAchievementData(150,15,20000) ) );
		
		TRACK_SETTINGS.Add( eTrack.charlotte, new sTrackDifficulties( "Charlotte, NC", 
			new sTrackSpec( 4, 17, 671, 240.0f, true, 0.700f, eRaceTime.race_time_night, eRaceCondition.wet, eCountry.usa, new Color(0.355f, 0.355f, 0.355f)),
				new sTrackDiffSpec(55000,70000,90000),
				new sTrackDiffSpec(65000,90000,110000),
				new sTrackDiffSpec(80000,110000,130000),
				new sTrackAchievementData(210,30,30000) ) );
		
		TRACK_SETTINGS.Add( eTrack.chicago, new sTrackDifficulties( "Chicago, IL", 
			new sTrackSpec( 4, 35, 559, 330.0f, false, 0.700f, eRaceTime.race_time_mid_day, eRaceCondition.dry, eCountry.usa, new Color(0.449f, 0.449f, 0.449f)),
				new sTrackDiffSpec(55000,75000,90000),
				new sTrackDiffSpec(70000,90000,115000),
				new sTrackDiffSpec(85000,110000,140000),
				new sTrackAchievementData(300,15,7500) ) );
		
		TRACK_SETTINGS.Add( eTrack.losangeles, new sTrackDifficulties( "Los Angeles, CA", 
			new sTrackSpec( 4, 25, 248, 330.0f, true, 0.700f, eRaceTime.race_time_night, eRaceCondition.dry, eCountry.usa, new Color(0.391f, 0.391f, 0.391f)),
				new sTrackDiffSpec(80000,100000,130000),
				new sTrackDiffSpec(100000,130000,165000),
				new sTrackDiffSpec(120000,160000,200000),
				new sTrackAchievementData(300,20,15000) ) );
		
		TRACK_SETTINGS.Add( eTrack.milwaukee, new sTrackDifficulties( "Milwaukee, WI", 
			new sTrackSpec( 4, 13, 577, 240.0f, false, 0.700f, eRaceTime.race_time_mid_day, eRaceCondition.dry, eCountry.usa, new Color(0.609f, 0.609f, 0.609f)),
				new sTrackDiffSpec(45000,60000,75000),
				new sTrackDiffSpec(60000,80000,100000),
				new sTrackDiffSpec(75000,100000,125000),
				new sTrackAchievementData(210,30,30000) ) );

		TRACK_SETTINGS.Add( eTrack.minneapolis, new sTrackDifficulties( "Minneapolis, MN", 
			new sTrackSpec( 4, 40, 812, 390.0f, false, 0.700f, eRaceTime.race_time_mid_day, eRaceCondition.dry, eCountry.usa, new Color(0.609f, 0.609f, 0.609f)),
				new sTrackDiffSpec(90000,125000,155000),
				new sTrackDiffSpec(115000,155000,195000),
				new sTrackDiffSpec(140000,190000,235000),
				new sTrackAchievementData(360,30,25000) ) );

		TRACK_SETTINGS.Add( eTrack.montreal, new sTrackDifficulties( "Montreal, QC", 
			new sTrackSpec( 4, 8, 372, 210.0f, false, 0.700f, eRaceTime.race_time_mid_day, eRaceCondition.dry, eCountry.canada, new Color(0.609f, 0.609f, 0.609f)),
				new sTrackDiffSpec(35000,50000,60000),
				new sTrackDiffSpec(45000,60000,75000),
				new sTrackDiffSpec(55000,70000,90000),
				new sTrackAchievementData(180,25,25000) ) );

		TRACK_SETTINGS.Add( eTrack.phoenix, new sTrackDifficulties( "Phoenix, AZ", 
			new sTrackSpec( 4, 28, 1082, 330.0f, false, 0.700f , eRaceTime.race_time_mid_day, eRaceCondition.dry, eCountry.usa, new Color(0.508f, 0.508f, 0.508f)),
				new sTrackDiffSpec(75000,100000,125000),
				new sTrackDiffSpec(90000,125000,155000),
				new sTrackDiffSpec(110000,150000,185000),
				new sTrackAchievementData(300,20,20000) ) );
				
		TRACK_SETTINGS.Add( eTrack.vancouver, new sTrackDifficulties( "Vancouver, BC", 
			new sTrackSpec( 4, 22, 236, 300.0f, true, 0.700f, eRaceTime.race_time_night, eRaceCondition.dry, eCountry.canada, new Color(0.391f, 0.391f, 0.391f)),
				new sTrackDiffSpec(60000,80000,100000),
				new sTrackDiffSpec(75000,100000,125000),
				new sTrackDiffSpec(90000,120000,150000),
				new sTrackAchievementData(270,25,20000) ) );

		TRACK_SETTINGS.Add( eTrack.winnipeg, new sTrackDifficulties( "Winnipeg, MB", 
			new sTrackSpec( 4, 20, 786, 270.0f, true, 0.700f, eRaceTime.race_time_dawn, eRaceCondition.dry, eCountry.canada, new Color(0.477f, 0.477f, 0.477f)),
				new sTrackDiffSpec(75000,100000,125000),
				new sTrackDiffSpec(90000,120000,150000),
				new sTrackDiffSpec(100000,140000,175000),
				new sTrackAchievementData(240,25,25000) ) );

		// The parking entry, shown as New York, uses the same small difficulty values for all
		// three difficulties.
		TRACK_SETTINGS.Add( eTrack.parking, new sTrackDifficulties("New York, NY", 
			new sTrackSpec( 4, 20, 43, 600.0f, true, 0.700f, eRaceTime.race_time_night, eRaceCondition.dry, eCountry.usa, new Color(0.355f, 0.355f, 0.355f)),
				new sTrackDiffSpec(1000,2000,3000),
				new sTrackDiffSpec(1000,2000,3000),
				new sTrackDiffSpec(1000,2000,3000),
				new sTrackAchievementData(150,15,20000) ) );
	}
	
	public static int GetNbTracks()
	{
		// Returns 12 while the track arrays hold 13 entries, so loops and random picks bounded by
		// this count cover arTrackOrder positions 0 to 11 and never reach parking at position 12.
		return 12;
	}

	public static eTrack GetTrackUnlockOrder( int index )
	{
		// Clamps instead of throwing: -1 yields calgary at position 0 and 20 yields parking at
		// position 12.
		index = Mathf.Clamp(index, 0, arTrackOrder.Length-1);
		return arTrackOrder[index];
	}

	public static string GetTrackName(eTrack track)	{
		// Does not turn eTrack.current into the selected track, so passing it fails the dictionary
		// lookup.
		return  TRACK_SETTINGS[track].m_name;
	}
	
	public static int GetTrackOrderIndex(eTrack track)
	{
		// Searches only the first 12 positions; a track not found there, parking included, returns
		// 0, the same result as calgary.
		for (int i = 0; i < GetNbTracks(); ++i)
		{
			if (GetTrackUnlockOrder(i)==track)	return i;
		}
		return 0;
	}
	
	public static string GetCarCubeMapName(eTrack track = eTrack.current)
	{
		// eTrack.current is turned into the globally selected track before indexing; the array
		// then needs (int)track to be below 13.
		if (track == eTrack.current)
		{
			track = CONST.TRACK_TYPE;
		}
		return arCarCubeMapNames[(int)track];
	}
	
	public static string GetCarSphereMapName(eTrack track = eTrack.current)
	{
		if (track == eTrack.current)
		{
			track = CONST.TRACK_TYPE;
		}
		return arCarSphereMapNames[(int)track];
	}
	
	public static string GetCarLightMapName(eTrack track = eTrack.current)
	{
		if (track == eTrack.current)
		{
			track = CONST.TRACK_TYPE;
		}
		return arCarLightMapNames[(int)track];
	}
	
	public static string GetDifficultyName(eGameDifficulty diff)
	{
		return arDifficultyName[(int)diff];
	}
	
	public static sTrackDiffSpec GetTrackDiffSpec(eTrack track, eGameDifficulty difficulty)
	{
		if (track == eTrack.current)
		{
			track = CONST.TRACK_TYPE;
		}
		// Picks the track's difficulty spec by the difficulty's integer value.
		return TRACK_SETTINGS[track].arDifficultySpecs[(int)difficulty];
	}
	
	public static sTrackSpec GetTrackSpec(eTrack track = eTrack.current)
	{
		if (track == eTrack.current)
		{
			track = CONST.TRACK_TYPE;
		}
		return TRACK_SETTINGS[track].m_trackSpec;
	}
	
	public static bool IsTrackLocked(int index)
	{
		// Reports every index as unlocked, whatever UnlockTrack or GAME_SETTINGS hold.
		return false;
	}
	
	public static void UnlockTrack(int index)
	{
		// Assumes the track item keys are consecutive from Track01. For example,
		// index 3 unlocks the fourth key after that base.
		UNLOCKING.UnlockItem((eItemKeys)((int)eItemKeys.Track01+index));
	}
	
	public static bool IsUnlockable(int index)
	{
		// Max unlockable is 8
		if (index < 8)
		{
			// Negative indices also pass the check above.
			return true;
		}
		return false;
	}
	
	public static eTrack GetRandomTrack()
	{
		// Random.Range with int arguments excludes the upper bound, giving 0 to 11, which is cast
		// straight to eTrack by integer value instead of being mapped through arTrackOrder.
		return ((eTrack)Random.Range(0, GetNbTracks()));
	}
	
	
	
	public static int GetCurrentTrackIndex()
	{
		// Position in arTrackOrder saved under CONST.KEY_TRACK_INDEX, with 0 passed as the
		// fallback; nothing clamps the value here.
		return PlayerPrefsExt.GetInt(CONST.KEY_TRACK_INDEX, 0);
	}
	
	public static int GetCurrentNumberInTrackName()
	{
		// Takes the digits after the underscore and relies on a six-character prefix such as
		// track_: for track_11 the start is 6 and the length 8 - 6 = 2, giving 11. A scene name in
		// another form can make Substring or int.Parse throw.
		return(int.Parse(Application.loadedLevelName.Substring(Application.loadedLevelName.IndexOf('_') + 1, Application.loadedLevelName.Length - 6)));
	}
	
	public static void SetUnlockedTrackIndex( int newTrack )
	{
		// -1 stands for no unlocked track, as HasAnyUnlockedTrack and CleanUnlockedTrackIndex
		// treat it.
		GAME_SETTINGS.LastUnlockedTrack = newTrack;
	}
	
	public static	int GetUnlockedTrackIndex()
	{
		return GAME_SETTINGS.LastUnlockedTrack;
	}
	
	
	public static	bool HasAnyUnlockedTrack() {
		// -1 is the value CleanUnlockedTrackIndex writes.
		return ( GAME_SETTINGS.LastUnlockedTrack != -1 );
	}
	
	public static	void CleanUnlockedTrackIndex() {
		GAME_SETTINGS.LastUnlockedTrack = -1;
	}
	
	public static void	SetCurrentTrackIndex(int	index)	{
		// Clamping to 0..12 keeps the saved value usable by GetCurrentTrack; for example 15 is
		// stored as 12, the parking position.
		index = Mathf.Clamp(index, 0, arTrackOrder.Length - 1);
		PlayerPrefsExt.SetInt(CONST.KEY_TRACK_INDEX, index);
	
	}
	
	public static int	GetTrackIndex(eTrack track)  {
		// Same search as GetTrackOrderIndex but reads arTrackOrder directly, and also returns 0
		// for a track it does not find.
		for (int i = 0; i < GetNbTracks(); ++i)
		{
			if (arTrackOrder[i]==track)	return i;
		}
		return 0;
	}
	
	public static	int GetProgressTotal()	{
		// The total is the 12-track count, which leaves out the thirteenth position.
		return GetNbTracks();
	}
	
	public static eTrack	GetCurrentTrack()	{
		// Maps the saved position to a track through arTrackOrder; GetTrackUnlockOrder clamps it,
		// so an out-of-range saved value still yields a track.
		return GetTrackUnlockOrder( GetCurrentTrackIndex() );

	}
	
	public static eTrack GetTrackFromSceneName(string trackName)
	{
		for (int index = 0; index < arTrackSceneName.Length; index++)
		{
			if (trackName == arTrackSceneName[index])
			{
				// The array position becomes the enum value: track_8 at position 1 returns
				// (eTrack)1.
				return (eTrack)index;
			}
		}
	
		// An unknown name falls back to albuquerque after the warning instead of throwing.
		Debug.LogWarning("Could not find track index of name " + trackName);
		return eTrack.albuquerque;
	}
	
	public static string GetSceneNameFromTrack(eTrack track)
	{
		return arTrackSceneName[(int)track];
	}

	public static sTrackAchievementData GetTrackAchievement( eTrack track )
	{
		// Does not turn eTrack.current into the selected track, unlike GetTrackSpec.
		return TRACK_SETTINGS[track].m_achievementData;
	}
	
	public static	void	InitTrackProperties( eTrack track, eGameDifficulty difficulty )
	{
		// GetTrackSpec turns eTrack.current into CONST.TRACK_TYPE, so callers may pass either a
		// concrete track or current; it looks the track up again for each field.
		CONST.HAS_HEADLIGHTS = GetTrackSpec(track).m_hasHeadLights;
    	CONST.LAP_COUNT = GetTrackSpec(track).m_lapCount;
		CONST.RACE_TIME = GetTrackSpec(track).m_raceTime;
		
		// Cup thresholds come from the per-difficulty spec, so the same track gets different point
		// targets at each difficulty.
		sTrackDiffSpec trackSpec = GetTrackDiffSpec(track, difficulty);
		
		CONST.BRONZE_CUP_PTS = trackSpec.m_bronzeCupPts;
		CONST.SILVER_CUP_PTS = trackSpec.m_silverCupPts;
		CONST.GOLDEN_CUP_PTS = trackSpec.m_goldCupPts;
	}
}
