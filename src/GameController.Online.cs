using System.Collections;
using UnityEngine;

/// <summary>
/// The race's online part: the other player's car (a carRemote built through CAR_SPECS from the user
/// info it sent), the player's car sent to the other player as snapShot JSON every
/// TRANSFORM_UPDATE_INTERVAL, and the race's messages to it (skip_intro, resume_game, replay_done),
/// all through ConnectionManager.
/// </summary>
public partial class GameController
{
	/// <summary>
	/// Seconds of game time between two snapshots of the player's car: carRemote moves toward the
	/// newest one by the gap between their stamps, in ms over 1000, each frame (20% for 200 ms).
	/// </summary>
	public const float TRANSFORM_UPDATE_INTERVAL = 0.2f;

	partial void CreateRemoteCar()
	{
		if( CONST.MM_TYPE != eMMType.online )
		{
			return;
		}

		Hashtable data = ConnectionManager.INSTANCE.m_remoteUserData;
		CarCostume costume = new CarCostume();
		costume.bodyKit = int.Parse( (string)data[ "car_body_kit" ] );
		costume.wheel = int.Parse( (string)data[ "car_wheel" ] );
		costume.windowColor = int.Parse( (string)data[ "car_window_tint" ] );
		costume.spoiler = int.Parse( (string)data[ "car_spoiler" ] );
		eCarType carType = CAR_SPECS.GetCarUnlockOrder( int.Parse( (string)data[ "car_index" ] ) );

		// It waits at the player's start until the other player's snapshots move it.
		GameObject remote = CAR_SPECS.CreateRemoteCarPrefab( carType, costume, int.Parse( (string)data[ "car_color" ] ) );
		remote.transform.position = m_player.transform.position;
		remote.transform.rotation = m_player.transform.rotation;
		m_remoteCar = remote.GetComponent<carRemote>();

		ConnectionManager.INSTANCE.Listen();
		InvokeRepeating( "SendTransformUpdate", 0f, TRANSFORM_UPDATE_INTERVAL );
	}

	partial void SendRequest( eMessageTag tag )
	{
		if( CONST.MM_TYPE == eMMType.online )
		{
			ConnectionManager.INSTANCE.SendRequest( tag, string.Empty );
		}
	}

	/// <summary>
	/// The player's car as the other player's carRemote takes it (ReceiveNetworkTransform), until the
	/// race's replay.
	/// </summary>
	private void SendTransformUpdate()
	{
		if( m_gameState == GameState.GameEnding || m_gameState == GameState.GameReplay )
		{
			return;
		}
		snapShot snap = m_player.recRef.GetSnapshot();
		ConnectionManager.INSTANCE.SendRequest( eMessageTag.transform_update, MiniJsonExtensions.toJson( snap.SerializedJSON() ) );
	}
}
