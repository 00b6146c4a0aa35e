using System.Collections;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// Holds what the online game knows of the other player: the user info it sent
/// (m_remoteUserData, see PlayerProfile.GetMMSerializedData) and the values read from it, and passes
/// the race's messages (eMessageTag) between the two players through the game room's extension on
/// OnlineConnectionManager's connection. Each message goes to both users of the room with the
/// sender's id; USE_LOOP_BACK lets a player race against its own messages (for testing alone).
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

	/// <summary>
	/// Starts taking the other player's race messages. OnlineConnectionManager drops its listeners
	/// when the track loads, so the race adds its own.
	/// </summary>
	public void Listen()
	{
		OnlineConnectionManager.INSTANCE.Connection.AddEventListener( SFSEvent.EXTENSION_RESPONSE, new EventListenerDelegate( OnExtensionResponse ) );
	}

	/// <summary>
	/// Sends one race message, named by its tag, with its payload to the game room.
	/// </summary>
	public void SendRequest( eMessageTag tag, string payload )
	{
		SmartFox smartFox = OnlineConnectionManager.INSTANCE.Connection;
		if( !smartFox.IsConnected || smartFox.LastJoinedRoom == null )
		{
			return;
		}
		ISFSObject obj = new SFSObject();
		obj.PutUtfString( eMessageKeys.payload.ToString(), payload );
		smartFox.Send( new ExtensionRequest( tag.ToString(), obj, smartFox.LastJoinedRoom ) );
	}

	/// <summary>
	/// The other player's car (transform_update) goes to the remote car, its intro skip and replay
	/// end to this race's. Its resume_game needs nothing here: a paused game takes no messages
	/// (OnlineConnectionManager takes them in FixedUpdate, which a paused game doesn't run).
	/// </summary>
	private void OnExtensionResponse( BaseEvent evt )
	{
		ISFSObject dt = (ISFSObject)evt.Params[ "params" ];
		if( dt.GetInt( "id" ) == OnlineConnectionManager.INSTANCE.Connection.MySelf.Id && !USE_LOOP_BACK )
		{
			return;
		}
		string payload = dt.GetSFSObject( "data" ).GetUtfString( eMessageKeys.payload.ToString() );
		GameController controller = GameController.GetInstance();
		string cmd = (string)evt.Params[ "cmd" ];

		if( cmd == eMessageTag.transform_update.ToString() )
		{
			if( controller != null && controller.GetRemoteCar() != null )
			{
				Hashtable snap = MiniJsonExtensions.hashtableFromJson( payload );
				double timeStamp = 0;
				double.TryParse( snap[ "timestamp" ] as string, out timeStamp );
				controller.GetRemoteCar().ReceiveNetworkTransform( payload, timeStamp );
			}
		}
		else if( cmd == eMessageTag.skip_intro.ToString() )
		{
			// The other player skipped the intro: this one starts its countdown too.
			GameIntro intro = FindObjectOfType<GameIntro>();
			if( intro != null )
			{
				intro.SendMessage( "SkipIntro" );
			}
		}
		else if( cmd == eMessageTag.replay_done.ToString() )
		{
			// The other player left the replay: this one's replay ends too.
			EndOfReplay endOfReplay = FindObjectOfType<EndOfReplay>();
			if( endOfReplay != null )
			{
				endOfReplay.Skip();
			}
		}
	}
}
