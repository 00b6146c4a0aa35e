using System.Collections;
using UnityEngine;

/// <summary>
/// Holds what the online game knows of the other player: the user info it sent
/// (m_remoteUserData, see PlayerProfile.GetMMSerializedData) and the values read from it.
/// USE_LOOP_BACK lets a player race against its own messages (for testing alone).
/// </summary>
public class ConnectionManager : MonoBehaviour
{
	public static bool USE_LOOP_BACK = false;

	private static ConnectionManager instance = null;

	public Hashtable m_remoteUserData = new Hashtable();

	/// <summary>
	/// Made on first use and kept across scene loads.
	/// </summary>
	public static ConnectionManager INSTANCE
	{
		get
		{
			if( instance == null )
			{
				GameObject go = new GameObject( "ConnectionManager" );
				instance = go.AddComponent<ConnectionManager>();
				DontDestroyOnLoad( go );
			}
			return instance;
		}
	}

	public string RemotePlayerName
	{
		get { return GetValue( "name" ); }
	}

	/// <summary>
	/// The host's lap count, which both players race.
	/// </summary>
	public int RaceLapCount
	{
		get
		{
			int laps = 0;
			int.TryParse( GetValue( "lap_count" ), out laps );
			return laps;
		}
	}

	private string GetValue( string key )
	{
		if( m_remoteUserData == null || m_remoteUserData[ key ] == null )
		{
			return string.Empty;
		}
		return m_remoteUserData[ key ].ToString();
	}
}
