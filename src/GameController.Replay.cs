using System.Collections;
using UnityEngine;

/// <summary>
/// The race's AI part and its highlight replay. In career and tournament races an AI car plays
/// back the recorded run REPLAYS holds for the track, the difficulty and its replay type (Leader,
/// unless CHEATS forces one): it drives along the track's checkpoints (AIPathController), starts
/// AI_START_GAP ahead of the player (a follower as far behind) with its run loaded and paused until
/// the start, and its final score, read before its replayer ends and clears the run, is the
/// opponent's score of the race. In the debug recording modes there is no AI: the player's car
/// starts where that AI would, and its run is written when the race ends (Recorder).
/// When the race is over, every car's Recorder plays its race back, seen from a ring of replay
/// cameras above the checkpoints between cinematic bars, until a key is pressed or the runs end
/// (EndOfReplay); then the results.
/// </summary>
public partial class GameController
{
	/// <summary>
	/// Distance along the start's heading between the player's start and the AI's.
	/// </summary>
	public const float AI_START_GAP = 12f;

	/// <summary>
	/// Height of the replay cameras above the checkpoints.
	/// </summary>
	public const float REPLAY_CAMERA_HEIGHT = 15f;

	private long m_aiFinalScore = 0;
	private ReplayCamera m_replayCamera = null;

	partial void CreateAI()
	{
		if( CHEATS.s_debugMode == eDebugMode.RecordingAI_Leader || CHEATS.s_debugMode == eDebugMode.RecordingAI_Follower )
		{
			float gap = ( CHEATS.s_debugMode == eDebugMode.RecordingAI_Leader ) ? AI_START_GAP : -AI_START_GAP;
			m_player.transform.position += m_player.transform.forward * gap;
			return;
		}

		if( GameManager.Instance.PlayMode != ePlayMode.playmode_career && GameManager.Instance.PlayMode != ePlayMode.playmode_tournament )
		{
			return;
		}

		ArrayList path = new ArrayList();
		foreach( GameObject point in Checkpoints )
		{
			path.Add( point.GetComponent<CheckPoint>() );
		}
		new GameObject( "AIPathController" ).AddComponent<AIPathController>().AddNewAIPath( path );

		GameObject aiCar = CAR_SPECS.CreateAICarPrefab();
		AICar ai = aiCar.GetComponent<AICar>();
		ai.m_replayType = ( CHEATS.s_forcedReplayType != eReplayType.None ) ? CHEATS.s_forcedReplayType : eReplayType.Leader;
		ai.m_difficulty = GAME_SETTINGS.GameDifficulty;
		ai.m_replayer.ReadReplay( ai.m_replayType );

		// Without a run for this track there is no one to race.
		if( ai.m_replayer.State != eRecorderState.state_playing )
		{
			Destroy( aiCar );
			return;
		}

		ai.m_replayer.SkipIdleFrames();
		ai.m_replayer.pause();
		aiCar.transform.position = ai.m_replayer.GetOffsetPlaybackSnapshotPosition( 0 );
		aiCar.transform.rotation = ai.m_replayer.GetCurrentPlaybackSnapshotRotation( false );

		m_aiFinalScore = ai.GetFinalReplayerTotalScore();
		m_ai = ai;
	}

	/// <summary>
	/// The highlight replay, endDelay after the race's end.
	/// </summary>
	private void StartReplay()
	{
		m_gameState = GameState.GameReplay;

		HUDController hud = HUDController.GetInstance();
		hud.HideAll();
		hud.ReplayUI.SetActiveRecursively( true );
		hud.ReplayUI.AddComponent<Cinematic>();

		CameraFollow.INSTANCE.enabled = false;

		ReplayCamera first = null;
		ReplayCamera previous = null;
		float nearest = float.MaxValue;
		foreach( GameObject point in Checkpoints )
		{
			GameObject cameraGO = new GameObject( "ReplayCamera_" + point.name );
			cameraGO.AddComponent<Camera>().enabled = false;
			cameraGO.transform.position = point.transform.position + Vector3.up * REPLAY_CAMERA_HEIGHT;
			ReplayCamera replayCamera = cameraGO.AddComponent<ReplayCamera>();

			if( previous != null )
			{
				previous.NextCamera = replayCamera;
				replayCamera.PreviousCamera = previous;
			}
			else
			{
				first = replayCamera;
			}
			previous = replayCamera;

			float distance = Vector3.Distance( cameraGO.transform.position, m_player.transform.position );
			if( distance < nearest )
			{
				nearest = distance;
				m_replayCamera = replayCamera;
			}
		}
		previous.NextCamera = first;
		first.PreviousCamera = previous;

		foreach( carBase car in GetCars() )
		{
			if( car != null )
			{
				car.GetComponent<Rigidbody>().isKinematic = true;
				car.recRef.startPlayback();
			}
		}

		EndOfReplay endOfReplay = gameObject.AddComponent<EndOfReplay>();
		endOfReplay.targetListener = gameObject;
		endOfReplay.targetMessage = "EndReplay";

		StartCoroutine( FollowReplay() );
	}

	/// <summary>
	/// Each frame of the replay the main camera cuts to the next replay camera once that one is
	/// nearer the player's car, and looks at the car.
	/// </summary>
	private IEnumerator FollowReplay()
	{
		Transform mainCamera = CameraFollow.INSTANCE.transform;
		while( m_gameState == GameState.GameReplay )
		{
			m_replayCamera = m_replayCamera.GetClosestCamera( m_player.transform, true );
			mainCamera.position = m_replayCamera.transform.position;
			mainCamera.LookAt( m_player.transform );
			yield return null;
		}
	}

	/// <summary>
	/// EndOfReplay's message, once for the replay (a key, or the first run to end): the runs stop,
	/// the bars go, the HUD holds the AI's final score and the results follow.
	/// </summary>
	private void EndReplay()
	{
		if( m_gameState != GameState.GameReplay )
		{
			return;
		}

		foreach( carBase car in GetCars() )
		{
			if( car != null )
			{
				car.recRef.stopPlayBack();
			}
		}

		HUDController hud = HUDController.GetInstance();
		hud.ReplayUI.GetComponent<Cinematic>().DoWideOut();
		if( m_ai != null )
		{
			hud.OpponentScoreText.Text = m_aiFinalScore.ToString();
		}

		EndRace();
	}
}
