using System.Collections;
using UnityEngine;
using dfs;

/// <summary>
/// The race's controller, one in each track scene (GetInstance). It holds the track's point lists
/// (Checkpoints, LapPointList, IntroPointList, SpawnPointList: GameObjects in track order, the
/// children of the scene's "CheckPoints", "LapPoints", "IntroPoints" and "SpawnPoints"), the race
/// state (GameCurrentState) and the cars, and passes the race events it is sent (OnGameStart,
/// OnGamePause, OnGameResume, OnGameEnd) on to the cars and the HUD.
/// The race: GameWaiting until the HUD's view is up and the cars are built, then the intro flies the
/// camera through the intro points (GameIntro; a touch skips it) and sends StartSequence1, which
/// shows the HUD and starts its countdown (GameCountDown); the countdown's end sends OnGameStart
/// (GameRunning); the last lap (carController) or the clock running out ends it (GameFinished), and
/// endDelay seconds later the highlight replay plays (GameReplay), then UpdateScore fills SESSION
/// (GameEnding) and race_results loads.
/// The AI part (GameController.Replay.cs) and the online part (GameController.Online.cs) fill the
/// partial methods below.
/// </summary>
public partial class GameController : MonoBehaviour
{
	/// <summary>
	/// Points of the time bonus for each second left on the clock when the last lap is done.
	/// </summary>
	public const int TIME_BONUS_PER_SECOND = 100;

	/// <summary>
	/// Points taken off for each percent of damage.
	/// </summary>
	public const int DMG_PENALTY_PER_PERCENT = 100;

	/// <summary>
	/// The race's cash gain is its total score over this.
	/// </summary>
	public const int SCORE_PER_CASH = 50;

	private static GameController instance = null;

	public ArrayList Checkpoints = new ArrayList();
	public ArrayList LapPointList = new ArrayList();
	public ArrayList IntroPointList = new ArrayList();
	public ArrayList SpawnPointList = new ArrayList();

	/// <summary>
	/// Seconds the finished race goes on (the cars coast, the HUD shows the end) before the results.
	/// </summary>
	public float endDelay = 3f;

	private GameState m_gameState = GameState.GameWaiting;

	private carController m_player = null;
	private AICar m_ai = null;
	private carRemote m_remoteCar = null;

	// Seconds the race has run (scaled time, as the HUD's clock counts).
	private float m_raceTime = 0f;
	private bool m_isEnding = false;

	// The AI car and its replayer (GameController.Replay.cs), made in the modes that race the AI.
	partial void CreateAI();

	// The online opponent's car (GameController.Online.cs), made in multiplayer.
	partial void CreateRemoteCar();

	// Tells the online opponent (GameController.Online.cs): skip_intro, resume_game, replay_done.
	partial void SendRequest( eMessageTag tag );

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
		// The game runs at double speed.
		Time.timeScale = 2;
	}

	private void OnDestroy()
	{
		if( instance == this )
		{
			instance = null;
		}
	}

	private IEnumerator Start()
	{
		// The track's materials take the device class's texture quality; track_N is track N.
		foreach( GameObject go in FindObjectsOfType( typeof( GameObject ) ) )
		{
			GameObject root = go;
			if( root.transform.parent == null )
			{
				TRACKS_QUALITY.ApplyTrackQuality( ref root, TRACKS.GetCurrentNumberInTrackName() );
			}
		}
		FindTrackPoints();

		// The cars read the HUD's texts and controls as they start.
		while( HUDController.GetInstance() == null || HUDController.GetInstance().ComboController == null )
		{
			yield return null;
		}

		CreateCars();

		gameObject.AddComponent<GameIntro>();
	}

	private void Update()
	{
		if( m_gameState != GameState.GameRunning )
		{
			return;
		}

		m_raceTime += Time.deltaTime;

		if( HUDController.GetInstance().Timer.IsTimeUp )
		{
			SendMessage( "OnGameEnd", new GameEvent( GameEvent.TIME_UP ) );
		}
	}

	#region Track

	private void FindTrackPoints()
	{
		AddChildren( "CheckPoints", Checkpoints );
		AddChildren( "LapPoints", LapPointList );
		AddChildren( "IntroPoints", IntroPointList );
		AddChildren( "SpawnPoints", SpawnPointList );

		// Each checkpoint knows its neighbours, and the track's direction there runs from the one
		// before it to the one after it.
		int count = Checkpoints.Count;
		for( int i = 0; i < count; ++i )
		{
			CheckPoint checkPoint = ( (GameObject)Checkpoints[ i ] ).GetComponent<CheckPoint>();
			checkPoint.prevCheckpoint = ( (GameObject)Checkpoints[ ( i + count - 1 ) % count ] ).GetComponent<CheckPoint>();
			checkPoint.nextCheckPoint = ( (GameObject)Checkpoints[ ( i + 1 ) % count ] ).GetComponent<CheckPoint>();

			Vector3 direction = checkPoint.nextCheckPoint.transform.position - checkPoint.prevCheckpoint.transform.position;
			checkPoint.trackDirection = new Vector3( direction.x, 0f, direction.z ).normalized;
		}
	}

	private void AddChildren( string parentName, ArrayList list )
	{
		list.Clear();
		GameObject parent = GameObject.Find( parentName );
		if( parent == null )
		{
			return;
		}

		foreach( Transform child in parent.transform )
		{
			list.Add( child.gameObject );
		}
	}

	#endregion

	#region Cars

	private void CreateCars()
	{
		GameObject playerCar = CAR_SPECS.CreatePlayerCarPrefab();
		if( SpawnPointList.Count > 0 )
		{
			Transform spawn = ( (GameObject)SpawnPointList[ 0 ] ).transform;
			playerCar.transform.position = spawn.position;
			playerCar.transform.rotation = spawn.rotation;
		}
		m_player = playerCar.GetComponent<carController>();

		// The chase camera waits for the intro; StartSequence1 turns it on.
		CameraFollow.INSTANCE.enabled = false;

		if( GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer )
		{
			CreateAI();
		}
		else
		{
			CreateRemoteCar();
		}
	}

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
	/// The player's car, the AI's and the online opponent's; a car the race does not have is null.
	/// </summary>
	private carBase[] GetCars()
	{
		return new carBase[] { GetPlayer(), GetAI(), GetRemoteCar() };
	}

	/// <summary>
	/// Puts the player back, stopped, on the spawn point nearest to it, facing the way the point
	/// faces.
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
		player.GetComponent<Rigidbody>().velocity = Vector3.zero;
		player.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
	}

	#endregion

	#region Race events

	/// <summary>
	/// The intro is over (GameIntro): the chase camera follows the car, the HUD shows and counts
	/// down.
	/// </summary>
	private void StartSequence1()
	{
		m_gameState = GameState.GameCountDown;

		CameraFollow.INSTANCE.enabled = true;

		HUDController.GetInstance().ShowHUD();
		HUDController.GetInstance().StartCountDown();
	}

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

	/// <summary>
	/// The last lap is done (GAME_FINISHED, from the player's car) or the clock ran out (TIME_UP,
	/// whose HUD message the clock has shown): the race runs on for endDelay, then the highlight
	/// replay (GameController.Replay.cs) and the results.
	/// </summary>
	private void OnGameEnd( GameEvent evt )
	{
		if( m_isEnding )
		{
			return;
		}
		m_isEnding = true;

		m_gameState = GameState.GameFinished;
		Notify( "OnGameEnd", evt );

		if( evt.type == GameEvent.GAME_FINISHED )
		{
			HUDController.GetInstance().OnGameFinished();
		}

		Invoke( "StartReplay", endDelay );
	}

	private void EndRace()
	{
		UpdateScore( GameEvent.GAME_FINISHED );
		CleanUpLevel();

		StartCoroutine( LevelLoading.INSTANCE.LoadLevelByName( eGameState.gamestate_race_results ) );
	}

	private void Notify( string message, GameEvent evt )
	{
		foreach( carBase car in GetCars() )
		{
			if( car != null )
			{
				car.SendMessage( message, evt, SendMessageOptions.DontRequireReceiver );
			}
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

		foreach( carBase car in GetCars() )
		{
			if( car != null )
			{
				car.enabled = false;
			}
		}
	}

	/// <summary>
	/// The race's end (GAME_FINISHED, or PRACTICE_END when a practice is left): its record and
	/// statistics go to SESSION for the result screen. The record is the drift score plus the time
	/// bonus less the damage penalty; the gain is the cash it earns.
	/// </summary>
	public void UpdateScore( string eventType )
	{
		m_gameState = GameState.GameEnding;

		HUDController hud = HUDController.GetInstance();
		ComboController combo = hud.ComboController;
		carController player = GetPlayer();
		int damage = Mathf.RoundToInt( Mathf.Clamp01( player.Damage ) * 100f );
		int timeLeft = Mathf.CeilToInt( hud.Timer.TimeLeft );

		SESSION.Reset();

		SESSION.STAT.TIME_LEFT = timeLeft;
		SESSION.STAT.VEHCLE_DMG = damage;
		SESSION.STAT.BEST_COMBO = combo.BestCombo;
		SESSION.STAT.TOP_SPEED = player.topSpeed;
		SESSION.STAT.LONGEST_DRIFT = combo.LongestDrift;
		SESSION.STAT.OFF_TRACK = player.offtrackCount;
		SESSION.STAT.TOTAL_DRIFT_LEN = combo.TotalDrift;
		SESSION.STAT.PLAY_TIME = Mathf.RoundToInt( m_raceTime );
		SESSION.STAT.RACE_TIME = Mathf.RoundToInt( m_raceTime );

		SESSION.RECORD.RACE_RESULT = combo.TotalPoints;
		if( eventType != GameEvent.PRACTICE_END )
		{
			SESSION.RECORD.TIME_BONUS = timeLeft * TIME_BONUS_PER_SECOND;
			SESSION.RECORD.DMG_PENALTY = -damage * DMG_PENALTY_PER_PERCENT;
		}
		SESSION.RECORD.TOTAL_SCORE = System.Math.Max( 0L, SESSION.RECORD.RACE_RESULT + SESSION.RECORD.TIME_BONUS + SESSION.RECORD.DMG_PENALTY );
		SESSION.RECORD.GAIN = (int)( SESSION.RECORD.TOTAL_SCORE / SCORE_PER_CASH );

		// The opponent's score is the one its car showed on the HUD.
		if( GameManager.Instance.IsPlaymodeWithOpponent() )
		{
			long.TryParse( hud.OpponentScoreText.Text, out SESSION.STAT.OPPONENT_SCORE );
			SESSION.STAT.PLAYER_WON = SESSION.RECORD.TOTAL_SCORE >= SESSION.STAT.OPPONENT_SCORE;
		}

		SESSION.VALID = true;
	}

	#endregion

	#region Online

	public void SendSkipIntroRequest()
	{
		SendRequest( eMessageTag.skip_intro );
	}

	public void SendResumeRequest()
	{
		SendRequest( eMessageTag.resume_game );
	}

	public void SendReplayDoneRequest()
	{
		SendRequest( eMessageTag.replay_done );
	}

	#endregion
}
