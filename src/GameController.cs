using System.Collections;
using UnityEngine;
using dfs;

/// <summary>
/// The race's controller, one in each track scene (GetInstance). It holds the track's point lists
/// (Checkpoints, LapPointList, IntroPointList: GameObjects in track order), the race state
/// (GameCurrentState) and the cars, and passes the race events it is sent (OnGameStart,
/// OnGamePause, OnGameResume, OnGameEnd) on to the cars and the HUD.
/// </summary>
public partial class GameController : MonoBehaviour
{
	private static GameController instance = null;

	public ArrayList Checkpoints = new ArrayList();
	public ArrayList LapPointList = new ArrayList();
	public ArrayList IntroPointList = new ArrayList();
	public ArrayList SpawnPointList = new ArrayList();

	private GameState m_gameState = GameState.GameWaiting;

	private carController m_player = null;
	private AICar m_ai = null;
	private carRemote m_remoteCar = null;

	public static GameController GetInstance()
	{
		return instance;
	}

	public GameState GameCurrentState
	{
		get { return m_gameState; }
		set { m_gameState = value; }
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if( instance == this )
		{
			instance = null;
		}
	}

	#region Cars

	public carController GetPlayer()
	{
		if( m_player == null )
		{
			m_player = FindObjectOfType<carController>();
		}
		return m_player;
	}

	public AICar GetAI()
	{
		if( m_ai == null )
		{
			m_ai = FindObjectOfType<AICar>();
		}
		return m_ai;
	}

	public carRemote GetRemoteCar()
	{
		if( m_remoteCar == null )
		{
			m_remoteCar = FindObjectOfType<carRemote>();
		}
		return m_remoteCar;
	}

	/// <summary>
	/// Puts the player back on the spawn point nearest to it, facing the way the point faces.
	/// </summary>
	public void ResetToNearestSpawnPoint()
	{
		carController player = GetPlayer();
		if( player == null || SpawnPointList.Count == 0 )
		{
			return;
		}

		Transform nearest = null;
		float nearestDistance = float.MaxValue;
		foreach( GameObject point in SpawnPointList )
		{
			float distance = ( point.transform.position - player.transform.position ).sqrMagnitude;
			if( distance < nearestDistance )
			{
				nearestDistance = distance;
				nearest = point.transform;
			}
		}

		player.transform.position = nearest.position;
		player.transform.rotation = nearest.rotation;
	}

	#endregion

	#region Race events

	private void OnGameStart( GameEvent evt )
	{
		m_gameState = GameState.GameRunning;
		Notify( "OnGameStart", evt );
	}

	/// <summary>
	/// The state changes before the others hear of it, so the pause menu sees the game paused.
	/// </summary>
	private void OnGamePause( GameEvent evt )
	{
		m_gameState = GameState.GamePaused;
		Notify( "OnGamePause", evt );
	}

	private void OnGameResume( GameEvent evt )
	{
		m_gameState = GameState.GameRunning;
		Notify( "OnGameResume", evt );
	}

	private void OnGameEnd( GameEvent evt )
	{
		m_gameState = GameState.GameFinished;
		Notify( "OnGameEnd", evt );
	}

	private void Notify( string message, GameEvent evt )
	{
		if( GetPlayer() != null )
		{
			m_player.SendMessage( message, evt, SendMessageOptions.DontRequireReceiver );
		}

		if( GetAI() != null )
		{
			m_ai.SendMessage( message, evt, SendMessageOptions.DontRequireReceiver );
		}

		if( GetRemoteCar() != null )
		{
			m_remoteCar.SendMessage( message, evt, SendMessageOptions.DontRequireReceiver );
		}

		if( HUDController.GetInstance() != null )
		{
			HUDController.GetInstance().SendMessage( message, evt, SendMessageOptions.DontRequireReceiver );
		}
	}

	/// <summary>
	/// Before leaving the race: game speed back to normal and the cars stop.
	/// </summary>
	public void CleanUpLevel()
	{
		Time.timeScale = 2;

		if( GetPlayer() != null )
		{
			m_player.enabled = false;
		}

		if( GetAI() != null )
		{
			m_ai.enabled = false;
		}

		if( GetRemoteCar() != null )
		{
			m_remoteCar.enabled = false;
		}
	}

	/// <summary>
	/// The race's end with this event; filling SESSION from the race comes with the race flow.
	/// </summary>
	public void UpdateScore( string eventType )
	{
		m_gameState = GameState.GameEnding;
	}

	#endregion

	#region Online

	// The messages to the other player come with the online game (OnlineConnectionManager); offline
	// there is no one to tell.

	public void SendSkipIntroRequest()
	{
	}

	public void SendResumeRequest()
	{
	}

	public void SendReplayDoneRequest()
	{
	}

	#endregion
}
