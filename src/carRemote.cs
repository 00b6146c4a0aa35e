/*
 * Shows a networked opponent car by applying received state instead of simulating it.
 * ReceiveMessage and ReceiveNetworkTransform pass JSON text to SyncRemotePlayer, which builds a
 * snapShot, shifts it into the static currentSnap/prevSnap pair, measures the time between packets
 * and updates the opponent score. Update then moves the car toward the latest snapshot and copies
 * its engine, slide, steer and gear values, while FixedUpdate only animates wheels and bumpers.
 * The buffered CustomInterpolation path runs only when USE_INTERPOLATION is true, and
 * SyncRemotePlayer sets it to false on every message.
 */
using UnityEngine;
using System.Collections;
using System;
using Sfs2X.Entities;
using dfs;

public class carRemote : carBase 
{
	#region publicVars
	static bool  USE_INTERPOLATION = false;
	public InterpolationMode mode;
	public Vector3 lastVelocity = Vector3.zero;
	#endregion
	#region smartFox
	private ConnectionManager connector; //Temporary put on controller
	
	/// <summary>
	/// Static, so all carRemote instances share them; each message moves currentSnap into prevSnap.
	/// </summary>
	static snapShot currentSnap;
	static snapShot prevSnap;
	
	/// <summary>
	/// Set in Awake to the most recently awakened carRemote.
	/// </summary>
	static carRemote instance;
	#endregion
	#region supportVars
	Transform m_tras;
	float m_lastMotorSpeed;
	long  m_lastScoreUpdate;
	HUDController m_hudController;
	static float SYNC_FACTOR = 5;
	
	double lastSyncTime;
	double transmitTime;
	/// <summary>
	/// Counts received snapshots, clamped at 2; NonInterpolation waits until it reaches 2.
	/// </summary>
	int stateCount;
	Vector3 lastFixedPosition;
	bool running;
	int statesCount;
	int packCount;
	#endregion
	
	void Awake()
	{
		instance = this;
		m_lastScoreUpdate = 0;
		m_tras = transform;
		gameObject.name = this.GetType().ToString(); // DebugPNL Related
	}
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		m_hudController = HUDController.GetInstance();
		running = true;
		connector = FindObjectOfType(typeof(ConnectionManager)) as ConnectionManager;
		lastFixedPosition = transform.position;
	}
	
	private void OnGameStart(DMEvent evt)
	{
		recRef.startRecording();
	}
	
	private void OnGameEnd(DMEvent evt)
	{
		recRef.stopRecording();
		if (QUALITY_SPECS.HasSkidMarks(true) == true)
		{
			skid.MaxMarks = QUALITY_SPECS.GetSkidMarkQuantity(true, true);
		}
	}
	
	virtual public void FixedUpdate () 
	{
		if (Time.timeScale == 0) 
		{
			return;	
		}
		
		this.updateWheels();
		this.updateBumpers();
	}
	
	void Update()
	{
		if (m_gameController.GameCurrentState == GameState.GameEnding || m_gameController.GameCurrentState == GameState.GameReplay)
		{
			return;
		}
		
		if (USE_INTERPOLATION && CONST.MM_TYPE == eMMType.online)
		{
			CustomInterpolation();
		}
		else
		{
			NonInterpolation();
		}
	}
	
	void NonInterpolation()
	{
		if (stateCount < 2)
		{
			return;
		}
		
		if (currentSnap != null)
		{
			if (m_gameController.GameCurrentState == GameState.GameRunning || m_gameController.GameCurrentState == GameState.GameReplay)
			{
				// Timestamps are in milliseconds, so t is the packet interval in seconds: packets
				// 100 ms apart give t = 0.1, covering 10% of the remaining gap each frame. In
				// other states the car jumps straight to the snapshot.
				float t = (float) (transmitTime/1000);
				m_tras.rotation = Quaternion.Slerp(m_tras.rotation, currentSnap.rot(), t) ;
				
				m_tras.position = Vector3.Lerp(m_tras.position, currentSnap.pos(), t);
			}
			else
			{
				transform.rotation = currentSnap.rot();
				transform.position = currentSnap.pos();
			}
			
			AdjustMotorValues(currentSnap);
		}
	}
	
	void AdjustMotorValues(snapShot snap)
	{
		SpeedLast	=	m_lastMotorSpeed;
		
		SpeedCurrent 	= snap.motorSpeed ;
		
		MySpeed =	snap.carSpeed;	
		
		SlideSpeed		=	snap.slideSpeed;
		Steer			=	snap.steer;
		
		
		int curGear = GearCurrent;
		GearCurrent		=	snap.gear;
		// A gear change plays the shift sound; the turbo sound is added only for an upshift with
		// rising engine speed.
		if (curGear != GearCurrent)
		{
			this.carSounds.PlayGearUp();

			if (SpeedCurrent > m_lastMotorSpeed && curGear < GearCurrent)
			{
				carSounds.PlayDelayedTurbo();
			}
				
		}
			

		// Kept so the next snapshot's SpeedLast is this snapshot's engine speed.
		this.m_lastMotorSpeed	=	this.SpeedCurrent;

	}
	#region extVariables
	public void ReceiveMessage(string str)
	{
		try
		{
			SyncRemotePlayer(str);
		}
		catch(Exception ex)
		{
			Debug.Log(ex.Message);
		}
	}

	public void ReceiveNetworkTransform(string str, double timeStamp)
	{
		// currentTime only moves forward; an older timestamp leaves it unchanged.
		if (timeStamp > currentTime) // when in a gap not get
		{	
			currentTime = timeStamp;
		}
		
		SyncRemotePlayer(str);
	}

	public enum InterpolationMode
	{
		INTERPOLATION,
		EXTRAPOLATION
	}
	
	/// <summary>
	/// Newest state at index 0; ReceivedTransform shifts older ones toward the end and drops the
	/// oldest beyond 20.
	/// </summary>
	NetworkTransform[] bufferedStates = new NetworkTransform[20];
	
	double interpolationBackTime = 200;
	float extrapolationForwardTime = 1000f;
	double currentTime;
	
	void CustomInterpolation()
	{
		if (!running) return;
		if (statesCount < 2) return; //Needs at least 2 
		// Rendering trails the newest known time by interpolationBackTime ms, chosen by
		// UpdateValues from the average ping.
		double interpolationTime = currentTime - interpolationBackTime;
		
		UpdateValues();
		
		AdjustMotorValues(currentSnap);
		
		//Interpolation mode
		if(mode == InterpolationMode.INTERPOLATION && bufferedStates[0].TimeStamp > interpolationTime)
		{
			for(int i = 0; i < statesCount; i++)
			{
				// Finds the newest state at or before the render time, or the oldest buffered one;
				// its newer neighbour is at i - 1. Example: lhs at 1000, rhs at 1100 and render
				// time 1050 give t = 0.5.
				if(bufferedStates[i].TimeStamp <= interpolationTime || i == statesCount - 1)
				{
					NetworkTransform rhs = bufferedStates[Mathf.Max(i -1, 0)];
					NetworkTransform lhs = bufferedStates[i];
					double length = rhs.TimeStamp - lhs.TimeStamp; //delta
					float t = 0f;
					
					if(length > 0.0001)
					{
						t = (float)((interpolationTime - lhs.TimeStamp) / length);
					}
					
					m_tras.position = Vector3.Lerp(lhs.Position, rhs.Position, t);
					m_tras.rotation = Quaternion.Slerp(lhs.Rotation, rhs.Rotation, t);
					return;
				}
			}
		}
		else
		{
			
			// When the newest state is already older than the render time, position is
			// extrapolated from the last two states' direction and speed, e.g. 5 units in 0.1 s
			// gives 50 units/s.
			float deltaTimeBetweenLatestPacketAndLocalTime = Convert.ToSingle(currentTime - bufferedStates[0].TimeStamp) / 1000;
			
			if(mode == InterpolationMode.EXTRAPOLATION && deltaTimeBetweenLatestPacketAndLocalTime < extrapolationForwardTime && statesCount > 1)
			{
				//Extrapolate
				Vector3 positionBeforeMove = bufferedStates[0].Position - bufferedStates[1].Position;
				float distanceBeforeMove = Vector3.Distance(bufferedStates[0].Position, bufferedStates[1].Position );
				float timeTaken = Convert.ToSingle(bufferedStates[0].TimeStamp - bufferedStates[1].TimeStamp) / 1000;
					
				// Zero distance or time would make the speed division meaningless, so the newest
				// state is applied directly.
				if(Mathf.Approximately(distanceBeforeMove, 0f) || Mathf.Approximately(timeTaken, 0f))
				{
					//The time and distance returned zero, probably we got some bad packets
					m_tras.position = bufferedStates[0].Position;
					m_tras.rotation = bufferedStates[0].Rotation;
					return;
				}
				
				float speedBeforeMove = distanceBeforeMove / timeTaken;
				
				positionBeforeMove = positionBeforeMove.normalized; //Velocity = Direction * Speed
				
				Vector3 extraPolatedPosition = (bufferedStates[0].Position + positionBeforeMove * deltaTimeBetweenLatestPacketAndLocalTime * speedBeforeMove);
				//Position = Direction * distance Travelled
			
				// A sort of a correction...
				
				m_tras.position = Vector3.Lerp(m_tras.position, extraPolatedPosition, Time.deltaTime * speedBeforeMove);
			}
			else
			{
				//Snap movement
				m_tras.position = bufferedStates[0].Position;
			}
			
			m_tras.rotation = bufferedStates[0].Rotation;
			
		}
	}
	
	private void ReceivedTransform(NetworkTransform ntransform)
	{
		for(int i = bufferedStates.Length - 1; i >= 1; i--)
		{
			bufferedStates[i] = bufferedStates[i-1]; //something in queue
		}
		
		bufferedStates[0] = ntransform;
		
		// Counts up to the buffer length; the loop below only logs when a newer slot holds an
		// older timestamp.
		statesCount = Mathf.Min(statesCount + 1, bufferedStates.Length);
		
		for(int i = 0; i < statesCount - 1; i++)
		{
			if(bufferedStates[i].TimeStamp < bufferedStates[i+1].TimeStamp)
			{
				Debug.Log("State inconsistent");
			}
		}
	}
	
	void SyncRemotePlayer(string str)
	{
		try
		{	
			snapShot snap = new snapShot();
			Hashtable netTransformHash = snap.DeserializedJSON(str);
			
			double timeStamp;
			// TryParse leaves 0 when the field is missing or not a number; the same holds for the
			// velocity fields.
			double.TryParse(netTransformHash["timestamp"] as string, out timeStamp);
				USE_INTERPOLATION = false;
			
			//Processes Velocity Data for full network synchronization
			float vx = 0; 
			float vy = 0;
			float vz = 0;
			float.TryParse(netTransformHash["vx"] as string, out vx);
			float.TryParse(netTransformHash["vy"] as string, out vy);
			float.TryParse(netTransformHash["vz"] as string, out vz);
			lastVelocity = new UnityEngine.Vector3(vx, vy, vz);
			
			//Apply
			prevSnap			= currentSnap;
			currentSnap			= snap;
			
			// The interval to the previous packet drives the lerp factor in NonInterpolation; the
			// first packet measures from 0.
			transmitTime		= timeStamp - lastSyncTime;
			lastSyncTime 		= timeStamp;
			
			// The opponent score text is only rewritten when the score changes.
			if (m_lastScoreUpdate != currentSnap.score)
			{
				hudController.OpponentScoreText.Text = currentSnap.score.ToString();
			}
			m_lastScoreUpdate = currentSnap.score;
			
			stateCount++;
			stateCount = Mathf.Clamp(stateCount, 0, 2);
		
		}
		catch(Exception ex )
		{
			Debug.Log ( ex.Message);
		}
	}

	// Late Update
	public override void LateUpdate()
	{
		base.LateUpdate();
		UpdateEffects();
	}
	
	void UpdateValues()
	{
		double ping = TimeManager.Instance.AveragePing;
		// Ping is rounded up to a step: an average of 150 ms gives a 200 ms back time, and 600 or
		// more gives 1000.
		if(ping < 50)
		{
			interpolationBackTime = 50;
		}
		else if(ping < 100)
		{
			interpolationBackTime = 100; 
		}
		else if(ping < 200)
		{
			interpolationBackTime = 200;
		}
		else if(ping < 400)
		{
			interpolationBackTime = 400;
		}
		else if(ping < 600)
		{
			interpolationBackTime = 600;
		}
		else
		{
			interpolationBackTime = 1000;
		}
	}

	#endregion
	
	public override bool IsOpponent()
	{
		return true;
	}
	
}
