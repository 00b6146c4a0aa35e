/*
 * Drives the local player's car: Start reads tuning from CONST and CAR_SPECS, FixedUpdate
 * dispatches per-step work by game state, and LateUpdate reads steering, tracks wrong-way driving
 * and leans the body. Engine speed runs through a small state machine: the MotorState setter swaps
 * init/update delegate pairs, and calcEngine smooths speedCurrent toward speedGoal before calling
 * the active update, which may switch state for the next step. Lap counting happens in
 * OnTriggerEnter, which ends the race and sets scoringLock, after which calcEngine zeroes the
 * speed goals. Collision callbacks push the Rigidbody away from walls and opponents.
 */
using UnityEngine;
using System;
using dfs;
using Sfs2X.Entities;

public class carController : carBase 
{
	#region support vars

	/// <summary>
	/// Backing field for MotorState; write through the property so the matching delegates are
	/// installed and the init runs.
	/// </summary>
	eMotorState motorState;
	
	// Event Handling
	private delegate void InitDel();
	private delegate float UpdateDel(); 
	//
	InitDel m_InitDel;
	/// <summary>
	/// Update delegate of the current motor state; calcEngine returns its result as the engine
	/// value, or 0 when none is set.
	/// </summary>
	UpdateDel m_UpdateDel;
			
	public int topSpeed = 0;
	public int offtrackCount = 0;

	/// <summary>
	/// Starts at 1; OnTriggerEnter raises it per completed lap and finishes the race once it passes
	/// totalLap.
	/// </summary>
	private int currentLap = 1;
	private int totalLap= 2;
	
	/// <summary>
	/// Set at the finish or by Cleanup; it stops updateScore and makes calcEngine zero both speed
	/// goals.
	/// </summary>
	private bool scoringLock = false;
	private bool isWrongWay = false;
	private bool isPracticeMode = false;
	/// <summary>
	/// Throttle target stored by updateMotor; the motor update methods copy it into speedGoal,
	/// except GearUp, which forces speedGoal to 0.
	/// </summary>
	private float speedUserGoal;
	private float speedGoal;
	
	wheelData[] wheels;
	
	private ComboSoundPlayer comboSoundPlayer;
	
	private bool SteeringWheelEnable;
	private bool GyroEnabled;
	
	private float suspensionAngel;
	private float suspensionVelocity;
	private float suspensionSmooth = 0.3f;
	
	/// <summary>
	/// Last displayed speed; starting at -1 makes the first updateSpeedo call always write the
	/// text.
	/// </summary>
	private int lastSpeedText = -1;
	private float speedoUpdateTime = 0.5f;
	
	private UnityEngine.Vector3 m_lastGyroValue = UnityEngine.Vector3.zero;
	
	UnityEngine.Vector3 currentTrackDirection = UnityEngine.Vector3.zero;
	
	/// <summary>
	/// checkInput ignores tilt whose magnitude is at or below this value.
	/// </summary>
	float deadZone = 0.05f;
	#endregion
	
	public float SpeedUserGoal { get { return speedUserGoal; } }
	
	bool _playCrowdSound = true;
	
	#region start/end
	// Use this for initialization
	public override void Start() 
	{
		
		GameManager.Instance.Player.ApplyCarUpgrades(CONST.CAR_TYPE);
		
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			// A cheat-forced multiplayer session always races one lap; otherwise the lap count
			// comes from ConnectionManager.
			if (CHEATS.s_forcePlayMode == ePlayMode.playmode_multiplayer)
			{
				CONST.LAP_COUNT = 1;
			}
			else
			{
				CONST.LAP_COUNT = ConnectionManager.INSTANCE.RaceLapCount;
			}
		} 
		
		scoringLock = false;
		
		totalLap = CONST.LAP_COUNT;
		
		speedMax = CONST.TOP_SPEED;
		speedAccel = CONST.ACCELERATION;
		turnSpeed = CONST.TURN_SPEED;
		wheelGrip = CONST.WHEEL_GRIP;
		handbrake = CONST.HAND_BRAKE;
		
		// A setting of 0.5 gives a factor of 1, a setting of 1 gives 1 + SLIDER_STEERING_OFFSET
		// and 0 gives 1 - SLIDER_STEERING_OFFSET. Suspension uses the same mapping; weight
		// distribution is centred on 0 instead of 1.
		steeringOffset = 1f + ((CAR_SPECS.GetSteeringSensitivity(carType) - 0.5f) * 2) * UPGRADES.SLIDER_STEERING_OFFSET;
		suspensionOffset = 1f + ((CAR_SPECS.GetSuspensionAdjustment(carType) - 0.5f) * 2) * UPGRADES.SLIDER_SUSPENSION_OFFSET;
		weightDistributionOffset = (CAR_SPECS.GetWeigthDistribution(carType) - 0.5f) * 2 * UPGRADES.SLIDER_WEIGHT_OFFSET;
		
		UpdateSteering();
	
		// Starts the speedometer loop; updateSpeedo re-invokes itself until OnGameEnd cancels it.
		Invoke("updateSpeedo", speedoUpdateTime);
		currentTrackDirection = transform.TransformDirection(UnityEngine.Vector3.forward);
		
		//Set initial values
		HUDController.GetInstance().LapCountText.Text  = currentLap + "/" + totalLap ;
		
	
		
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice ||  GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
		{
			isPracticeMode = true;
		}
		
		// Crowd sound defaults to on; ComboSoundPlayer is only added when it is on, and
		// OnDriftPoints checks the same flag before using it.
		_playCrowdSound = PlayerPrefsExt.GetInt(CONST.KEY_CROWD_SOUND_STATE, (int)eActiveState.on) == (int)eActiveState.on;
		if (_playCrowdSound == true)
		{
			comboSoundPlayer = gameObject.AddComponent<ComboSoundPlayer>();
		}
		
		ResetLapCheck();
		
		// The setter runs iniConstantSpeed, which replaces the speedAccel taken from
		// CONST.ACCELERATION above with 0.3.
		this.MotorState = eMotorState.ConstantSpeed;
		
		GyroEnabled = SystemInfo.supportsGyroscope;
		// If the device reports a gyroscope but enabling it does not take effect, gyro use is
		// switched off.
		if(GyroEnabled && !Input.gyro.enabled)
		{
			Input.gyro.enabled = true;
			if(!Input.gyro.enabled)
			{
				GyroEnabled = false;
			}
		}
		
		Debug.Log("Gyro Interval: " + Input.gyro.updateInterval + " Unity Gyro Active: " + SystemInfo.supportsGyroscope);
		
		base.Start();
		
	}
	
	public void UpdateSteering()
	{
		// checkInput reads keys, tilt and controller fully only when the virtual wheel is not
		// selected.
		SteeringWheelEnable = GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel? true: false;
	}
	
	private void OnGameStart(DMEvent evt)
	{
		// Engine speed above BURNOUT_START_MIN_SPEED when the race starts triggers a burnout.
		if (SpeedCurrent > BURNOUT_START_MIN_SPEED)
		{
			DoBurnout();	
		}
	
		// The facing at the start becomes the target track direction used by the wrong-way check
		// in LateUpdate.
		targetTrackDirection = gameObject.transform.forward; 	
		recRef.startRecording();
		
		if (m_gameController.Checkpoints.Count > 0)
			targetCheckpoint = ((GameObject)m_gameController.Checkpoints[0]).GetComponent(typeof(CheckPoint))  as CheckPoint;
	}
	
	void OnGamePause (DMEvent evt)
	{
		SetParticlesEmit(false);
		
		carSounds.SetMute (true);
		Time.timeScale = 0;
	}
	
	void OnGameResume (DMEvent evt)
	{
		carSounds.SetMute (false);
		Time.timeScale = 2;
	}
	
	private void OnGameEnd(DMEvent evt)
	{
		// Stops the speedometer loop started in Start.
		CancelInvoke("updateSpeedo");
		recRef.stopRecording();
		//Reset Indexing
		LastDirectionIdx = 0;
		isGoingDirectionForward = true;
	}
	
	private void Cleanup()
	{
		scoringLock = true;
	}
	
	void FixedUpdate() 
	{
		// OnGamePause sets timeScale to 0, so a paused game skips all car updates here, including
		// the physics freeze.
		if (Time.timeScale == 0) 
		{
			return;	
		}
		
		switch(m_gameController.GameCurrentState)
		{
		// Before the start only the engine and score run; there are no physics, wheel or bumper
		// updates.
		case GameState.GameWaiting:
		case GameState.GameCountDown:
			this.calcEngine();
			this.updateScore();
			break;
		case GameState.GameRunning:
			this.updatePhysics();
			this.updateWheels();
			this.updateBumpers();
			this.updateScore();
			this.updateOutOfTrack();
			break;
		// After the finish the car keeps its physics but score updates stop; the combo display
		// gets its end update instead.
		case GameState.GameFinished:
			this.updatePhysics();
			this.updateWheels();
			this.updateBumpers();
			hudController.ComboController.UpdateEnd();
			break;
		// Replays only animate wheels and bumpers and keep the brake and reverse lights off.
		case GameState.GameReplay:
			this.ActiveBrakeLight(false);
			this.ActiveReverseLight(false);
			this.updateWheels();
			this.updateBumpers();
			break;
		}
		
		// Runs after every branch so the physics result keeps yaw only and the car stays on the y
		// = 0 plane.
		ApplyPhysicsFreeze();
	}
	
	private void ApplyPhysicsFreeze()
	{
		UnityEngine.Vector3 euler = transform.rotation.eulerAngles;
    	transform.rotation = Quaternion.Euler(0,euler.y,0);
    	transform.position = new UnityEngine.Vector3(transform.position.x,0,transform.position.z);
	}
	#endregion
	#region effects /hud
	// Late Update
	public override void LateUpdate()
	{
		base.LateUpdate();
		
		if (Time.timeScale != 0)
		{
			UpdateEffects();			
		}
			
		if (m_gameController.GameCurrentState == GameState.GameRunning)
		{
			checkInput();			
				
			//Rotate other direction
			currentTrackDirection = UnityEngine.Vector3.Slerp(currentTrackDirection, targetTrackDirection, Time.deltaTime);			
			
			//Activate only between racing
			UnityEngine.Vector3 localTarget;
			float targetAngle = 0f;

		  	// Expressed in the car's local space, Atan2(x, z) gives the signed heading difference
		  	// in degrees: 0 straight ahead, 90 to the right, ±180 behind.
		  	localTarget = transform.InverseTransformDirection(currentTrackDirection);
		  	targetAngle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;		  	
		  	myAngle = GameUtil.ClampAngle(targetAngle, -360f, 360f);
		  	
		  	hudController.UpdateAngleMeter(myAngle);
		  	
		  	// More than 130 degrees either way counts as wrong way; the HUD is told only when the
		  	// flag changes, not every frame.
		  	if ((myAngle > 130 || myAngle < -130))
		  	{
		  		if (isWrongWay == false)
		  		{
		  			isWrongWay = true;
		  			hudController.OnWrongWay(isWrongWay);
		  		}
		  	}
		  	else
		  	{
		  		if (isWrongWay == true)
		  		{
		  			isWrongWay = false;
		  			hudController.OnWrongWay(isWrongWay);
		  		}	
		  	}
		}
		
		if (m_gameController.GameCurrentState == GameState.GameFinished)
		{
			checkInput();
		}
			
		// mySpeed is doubled, so velocitySlider reaches 1 at half of CAR_MAX_POSSIBLE_SPEED. The
		// lean target follows steering and is pulled back toward 0 by STIFFNESS_SIDE in proportion
		// to speed.
		float velocitySlider = Mathf.Clamp01((this.mySpeed * 2) / CONST.CAR_MAX_POSSIBLE_SPEED);
		float maxSusAngle = CONST.MAX_SUSPENSION_SIDE * velocitySlider;
		float targetLean = maxSusAngle * this.horizontal;
		targetLean = Mathf.Lerp(targetLean, 0, CONST.STIFFNESS_SIDE * velocitySlider);
			
		// Resetting the body to the car's rotation first makes the lean below apply fresh each
		// frame instead of accumulating.
		this.carBody.eulerAngles = this.gameObject.transform.eulerAngles;
		
		// The lean target is divided by 8, scaled by suspensionOffset and limited to ±1.5, then
		// approached smoothly using suspensionVelocity.
		suspensionAngel = Mathf.SmoothDampAngle(suspensionAngel, 
												Mathf.Clamp((targetLean / 8) * suspensionOffset, -1.5f, 1.5f) , 
												ref suspensionVelocity, suspensionSmooth);
		
		suspensionAngel = Mathf.Clamp(suspensionAngel, -1.5f, 1.5f);
		
		// float.CompareTo reports NaN as equal to NaN, so this catches a NaN result from the
		// damping and resets it to 0.
		if (suspensionAngel.CompareTo(float.NaN) == 0)
		{
			suspensionAngel = 0;	
		}
		
		this.carBody.RotateAround(this.gameObject.transform.forward, suspensionAngel);
	}
	
	void updateSpeedo()
	{
		// Example: mySpeed 37.6 truncates to 37 and shows 74. The text is rewritten only when that
		// value changes, and kph converts it through GameUtil.MileToKm.
		int myDisplaySpeed = Mathf.Abs(((int)this.mySpeed) * 2);
		
		if (GAME_SETTINGS.UnitType == eSpeedUnit.kph)
		{
			if(myDisplaySpeed != lastSpeedText)
			{
				hudController.SpeedoText.Text = GameUtil.MileToKm(myDisplaySpeed).ToString();
			}
		}
		else
		{
			if(myDisplaySpeed != lastSpeedText)
			{
				hudController.SpeedoText.Text = (myDisplaySpeed).ToString();
			}
		}
		
		Invoke("updateSpeedo", speedoUpdateTime);

		// topSpeed keeps the unconverted display value whichever unit is selected.
		if(topSpeed < myDisplaySpeed)
		{
			topSpeed = myDisplaySpeed;
		}
		
		lastSpeedText = myDisplaySpeed;
	}
	#endregion
	
	#region inputUpdates
	public void updateMotor(float dm, bool touchEnd)
	{
		if (m_gameController.GameCurrentState == GameState.GameFinished)
		{
			return;
		}
		
		// Input is ignored after the finish. Leaving reverse gear (-1) sets gearCurrent to 0 so
		// forward driving starts from the lowest gear.
		speedUserGoal = dm;
		if (this.gearCurrent == -1)
		{
			gearCurrent = 0;
		}
	}
	
	public void updateReverseMotor(float dm, bool touchEnd)
	{
		// Reverse reuses updateMotor for the target and then forces gear -1. During the touch the
		// reverse light shows when IsCarReverse(1f) holds and the brake light otherwise; the last
		// block turns both off when the touch ends.
		updateMotor(dm, false);
		
		gearCurrent = -1;
		
		if (IsCarReverse(1f))
		{
			ActiveReverseLight(!touchEnd);
			ActiveBrakeLight(touchEnd);
		}
		else
		{
			ActiveBrakeLight(!touchEnd);
		}
		
		if (touchEnd)
		{
			ActiveReverseLight(false);
			ActiveBrakeLight(false);
		}
	}
	
	int GetCurrentGear()
	{
		// Searches from the top gear down and returns the first gear whose low/high thresholds
		// contain speedCurrent, so overlapping bands resolve to the higher gear; a speed in no
		// band gives gear 0.
		for (int i = gearCount - 1; i >= 0; i--)
		{
			if (GearLowTresholds[i] <= speedCurrent && GearHighTresholds[i] >= speedCurrent)
				return i;
		}
		return 0; //Return to 0
	}
	
	
	#endregion
	
	#region motorStates
	public eMotorState MotorState
	{
		get { return motorState; }
		set
		{
			// Assigning any value, even the current one, installs that state's delegates and runs
			// its init at once, so init effects such as the GearUp sounds happen on every
			// assignment.
			motorState = value;
			switch (motorState)
			{
				case eMotorState.ConstantSpeed:
					m_InitDel = new InitDel(this.iniConstantSpeed);
					m_UpdateDel = new UpdateDel(this.updConstantSpeed);
				break;
				
				case eMotorState.Accel:
					m_InitDel = new InitDel(this.iniAccel);
					m_UpdateDel = new UpdateDel(this.updAccel);
				break;
				
				case eMotorState.Decel:
					m_InitDel = new InitDel(this.iniDecel);
					m_UpdateDel = new UpdateDel(this.updDecel);
				break;
				
				case eMotorState.GearUp:
					m_InitDel = new InitDel(this.iniGearUp);
					m_UpdateDel = new UpdateDel(this.updGearUp);
				break;
			}
			if (m_InitDel != null)
				m_InitDel();
		}
	}
	
	private void iniConstantSpeed()
	{
		speedAccel = 0.3f;
	}
		private float updConstantSpeed()
		{
			// calcEngine saves speedLast before smoothing, so this compares the change made in the
			// current step. Rising speed matches the gear to the speed band (with a shift sound)
			// and switches to Accel; falling speed switches to Decel.
			if (speedCurrent > speedLast)
			{
				
				int currentGear = GetCurrentGear();
				if (gearCurrent != currentGear)
				{
					gearCurrent = currentGear;
					carSounds.PlayGearUp();
				}
				this.MotorState = eMotorState.Accel;
			}
			else if (speedCurrent < speedLast)
			{
				this.MotorState = eMotorState.Decel;
			}
			
			speedGoal = speedUserGoal;
			
			return speedCurrent * speedMax;
		}
	
	private void iniAccel()
	{
		speedAccel = CONST.ACCELERATION;
		// Gear 0 is re-derived from the current speed; any higher gear is kept.
		if (gearCurrent == 0)
		{
		gearCurrent = GetCurrentGear();
	}
	}
		private float updAccel()
		{
			// Passing the current gear's upper threshold while racing drops speedCurrent to the
			// next gear's lower threshold from the car specs and enters GearUp; outside
			// GameRunning no shift happens. Gear -1 indexes as gear 0.
			if (speedCurrent > GearHighTresholds[Mathf.Max(0,gearCurrent)]) //motorSpeedLimit
			{
				if (m_gameController.GameCurrentState == GameState.GameRunning)
				{
					speedCurrent = CAR_SPECS.GetCarSpecs(this.carType).GearLowThresholds[Mathf.Max(0,gearCurrent) + 1];
					this.MotorState = eMotorState.GearUp;
				}
			}
			else if(speedUserGoal < speedCurrent)
			{
				if (m_gameController.GameCurrentState == GameState.GameRunning || m_gameController.GameCurrentState == GameState.GameFinished)
				{
					this.MotorState = eMotorState.Decel;
				}
			}
			else if(speedUserGoal == speedCurrent)
			{
				if (m_gameController.GameCurrentState == GameState.GameRunning || m_gameController.GameCurrentState == GameState.GameFinished)
				{
					this.MotorState = eMotorState.ConstantSpeed;
				}
			}
			
			speedGoal = speedUserGoal;
		
			return speedCurrent * speedMax;
		}
	
	private void iniDecel()
	{
		speedAccel = 0.3f;
	}
		private float updDecel()
		{
			// Decel returns speedGoal rather than speedCurrent, so calcEngine reports the target
			// at once while speedCurrent is smoothed toward it.
			if (speedUserGoal == speedCurrent)
			{
				this.MotorState = eMotorState.ConstantSpeed;
			}
			else if (speedUserGoal > speedCurrent)
			{
				
				int currentGear = GetCurrentGear();
				if (gearCurrent != currentGear)
				{
					gearCurrent = currentGear;
				}
				this.MotorState = eMotorState.Accel;
			}
			
			speedGoal = speedUserGoal;
			
			return speedGoal * speedMax;
		}
	
	private void iniGearUp()
	{
		speedAccel = 0.2f;
		gearChangeTimeCtr = 0f;
		carSounds.PlayGearUp();
		carSounds.PlayDelayedTurbo();
	}
		private float updGearUp()
		{
			// Counts timeScale-scaled time up to GearChangeTime; until then the engine returns 0
			// and speedGoal is 0, so speedCurrent damps downward during the shift.
			gearChangeTimeCtr+= (Time.deltaTime * Time.timeScale);
			
			if (gearChangeTimeCtr >= GearChangeTime)
			{
				if (speedUserGoal > speedCurrent)
				{
					// The gear only advances below the top gear; easing off during the shift drops
					// back to gear 0 and Decel.
					if (gearCurrent < gearCount - 1)
					{
						gearCurrent++;
					}
	
					this.MotorState = eMotorState.Accel;
				}
				else if (speedUserGoal < speedCurrent)
				{
					gearCurrent = 0;
					this.MotorState = eMotorState.Decel;
				}
				else
				{
					this.MotorState = eMotorState.ConstantSpeed;
				}
			}
			
			speedGoal = 0;
			
			return 0; // set to 0 for some time to simulate real racecar shifting
		}
	#endregion
	
	protected override float calcEngine()
	{
		// After the finish both goals are forced to 0, so the engine winds down whatever the
		// input.
		if (scoringLock)
		{
			speedGoal = 0f;
			speedUserGoal = 0f;
		}
		
		// The SmoothDamp velocity is a new local on each call, so no velocity carries over between
		// steps.
		float speedVelo = 0f;
		
		// Saved before smoothing so the update delegates can tell whether speed rose or fell in
		// this step.
		speedLast = speedCurrent;
		
		if (motorState == eMotorState.Accel)
		{
			// Only Accel scales the smoothing time per gear through GearAccelMult; a larger value
			// means a slower approach. Gear -1 uses index 0.
			speedCurrent = Mathf.SmoothDamp(speedCurrent, speedGoal, ref speedVelo, speedAccel * GearAccelMult[Mathf.Max(0,gearCurrent)]);
  		}
		else
		{
			speedCurrent = Mathf.SmoothDamp(speedCurrent, speedGoal, ref speedVelo, speedAccel);
		}
		
		// The delegate may change MotorState; the new state only affects the next call.
		if (m_UpdateDel != null)
			return m_UpdateDel();
		else
			return 0f;
	}
	
	public void updateBrake(bool db)
	{
		ebrake = db;
	}
	
	private void checkInput()
	{
		if (!SteeringWheelEnable)
	    {
			// horizontal is cleared, then set to -1 for Action0, +1 for Action2, or the Axis0
			// value.
			horizontal = 0f;
			// keyboard
			if (RRInput.Instance.GetKey(RRInput.eKey.Action0))
	        {
	            SteerInput(-1f);
	        }
			else if (RRInput.Instance.GetKey(RRInput.eKey.Action2))
	        {
	            SteerInput(1f);
	        }
			else
			{
				SteerInput(RRInput.Instance.GetAxis(RRInput.eAxis.Axis0));
			}
			
			// device tilt
			UnityEngine.Vector3 acc = Input.acceleration;
			// Tilt beyond the dead zone is added, and the sum, including any key value, is
			// multiplied by TILT_FACTOR.
			if (Mathf.Abs(acc.x) > deadZone)
			{
				horizontal += acc.x;
				horizontal = horizontal * CONST.TILT_FACTOR;
			}
			
			//controller
			if (RRInput.AnyActiveController())
			{
				// With an active controller the key and axis reading is repeated and replaces the
				// tilt-adjusted value; without one the tilt result stays.
				if (RRInput.Instance.GetKey(RRInput.eKey.Action0))
		        {
		            SteerInput(-1f);
		        }
				else if (RRInput.Instance.GetKey(RRInput.eKey.Action2))
		        {
		            SteerInput(1f);
		        }
				else
				{
					SteerInput(RRInput.Instance.GetAxis(RRInput.eAxis.Axis0));
				}
			}
			else
			{
				SteerInput(horizontal);
			}
		}
		else if (RRInput.AnyActiveController())
		{
			// controller
			if (RRInput.Instance.GetKey(RRInput.eKey.Action0))
	        {
	            // With the virtual wheel selected only a controller sets horizontal here;
	            // otherwise it keeps what SteerInput last received.
	            SteerInput(-1f);
	        }
			else if (RRInput.Instance.GetKey(RRInput.eKey.Action2))
	        {
	            SteerInput(1f);
	        }
			else
			{
				SteerInput(RRInput.Instance.GetAxis(RRInput.eAxis.Axis0));
			}
		}
	}
	
	public void SteerInput(float value)
	{
		horizontal = value;
	}
    #region Hud
	void updateScore()
	{
		if(scoringLock || m_gameController.GameCurrentState == GameState.GameReplay)
		{
			return;
		}

		// The sign is read before slideSpeed is made non-negative, so slideSign keeps the slide
		// direction and slideSpeed its magnitude.
		slideSign = Mathf.Sign(slideSpeed);
		slideSpeed = Mathf.Abs(slideSpeed);

		hudController.ComboController.Update();
	}
	#endregion
	
	#region External Reference
	public void OnDriftPoints(long driftPoints)
	{
		// comboSoundPlayer only exists when crowd sound is on, which this flag check mirrors.
		if (driftPoints > CONST.COMBO_SOUND_THES && _playCrowdSound)
		{
			comboSoundPlayer.PlayComboSound();	
		}
	}
	
	void OnOffTrack()
	{
		offtrackCount++;
		
		hudController.OnOffTrack();
	}
	
	void ResetLapCheck()
	{
		//Set all checks to not passed
		isGoingLapCheckForward = true;
		lapCheckCount = 0;
	}
	
	bool IsLapComplete(GameObject obj)
	{
		// A lap counts only when the inherited lapCheckCount equals the number of lap points while
		// travelling forward.
		return (lapCheckCount == m_gameController.LapPointList.Count && isGoingLapCheckForward);
	}
	#endregion
	#region eventHandling
	protected override void OnDamage()
	{
		hudController.Damage.OnCollision(damage);
	}

	protected override void OnCollisionEnterImpl(Collision collision)
	{
		// Walls push the car back and notify the HUD, car layers go to opponent handling, the
		// ground layer is ignored, and any other layer only notifies the HUD.
		switch(collision.gameObject.layer)
		{
		case (int)eCollisionEvents.WALL:
			OnWallCollisionEnter(collision);
			hudController.OnCollision();
			break;
		case (int)eCollisionEvents.CAR_AI:
		case (int)eCollisionEvents.PLAYER:
			OnOpponentCollisionEnter(collision);
			break;
		case (int)eCollisionEvents.PLAYER_STICKER: // ground layer
			break;
		//>>LAYER CONFIG
		default:
			hudController.OnCollision();
			break;
		}
	}
	
	protected override void OnCollisionStayImpl(Collision collision)
	{
		// Routing matches OnCollisionEnterImpl, so the wall push and HUD hit repeat for every step
		// the contact lasts.
		switch(collision.gameObject.layer)
		{
		case (int)eCollisionEvents.WALL:
			OnWallCollisionEnter(collision);
			hudController.OnCollision();
			break;
		case (int)eCollisionEvents.CAR_AI:
		case (int)eCollisionEvents.PLAYER:
			OnOpponentCollisionEnter(collision);
			break;
		case (int)eCollisionEvents.PLAYER_STICKER: // ground layer
			break;
		//>>LAYER CONFIG
		default:
			hudController.OnCollision();
			break;
		}
	}
	
	void OnWallCollisionEnter(Collision collision)
	{
		// side is +1 when the wall normal points to the car's right and -1 when it points left; it
		// sets the spin direction below.
		float side = Mathf.Sign(UnityEngine.Vector3.Dot(transform.right, collision.contacts[0].normal));
		
		//We have to check wether the player hits the wall head on or thridparty
		((Rigidbody)transform.GetComponent(typeof(Rigidbody))).AddForce(collision.contacts[0].normal * 1000 * Mathf.Clamp01(this.MySpeed / 30), ForceMode.Impulse);
		((Rigidbody)transform.GetComponent(typeof(Rigidbody))).angularVelocity = UnityEngine.Vector3.zero;
		
		// The impulse along the normal grows with speed up to 30: MySpeed 15 gives 1000 * 0.5 =
		// 500. Above speed 15 engine speed also drops by 20% and the gear is matched to the lower
		// speed.
		if (this.MySpeed > 15)
		{
		    speedCurrent *= 0.8f;
			gearCurrent = GetCurrentGear();
		}
		
		// A negative dot means the car faces into the wall; a yaw impulse is then added, signed by
		// side and scaled by speedUserGoal.
		if (UnityEngine.Vector3.Dot(transform.forward, collision.contacts[0].normal) < 0)
		{
			((Rigidbody)transform.GetComponent(typeof(Rigidbody))).AddTorque(transform.up * side * 1000 * speedUserGoal , ForceMode.Impulse);
		}

	}
	
	void OnOpponentCollisionEnter(Collision collision)
	{
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			// Multiplayer scales by both cars' combined speed: 10 + 20 gives Clamp01(1) = 1, the
			// full 1000. The strongest impulse so far is kept in v3ImpactVelocity.
			UnityEngine.Vector3 velocity = collision.contacts[0].normal * 1000 * Mathf.Clamp01((this.MySpeed + GameController.GetInstance().GetRemoteCar().MySpeed) / 30);
			DoImpact(velocity);
			
			if (velocity.sqrMagnitude > v3ImpactVelocity.sqrMagnitude)
			{
				v3ImpactVelocity = velocity;
			}
		}
		
		else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
		{
			// Against the AI the strength is 500 and v3ImpactVelocity is not updated.
			UnityEngine.Vector3 velocity = collision.contacts[0].normal * 500 * Mathf.Clamp01((this.MySpeed + GameController.GetInstance().GetAI().MySpeed) / 30);
			DoImpact(velocity);
		}
		
		((Rigidbody)transform.GetComponent(typeof(Rigidbody))).angularVelocity = UnityEngine.Vector3.zero;
	}
	
	private void DoImpact(UnityEngine.Vector3 v3Impact)
	{
		((Rigidbody)transform.GetComponent(typeof(Rigidbody))).AddForce(v3Impact, ForceMode.Impulse);
	}
	
	/// <summary>
	/// Largest multiplayer collision impulse seen, compared by squared magnitude.
	/// </summary>
	public UnityEngine.Vector3 v3ImpactVelocity = UnityEngine.Vector3.zero;
	
	public override void OnTriggerEnter(Collider other) 
	{
		base.OnTriggerEnter(other);
		// Zones are only handled while racing; otherwise only the base call runs.
		if(this.m_gameController.GameCurrentState == GameState.GameRunning)
		{
			//>>LAYER CONFIG
			if(other.gameObject.layer == (int)eLayer.bonusZone)
			{
				this.isBonusZone = true;
			}
			//>>LAYER CONFIG
			else if(other.gameObject.layer == (int)eLayer.offRoadZone)
			{
				this.OnOffTrack();
			}
			//>>LAYER CONFIG
			else if(other.gameObject.layer == (int)eLayer.deadEnd)
			{
				this.m_gameController.ResetToNearestSpawnPoint();
			}
			//>>LAYER CONFIG
			else if(other.gameObject.layer == (int)eLayer.lapPoint)
			{
				// With totalLap 2: the first completion moves currentLap 1 → 2 (HUD 2/2); the
				// second makes it 3, equal to totalLap + 1, so it steps back to 2, scoring locks
				// and the finish is sent. The lap cheat finishes on the next lap point.
				if ((IsLapComplete(other.gameObject) || CHEATS.s_cheatLap == true))
				{
					ResetLapCheck();
					currentLap++;
	
					if(this.isPracticeMode == false)
					{	
						hudController.LapCountText.Text = currentLap + "/" + totalLap;
						
						if (currentLap == totalLap + 1 || CHEATS.s_cheatLap == true)
						{
							currentLap--; // finished lap should be the same as total lap, then no 5/4
							
							scoringLock = true;
							hudController.LapCountText.Text = currentLap + "/" + totalLap;
							m_gameController.GameCurrentState = GameState.GameFinished;
							
							m_gameController.SendMessage("OnGameEnd", new GameEvent( GameEvent.GAME_FINISHED));
						}
					}
					else
					{
						// Practice and tutorial show a plain lap number and never finish the race
						// here.
						hudController.LapCountText.Text = "Lap " + currentLap;
					}
				}
			}
		}
	}
	
	public override void OnTriggerExit(Collider other) 
	{
		base.OnTriggerExit(other);
		//>>LAYER CONFIG
		if(other.gameObject.layer == (int)eLayer.bonusZone)
		{
			this.isBonusZone = false;
		}
	}
	#endregion
	public override void OnReplayEnd() // fail check
	{
		// Removes the Rigidbody when the replay ends, if one is present.
		if (gameObject.GetComponent<Rigidbody>())
			UnityEngine.Object.Destroy(gameObject.GetComponent<Rigidbody>());
	}
	
	public override bool IsOpponent()
	{
		return false;
	}
}
