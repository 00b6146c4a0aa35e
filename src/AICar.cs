/*
 * Drives an AI opponent mostly by playing back a recorded run through m_replayer, and reacts to
 * the player by changing the replay's time multiplier and a position offset. Update runs a small
 * state machine: replaying, reversing out of contact, and morphing back into the replay. When
 * IsStuck sees the car stay in place, the replay pauses and the car steers itself back to the
 * recorded line; FixedUpdate runs physics and calcEngine supplies power only during that recovery.
 * The speed properties report values scaled by the replay multiplier until the replay ends or the
 * car is stuck. Checkpoint navigation on the AIPath produces motor, brake and grip inputs, and the
 * HUD score comes from replay callbacks or is interpolated from recorded score times.
 */
using UnityEngine;
using System.Collections.Generic;
using dfs;

public class AICar : carBase
{
	/// <summary>
	/// Seconds of game time, multiplied by Time.timeScale in Update, without a score callback
	/// before Update shows an interpolated score instead.
	/// </summary>
	private const float MAX_TIME_NO_SCORE_UPDATE = 8f; 
    public eReplayType m_replayType;

    public Recorder m_replayer = null;
    public eGameDifficulty m_difficulty;

    /// <summary>
    /// Position along the segment from snapshot 0 to snapshot 2, written by ClosestPointOnLine in
    /// UpdateFindPath. It feeds the spline sample and AdjustSnapshotIndexToPosition.
    /// </summary>
    private float tNorm = 0f;
    /// <summary>
    /// Vector3.zero stands for "not computed yet", so the rejoin test in UpdateFindPath cannot pass
    /// on its first call.
    /// </summary>
    private Vector3 closestPoint = Vector3.zero;

    protected float handbrakeFactor;

    /// <summary>
    /// Set by Update after the score timeout and cleared when a score is shown, either by Update or
    /// by OnReplayUpdate.
    /// </summary>
    private bool doUpdateOnSlowDrift = false;
    private float lastScoreUpdateTime = 0f;
    /// <summary>
    /// Holds the unmultiplied score last shown. Both display paths only show a score greater than
    /// this.
    /// </summary>
    private long lastScoreUpdate = 0;

    /// <summary>
    /// Fetched in OnGameStart. GetFakeInterpScore takes the first entry whose time is past the
    /// playback time, so it relies on ascending times.
    /// </summary>
    private List<ScoreTime> arScoreTimes = null;

    /// <summary>
    /// The replay state is consulted only while m_stuckState is None. Any stuck state overrides it
    /// in Update, LateUpdate and the speed properties.
    /// </summary>
    private eAIState       m_state          = eAIState.state_none;
    private eAIStuckState  m_stuckState     = eAIStuckState.None;
    /// <summary>
    /// Previous physics-step position, used only to derive m_fakeVel during replaying or morphing.
    /// </summary>
    private Vector3        lastFixedPosition;
    
    /// <summary>
    /// lastPosition, direction and dirPerp are updated together in LateUpdate, and only after the
    /// car has moved far enough.
    /// </summary>
    private Vector3        lastPosition;
    private Vector3        direction;
    private Vector3        dirPerp;

    /// <summary>
    /// Target for speedCurrent in calcEnginePath. Negative values drive the car backwards during
    /// stuck recovery.
    /// </summary>
    public float m_speedGoal = 1f;
    public Vector3 m_fakeVel = Vector3.zero;

    /// <summary>
    /// IsStuck adds time here while the car stays within m_stuckResetDist of m_stuckPosition, and
    /// reports a stuck car once it passes m_stuckCounterMax.
    /// </summary>
    protected float m_stuckCounter      = 0f;
    protected float m_stuckCounterMax   = 1f;
    protected float m_fixCounterMax     = 4f;
    
    protected Vector3   m_stuckPosition = Vector3.zero;
    protected float     m_stuckResetDist= 1f;

    /// <summary>
    /// maxTorque, shiftUpRPM, shiftDownRPM and finalDriveRatio are overwritten from CONST in Start,
    /// so these initial values do not survive it.
    /// </summary>
    protected bool automaticGearbox   = true;
    protected float deadZone          = 0.05f;
    protected int minRPM              = 700;
    protected int maxRPM              = 6000;
    protected int maxTorque           = 70;
    protected int shiftDownRPM        = 2500;
    protected int shiftUpRPM          = 5500;

    protected int numberOfGears       = 5;
    protected float[] gearRatios      = new float[] {2.66f, 1.78f, 1.30f, 1.00f, 0.50f};
    protected float finalDriveRatio   = 3.40f;

    protected float engineRPM;
    protected float motor;
    protected float wheelRPM;
    protected float rev;

    public float turnSpeedFactor        = 20f;
	public float ondriftSpeedFactor 	= 0.25f;
	public float wheelGripFactor 		= 70f;

    private float   inputSteer;
    private float   inputTorque;

    public float edgeSteeringValue      = 0.1f;
	public float maxMotorIndex		    = 17f;
	public float checkPointChangeOver	= 25f;

    private AIPath          aiPath;
	private int 			pathIndex;
    private CheckPoint      currentCP = null;
    private Vector3         interpolatedPoint;

    private bool isBreakLightActive = false;

	/// <summary>
	/// Added to transform.position on each LateUpdate while not stuck, and projected onto
	/// transform.right in Steer. It is cleared on entering the stuck state and at game end, and
	/// shrinks by 10% per evade update.
	/// </summary>
	private Vector3 posOffset = Vector3.zero;

    /// <summary>
    /// The lerp fields hold the morph back into the replay: progress from 0 to 1, the rotation at
    /// the start and the remaining positional gap.
    /// </summary>
    private float lerpTime = 0f;
    private Quaternion lerpAngle;
    private Vector3 lerpOffset;
    private Vector3 v3Target;
    private Vector3 relativeWaypointPosition;

    /// <summary>
    /// The order matters here. aiPath must be set before GetNearestPoint can choose currentCP, and
    /// SetupCar and NavigateTowardsWaypoint both dereference currentCP.
    /// </summary>
    public override void Start()
    {
        lastScoreUpdateTime = 0f;
        lastScoreUpdate = 0;

    	speedMax 		        = 5000f; 
		speedAccel 	            = 0.23f; 
		turnSpeed 	            = 0.25f; 
		wheelGrip 	            = 0.1f; 
        finalDriveRatio         = CONST.DRIVE_RATIO;
        maxTorque               = CONST.MAX_TORQUE;
        shiftUpRPM              = CONST.SHIFT_UP_RPM;
        shiftDownRPM            = CONST.SHIFT_DOWN_RPM;
        handbrake               = CONST.HAND_BRAKE;

        // When the path is missing or empty, GetNearestPoint leaves currentCP null and SetupCar
        // then fails on it.
        aiPath                  = AIPathController.GetInstance().GetAIPath(transform);
        GetNearestPoint();

        // Passing the car's own transform leaves its pose unchanged. The useful effect is seeding
        // interpolatedPoint from the chosen checkpoint.
        SetupCar(transform);
       	NavigateTowardsWaypoint();

        GetComponent<Rigidbody>().maxAngularVelocity = 2f;

        // Seeding both positions stops the first fake-velocity and direction deltas from spanning
        // the distance from the world origin.
        lastFixedPosition        = lastPosition = transform.position;

        base.Start();
    }

    /// <summary>
    /// While the replay runs, the lateral part of posOffset is added to the stored steer, clamped
    /// to [-1,1] and faded in with speed. For example, horizontal 0.5 plus a dot of 0.8 clamps to
    /// 1, and at MySpeed 5 that gives 0.5. In replaystuck the result is negated. At the end or
    /// while stuck, the raw value is returned.
    /// </summary>
    public override float Steer
    {
        get { return (m_state == eAIState.state_end || m_stuckState != eAIStuckState.None)
				? horizontal
                : (m_state == eAIState.state_replaystuck)
					? -Mathf.Clamp(horizontal + Vector3.Dot(transform.right, posOffset), -1f, 1f) * Mathf.Clamp01(MySpeed/10f)
					: Mathf.Clamp(horizontal + Vector3.Dot(transform.right, posOffset), -1f, 1f) * Mathf.Clamp01(MySpeed/10f);}
        
		// Stores the raw value. The getter's offset and speed scaling are applied only when it is
		// read.
		set { horizontal = value; }
    }

    /// <summary>
    /// The multiplier is capped at 1, so a slowed replay lowers the reported value and a sped-up
    /// one leaves it unchanged. With m_timeMult 0.5 the value halves; with 1.5 it is unscaled; with
    /// -0.5, the target used in replaystuck, the sign flips.
    /// </summary>
    public override float SlideSpeed
    {
        get { return (m_state == eAIState.state_end || m_stuckState != eAIStuckState.None)
                ? slideSpeed : slideSpeed * Mathf.Min(1f, m_replayer.m_timeMult);}
        set { slideSpeed = value; }
    }

    /// <summary>
    /// Same scaling as SlideSpeed. Steer and the wheel spin read this scaled value.
    /// </summary>
    public override float MySpeed
    {
		get { return (m_state == eAIState.state_end || m_stuckState != eAIStuckState.None)
				? mySpeed : mySpeed * Mathf.Min(1f, m_replayer.m_timeMult);}
		set { mySpeed = value; }
    }

    /// <summary>
    /// Same replay-multiplier scaling as SlideSpeed.
    /// </summary>
    public override float SpeedLast
    {
        get { return (m_state == eAIState.state_end || m_stuckState != eAIStuckState.None)
                ? speedLast : speedLast * Mathf.Min(1f, m_replayer.m_timeMult);}
        set { speedLast = value; }
    }

    /// <summary>
    /// Same scaling. calcEngine and the wall handler write the raw field directly.
    /// </summary>
    public override float SpeedCurrent
    {
        get { return (m_state == eAIState.state_end || m_stuckState != eAIStuckState.None)
                ? speedCurrent : speedCurrent * Mathf.Min(1f, m_replayer.m_timeMult);}
        set { speedCurrent = value; }
    }

    /// <summary>
    /// Copies the pose of refTrans and resets the slerped navigation point to the current
    /// checkpoint. currentCP must already be set.
    /// </summary>
    public void SetupCar(Transform refTrans)
    {
        transform.position = refTrans.position;
        transform.rotation = refTrans.rotation;

        //Setup waypoint info
        interpolatedPoint  = currentCP.transform.position;
    }

    /// <summary>
    /// Starts recording this car through recRef, then unpauses the replay. It also caches the
    /// recorded score times that GetFakeInterpScore needs. If the first recorded snapshot was
    /// already accelerating (motorSpeed above 0.5), a burnout is started.
    /// </summary>
    void OnGameStart(DMEvent evt)
    {
        m_difficulty = GAME_SETTINGS.GameDifficulty;

        recRef.startRecording();
        m_replayer.resumePause();
        arScoreTimes = m_replayer.GetAllPlaybackScores();

        if (m_replayer.GetFirstPlaybackSnapshot().motorSpeed > 0.5f)
        {
            DoBurnout();
        }
    }
    
    /// <summary>
    /// With Time.timeScale at 0, FixedUpdate and LateUpdate return at their first check.
    /// </summary>
    void OnGamePause(DMEvent evt)
    {
        SetParticlesEmit(false);
        carSounds.SetMute(true);
        Time.timeScale = 0.0f;
    }
    
    /// <summary>
    /// Resumes at a time scale of 2. Update's score timeout scales with Time.timeScale, so it
    /// stretches to match.
    /// </summary>
    void OnGameResume(DMEvent evt)
    {
        carSounds.SetMute(false);
        Time.timeScale = 2.0f;
    }
    
    /// <summary>
    /// Clears the offset so LateUpdate stops shifting the car, then stops recording and ends the
    /// replay.
    /// </summary>
    void OnGameEnd(DMEvent evt)
    {
    	posOffset = Vector3.zero;
        recRef.stopRecording();
        m_replayer.EndOfReplay();

        //Skidmarks
        if (QUALITY_SPECS.HasSkidMarks(true))
        {
            skid.MaxMarks = QUALITY_SPECS.GetSkidMarkQuantity(true, true);
        }
    }
    
    void Cleanup()
    {
    }
    
    /// <summary>
    /// Beam and head lights share the HasLightBeams quality check; the ground light has its own.
    /// </summary>
    public void ActiveLightSystem(bool value)
    {
        ActiveBeamLight(value && QUALITY_SPECS.HasLightBeams());
        ActiveHeadLight(value && QUALITY_SPECS.HasLightBeams()); 
	    ActiveGroundLight(value && QUALITY_SPECS.HasGroundLight());
    }

    /// <summary>
    /// The finished state also counts as running, so offsets and score updates continue after the
    /// race ends.
    /// </summary>
    private bool IsRunningGameState()
    {
        return m_gameController.GameCurrentState == GameState.GameRunning || m_gameController.GameCurrentState == GameState.GameFinished;
    }
    
    /// <summary>
    /// Front wheels 0 and 1 turn up to 40 degrees each way from the scaled Steer. All four wheels
    /// spin by their own speed divided by the radius.
    /// </summary>
    protected override void updateWheels()
    {
        frontLeftSteer.transform.localEulerAngles  = new Vector3(0f, this.Steer*40f, 0f);
        frontRightSteer.transform.localEulerAngles = new Vector3(0f, this.Steer*40f, 0f);
        
        float burnoutBonus = 0f;
        // burnoutTimer of zero means no burnout. The extra rear-wheel spin fades linearly from 10
        // to 0 over burnoutLength.
        if (burnoutTimer != 0f) //zero is special number so ignore burnout rotation
        {
            // burnoutTimer acts as an end time in scaled seconds. For example, with burnoutLength
            // 2 and 1 second left, burnoutLerp is 0.5 and the rear wheels get 5 extra speed units.
            float burnoutLerp = Mathf.Clamp01((burnoutTimer - Time.time*Time.timeScale) / burnoutLength);
            burnoutBonus += 10f*burnoutLerp;
        }

        // Speed over radius gives radians per second, which is turned into degrees for this frame.
        // At MySpeed 10, radius 0.5 and deltaTime 0.02, that is 0.4 rad, about 22.9 degrees.
        Vector3 frontWheelRot = -Vector3.left * (MySpeed/wheelRadius) * Time.deltaTime * Mathf.Rad2Deg;
        Vector3 rearWheelRot = -Vector3.left * ((MySpeed + burnoutBonus)/wheelRadius) * Time.deltaTime * Mathf.Rad2Deg;
        
        for (int i = 0; i < 4; i++)
        {
            if (i == 0 || i == 1) 
            {
                wheelT[i].Rotate(frontWheelRot);
            }
            else
            {
                wheelT[i].Rotate(rearWheelRot);
            }
        }
    }

    public virtual void FixedUpdate()
    {
		if(Time.timeScale == 0f)
			return;

        // Physics runs only during stuck recovery while the game is running. During the replay it
        // is skipped.
        if (m_state != eAIState.state_end && m_stuckState != eAIStuckState.None && IsRunningGameState())
		{
			updatePhysics();
		}

        if (m_stuckState == eAIStuckState.None)
        {
            if (m_state == eAIState.state_replaying || m_state == eAIState.state_morphreplay)
            {
                // Velocity is estimated from the position change per physics step and capped at
                // 30. Moving 1 unit in 0.02 s gives 50, which is clamped to 30 along the same
                // direction.
                m_fakeVel = (transform.position - lastFixedPosition) / Time.fixedDeltaTime;
                if (m_fakeVel.magnitude > 30f)
                {
                    m_fakeVel = m_fakeVel.normalized * 30f;
                }

                lastFixedPosition = transform.position;
            }
        }

		updateWheels();
        updateBumpers();
    }
   
    /// <summary>
    /// base.LateUpdate runs before the pause check, so it still runs while paused.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();

        if(Time.timeScale == 0f)
            return;

        // After the replay ends, only effects update. No offsets, stuck logic or direction
        // tracking run.
        if (m_state == eAIState.state_end)
        {
            UpdateEffects();
            return;
        }

        // The heading tracks the offset position, and only after a move of more than about 0.22
        // units (0.05 squared), so tiny steps do not make it jitter.
        Vector3 pos = transform.position + this.posOffset;
        float sqrDist = (pos - lastPosition).sqrMagnitude;
        if (sqrDist > 0.05f)
        {
            direction = (pos - lastPosition);
            direction.Normalize();

            // Rotates the heading 90 degrees in the ground plane: (x,y,z) becomes (z,y,-x). A
            // heading of (0,0,1) gives (1,0,0).
            dirPerp = new Vector3(direction.z, direction.y, -direction.x);

            lastPosition = pos;
        }

        if (m_stuckState == eAIStuckState.None)
        {
            this.UpdateReplayingOffsets();           
        }
        else
        {
            this.UpdateStuck();
        }

        // While reversing out of contact or evading, only sparks update and not the full effects.
        if (m_state != eAIState.state_replaystuck && m_state != eAIState.state_replaying_evade)
        {
            UpdateEffects();
        }
        else
        {
            UpdateSparks();
        }
    }

    /// <summary>
    /// Pausing the replay and zeroing speed hands the car to physics. From now on FixedUpdate runs
    /// updatePhysics and calcEngine uses calcEnginePath.
    /// </summary>
    private void InitStuckState()
    {
        posOffset = Vector3.zero;

        m_replayer.pause();
        
        speedCurrent = 0f;
        this.MySpeed = 0f;

        m_stuckState = eAIStuckState.FindPath;
    }

    /// <summary>
    /// Catmull-Rom style cubic through snapshots 0, 2, 4 and 6. At t=0 it returns b, at t=1 it
    /// returns c, and at t=0.5 the weights are -0.0625, 0.5625, 0.5625 and -0.0625.
    /// </summary>
    private Vector3 GetCubicHermiteSpline(float tNorm)
    {
        Vector3 a = m_replayer.GetOffsetPlaybackSnapshotPosition(0);
        Vector3 b = m_replayer.GetOffsetPlaybackSnapshotPosition(2);
        Vector3 c = m_replayer.GetOffsetPlaybackSnapshotPosition(4);
        Vector3 d = m_replayer.GetOffsetPlaybackSnapshotPosition(6);

        float tn2 = tNorm * tNorm;
        float tn3 = tn2 * tNorm;

        Vector4 sample = new Vector4(-tn3 + 2f * tn2 - tNorm,
                                    3f * tn3 - 5f * tn2 + 2f,
                                    -3f * tn3+ 4f * tn2 + tNorm,
                                    tn3 - tn2);

        return new Vector3(0.5f * (sample.x * a.x + sample.y * b.x + sample.z * c.x + sample.w * d.x),
                           0.5f * (sample.x * a.y + sample.y * b.y + sample.z * c.y + sample.w * d.y),
                           0.5f * (sample.x * a.z + sample.y * b.z + sample.z * c.z + sample.w * d.z));
    }

    /// <summary>
    /// Called from Update but stepped by fixedDeltaTime/3. At a fixedDeltaTime of 0.02 the morph
    /// completes after 150 calls. OnReplayUpdate reads lerpTime to blend the pose meanwhile.
    /// </summary>
    private void UpdateMorphToReplay()
    {
        lerpTime += Time.fixedDeltaTime / 3f;

        if (lerpTime >= 1f)
        {
            this.m_state = eAIState.state_replaying;
        }
    }

    private void UpdateFindPath()
    {
        // Near the end of the recording, recovery is abandoned and the car goes straight to the
        // end state.
        if (m_replayer.IsCloseToEnd())
        {
            this.m_stuckState = eAIStuckState.None;
            this.m_state = eAIState.state_end;

            m_replayer.EndOfReplay();

            return;
        }

        // The car rejoins only when close to the recorded line (0.65), fast (over 15) and heading
        // within 7.5 degrees of playback. The multiplier then matches its speed: mySpeed 20
        // against a playback speed of 25 gives 0.8.
        if (closestPoint != Vector3.zero && this.MySpeed > 15f && Vector3.Distance(transform.position, closestPoint) < 0.65f && Vector3.Angle(m_replayer.GetPlaybackDirection(), direction) < 7.5f)
        {
            lerpTime = 0f;
            lerpAngle = transform.rotation;
            lerpOffset = (m_replayer.GetPositionAtCurrentPlaytime() - transform.position);

            m_replayer.resumePause();
            m_replayer.m_timeMult = this.mySpeed / m_replayer.GetPlaybackSpeed();

            this.m_stuckState = eAIStuckState.None;
            this.m_state = eAIState.state_morphreplay;

            return;
        }

        // Projects the car onto the segment from snapshot 0 to snapshot 2 and refreshes tNorm
        // before the spline is sampled.
        float dist = 0f;
        closestPoint = GameUtil.ClosestPointOnLine(m_replayer.GetOffsetPlaybackSnapshotPosition(0),
                                                    m_replayer.GetOffsetPlaybackSnapshotPosition(2),
                                                    transform.position,
                                                    ref dist,
                                                    ref tNorm);

        Vector3 pos = GetCubicHermiteSpline(tNorm);

        float a = 0f;
        float b = 0f;

        Vector3 dirPlayer = m_gameController.GetPlayer().transform.position - transform.position;
        Vector3 dirPlayerNormalized = dirPlayer.normalized;
        float dPlayer = Vector3.Distance(transform.position, m_gameController.GetPlayer().transform.position);
        float angleFromPlayer = Vector3.Angle(transform.forward, dirPlayer);

        // Finds the point on the line from the spline target to the car that is nearest the
        // player, to test whether the player sits across the car's path.
        Vector3 closestPtToPlayer = GameUtil.ClosestPointOnLine(pos,
                                                                    transform.position,
                                                                    m_gameController.GetPlayer().transform.position,
                                                                    ref a,
                                                                    ref b);

        float dPlayerToClosestPt = Vector3.Distance(closestPtToPlayer, m_gameController.GetPlayer().transform.position);

        bool isPlayerFront = Vector3.Dot(transform.forward, dirPlayerNormalized) > 0;

        // When the player blocks the path (within 15 degrees and 4.8 units, or within 60 degrees
        // and 2.1 units), the car aims at snapshot -2 instead of the spline point.
        if ((angleFromPlayer < 15f && dPlayerToClosestPt < 4.8f) || (angleFromPlayer < 60f && dPlayerToClosestPt < 2.1f))
        {
            v3Target = m_replayer.GetOffsetPlaybackSnapshotPosition(-2); //Some lag normal
        }
        else
        {
            v3Target = pos; //Some lag normal
        }

        Vector3 distOnLine = pos - m_gameController.GetPlayer().transform.position;
        Vector3 dirOnLine = distOnLine.normalized;
        float distanceOnLine = distOnLine.magnitude;

        float distanceFromCenter = m_gameController.GetPlayer().GetDistanceFromRoadCenter(Vector3.zero);
        
        // With the player in front and near the path, the target is pushed sideways across the
        // player's direction, on the side chosen by the player's offset from the road centre. At
        // distanceOnLine 10 the push is 17 - 5 = 12 units.
        if (dPlayerToClosestPt < 17f && isPlayerFront)
        {
            Vector3 playerPerp = new Vector3(dirPlayerNormalized.z, dirPlayerNormalized.y, -dirPlayerNormalized.x);
            v3Target += Mathf.Sign(-distanceFromCenter) * playerPerp * (17 - distanceOnLine / 2);
        }

        Vector3 targetNormalized = (v3Target - transform.position).normalized;
        Vector3 targetSteerValueDir = targetNormalized.normalized;
        float appoximatedAngle = Vector3.Angle(targetSteerValueDir, transform.forward);
        float speedPercentage = Mathf.Clamp01(this.MySpeed / 10f);
        
		// A target more than 115 degrees off means reversing. The speed goal lands between -0.75
		// and -0.85 depending on Steer. The discarded SmoothDamp velocity restarts at zero on each
		// call.
		if (appoximatedAngle > 115f && angleFromPlayer < 115f)
		{
            float steerValue = -(1f - Vector3.Dot(transform.right, targetSteerValueDir)) * 0.6f * (1f - speedPercentage);
            
            m_speedGoal = -(0.75f + (1f - this.Steer) * 0.05f);

            float _ = 0f;
			this.Steer = Mathf.SmoothDamp(this.Steer, steerValue, ref _, 0.3f);
		}
		else
		{
            // Steering forward follows the target's lateral dot, faded in with speed, and the
            // speed goal ranges from 0.5 to 0.64.
            this.Steer = Mathf.Clamp(Vector3.Dot(transform.right, targetSteerValueDir) * 1f, -1f, 1f) * speedPercentage;
            m_speedGoal = 0.5f + (1f - this.Steer) * 0.07f;
        }

        // Moves the replay's snapshot index to match where the car actually is, so the next call's
        // segment follows the car.
        if (tNorm != 0f)
        {
            m_replayer.AdjustSnapshotIndexToPosition(transform.position, tNorm);
        }
    }

    /// <summary>
    /// FindPath is the only stuck state with behaviour; any other value does nothing here.
    /// </summary>
    private void UpdateStuck()
    {
        switch (m_stuckState)
        {
        case eAIStuckState.FindPath:
            UpdateFindPath();
            break;
        }
    }
    
    /// <summary>
    /// Changes the replay multiplier only after 3 s of playback while replaying or evading. The
    /// offset is applied to the transform on every call.
    /// </summary>
    private void UpdateReplayingOffsets()
    {
        Vector3 pos = transform.position + this.posOffset;

		if(IsRunningGameState())
		{
			if (m_state == eAIState.state_replaying || m_state == eAIState.state_replaying_evade)
			{
	            if (m_replayer.GetReplayPlaybackTime() > 3f)
	            {
	                Vector3 dirPlayer = m_gameController.GetPlayer().transform.position - transform.position;

	                Vector3 vectorPlayerAIOffset = m_gameController.GetPlayer().transform.position - pos;
	                float distanceOnLine = vectorPlayerAIOffset.magnitude;

	                // The default is a slight slowdown (0.9) when this car's DirectionCounter is
	                // ahead of the player's, and a slight speedup (1.1) otherwise.
	                float snapshotTimeMult = (DirectionCounter > m_gameController.GetPlayer().DirectionCounter) ? 0.9f : 1.10f;
	                float timeMultSmoothSpeed = 0.2f;
	                float correctMultSpeed = 0.50f;
	                float maxCorrectionDistance = 40f;

	                if (distanceOnLine < maxCorrectionDistance)
	                {
	                    // Player behind the car's heading: the closer the player, the harder the
	                    // replay speeds up (1.5 under 13 units, 1.3 under 25, 0.9 otherwise).
	                    if (Vector3.Dot(dirPlayer, direction) < 0f)
	                    {
						
	                        if (distanceOnLine < 13f)
	                        {
	                            snapshotTimeMult = 1.50f;
	                            timeMultSmoothSpeed = 0.8f;
	                        }
	                        else if (distanceOnLine < 25f)
	                        {
	                            snapshotTimeMult = 1.30f;
	                            timeMultSmoothSpeed = 0.7f;
	                        }
	                        else
	                        {
	                            snapshotTimeMult = 0.9f;
	                            timeMultSmoothSpeed = 0.5f;
	                        }
	                    }
	                    else
	                    {
	                        float distanceFromCenter = GetDistanceFromRoadCenter(posOffset);
	                        if (distanceFromCenter != 0f)
	                        {
	                            bool isPlayerFront = Vector3.Dot(dirPerp, vectorPlayerAIOffset) > 0f;
	                            bool isPlayerLeft = distanceFromCenter < 0f;

	                            bool doOffsetOutside = false;

	                            if (isPlayerFront)
	                            {
	                                if (isPlayerLeft)
	                                {
	                                    if (Mathf.Abs(distanceFromCenter) > 10f)
	                                    {
	                                        doOffsetOutside = true;
	                                    }
	                                    else
	                                    {
	                                        doOffsetOutside = false;
	                                    }
	                                }
	                                else
	                                {
	                                    doOffsetOutside = false;
	                                }
	                            }
	                            else
	                            {
	                                if (!isPlayerLeft)
	                                {
	                                    if (Mathf.Abs(distanceFromCenter) > 10f)
	                                    {
	                                        doOffsetOutside = false;
	                                    }
	                                    else
	                                    {
	                                        doOffsetOutside = true;
	                                    }
	                                }
	                                else
	                                {
	                                    doOffsetOutside = true;
	                                }
	                            }

	                            // Evading doubles the smoothing time chosen so far, but the angle
	                            // checks below can still replace it.
	                            if (m_state == eAIState.state_replaying_evade)
	                            {
	                                correctMultSpeed *= 0.5f;
	                                timeMultSmoothSpeed *= 2f;
	                            }
	                            float maxDistanceOfset = 10f;

	                            float distanceOffset = Mathf.Clamp01(distanceOnLine / maxCorrectionDistance);
	                            distanceOffset = Mathf.Pow(distanceOffset, 2f);
	                            float offsetDistance = maxDistanceOfset * (1f - distanceOffset);

	                            if (this.MySpeed < 3f)
	                            {
	                                offsetDistance *= Mathf.Clamp01(this.MySpeed / 3f);
	                                correctMultSpeed = 0.4f;
	                            }
	                        }

	                        // Player ahead within a narrow angle: very close slows the replay to
	                        // 0.2 or 0.4. Farther away it speeds up to 1.5 when the player is
	                        // under speed 40, or slows to 0.6 otherwise.
	                        float angle = Vector3.Angle(direction, vectorPlayerAIOffset);

	                        if (distanceOnLine < 8f)
	                        {
	                            if (angle < 45f)
	                            {
	                                snapshotTimeMult = 0.2f;
	                                timeMultSmoothSpeed = 0.1f;
	                            }
	                        }
	                        else if (distanceOnLine < 10f)
	                        {
	                            if (angle < 35f)
	                            {
	                                snapshotTimeMult = 0.4f;
	                                timeMultSmoothSpeed = 0.3f;
	                                correctMultSpeed = 0.3f;
	                            }
	                        }
	                        else if (angle < 30f)
	                        {
	                            if (m_gameController.GetPlayer().MySpeed < 40f)
	                            {
	                                snapshotTimeMult = 1.50f;
	                                timeMultSmoothSpeed = 1.00f;
	                            }
	                            else
	                            {
	                                snapshotTimeMult = 0.6f;
	                                timeMultSmoothSpeed = 0.5f;
	                            }
	                        }
	                    }
	                }

	                // Because the SmoothDamp velocity restarts at zero, each call moves only part
	                // of the way toward the target multiplier.
	                float _ = 0f;
	                m_replayer.m_timeMult = Mathf.SmoothDamp(m_replayer.m_timeMult, snapshotTimeMult, ref (_), timeMultSmoothSpeed);

	                if (m_state == eAIState.state_replaying_evade)
	                {
	                    this.UpdateReplayingEvade();
	                }
	            }
	        }
		}
		
        // Runs even when the game is not running, so a non-zero posOffset keeps moving the car.
        base.gameObject.transform.position += posOffset;
    }

    /// <summary>
    /// Editor debug drawing of the offset, heading frame, steering target, rejoin point, recorded
    /// segment, snapshots -10 to 9, and the steer.
    /// </summary>
    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(transform.position, -posOffset);

        Gizmos.color = Color.cyan;
        Gizmos.DrawRay(transform.position, dirPerp * 5);
        Gizmos.DrawRay(transform.position, direction * 5);
        Gizmos.color = Color.gray;
        Gizmos.DrawSphere(v3Target, 1.6f);

        //DEBUG REPLAY TARGET
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(closestPoint, 0.6f);
        Gizmos.color = new Color(0.1f, 0.33f, 0.70f, 1f);
        Gizmos.DrawLine(m_replayer.GetOffsetPlaybackSnapshotPosition(0), m_replayer.GetOffsetPlaybackSnapshotPosition(2));
        


        for (int i = -10; i<10; i++)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawSphere(m_replayer.GetOffsetPlaybackSnapshotPosition(i), 0.6f);
        }

        Gizmos.color = Color.green;
        Gizmos.DrawRay(transform.position, transform.right * Steer * 10f);
    }

    public virtual void Update()
    {
        if (IsRunningGameState())
        {
            // At Time.timeScale 2, the 8-second timeout becomes 16 seconds of Time.time without a
            // score callback.
            if (Time.time > (lastScoreUpdateTime + MAX_TIME_NO_SCORE_UPDATE * Time.timeScale) && !doUpdateOnSlowDrift)
            {
                doUpdateOnSlowDrift = true;
            }

            // Shows an interpolated score only while the car is barely sliding, and only if it
            // exceeds the last one. The difficulty multiplier is applied for display only.
            if (doUpdateOnSlowDrift && Mathf.Abs(this.SlideSpeed) < 4f)
            {
                long fakeInterpScore = this.GetFakeInterpScore();
                if (fakeInterpScore > lastScoreUpdate)
                {
					hudController.OpponentScoreText.Text = ((long)(fakeInterpScore * GAME_SETTINGS.GetAiCarScoreMultiplier(CONST.TRACK_TYPE, m_difficulty))).ToString();
                    lastScoreUpdate = fakeInterpScore;
                }

                lastScoreUpdateTime = Time.time;
                doUpdateOnSlowDrift = false;
            }

            // replaying_evade is absent here; it advances from UpdateReplayingOffsets in
            // LateUpdate.
            if (m_stuckState == eAIStuckState.None)
            {
                switch (m_state)
                {
                case eAIState.state_none:
                {
                    m_state = eAIState.state_replaying;
                    break;
                }

                case eAIState.state_replaying:
                {
                    UpdateReplaying();
                    break;
                }

                case eAIState.state_replaystuck:
                {
                    UpdateReplayStuck();
                    break;
                }

                case eAIState.state_morphreplay:
                {
                    UpdateMorphToReplay();
                    break;
                }
                }
            }
        }
    }

    /// <summary>
    /// Stuck detection is skipped near the replay's end, so recovery never starts there.
    /// </summary>
    private void UpdateReplaying()
    {
        if (IsStuck() && !m_replayer.IsCloseToEnd())
        {
            InitStuckState();
            return;
        }

        NavigateTowardsWaypoint();

        // When the recorder has no state mid-race, the replay speed is handed to the rigidbody as
        // velocity and the driving values are zeroed.
        if (m_replayer.State == eRecorderState.state_none && m_gameController.GameCurrentState == GameState.GameRunning)
        {
            GetComponent<Rigidbody>().velocity = transform.forward * MySpeed;
            MySpeed = 0f;
            speedCurrent = 0f;
            SpeedLast = 0f;
            SlideSpeed = 0f;
            Steer = 0f;
        }
    }

    /// <summary>
    /// Decays posOffset by 10% per call and eases the multiplier back to 1. It leaves evade once
    /// the multiplier is over 0.8 and the player is at least 20 units away, where offsetRatio
    /// reaches 1.
    /// </summary>
    private void UpdateReplayingEvade()
    {
        float distToPlayer = Vector3.Distance(gameObject.transform.position, m_gameController.GetPlayer().transform.position);

        float offsetRatio = Mathf.Clamp01(distToPlayer / 20f);

        posOffset *= 0.9f;

        float _ = 0f;
        m_replayer.m_timeMult = Mathf.SmoothDamp(m_replayer.m_timeMult, 1f, ref (_), 0.1f);

        if (m_replayer.m_timeMult > 0.8f && offsetRatio == 1f)
        {
            m_state = eAIState.state_replaying;
        }
    }

    /// <summary>
    /// Eases the multiplier toward -0.5, then burns out into evade once the player is more than 20
    /// units away.
    /// </summary>
    private void UpdateReplayStuck()
    {
        float _ = 0f;
        m_replayer.m_timeMult = Mathf.SmoothDamp(m_replayer.m_timeMult, -0.5f, ref (_), 0.1f);

        NavigateTowardsWaypoint();


        if (Vector3.Distance(transform.position, m_gameController.GetPlayer().transform.position) > 20f)
        {
			DoBurnout();
            m_state = eAIState.state_replaying_evade;
        }
    }

	protected override void OnDamage()
	{
	}

	/// <summary>
	/// Walls and cars get their own handlers. Player stickers and other layers are ignored.
	/// </summary>
	protected override void OnCollisionEnterImpl(Collision collision)
	{
		switch(collision.gameObject.layer)
		{
		    case (int)eCollisionEvents.WALL:
                this.OnWallCollisionEnter(collision);
                break;
			case (int)eCollisionEvents.CAR_AI:
			case (int)eCollisionEvents.PLAYER:
				this.OnOpponentCollisionEnter(collision);
				break;

			case (int)eCollisionEvents.PLAYER_STICKER:
				break;
		
		    default:
                break;
		}
	}

	/// <summary>
	/// Reuses the enter handlers, so the wall impulse repeats on every physics step of contact.
	/// </summary>
	protected override void OnCollisionStayImpl(Collision collision)
	{
		switch(collision.gameObject.layer)
		{
		    case (int)eCollisionEvents.WALL:
                this.OnWallCollisionEnter(collision);
                break;
			case (int)eCollisionEvents.CAR_AI:
			case (int)eCollisionEvents.PLAYER:
				this.OnOpponentCollisionEnter(collision);
				break;
        }
    }

    /// <summary>
    /// The push along the contact normal scales with speed up to 30. At MySpeed 15 it is a 500
    /// impulse. The side sign and m_speedGoal set the turn on a nose-first hit, so a negative goal
    /// while reversing turns the other way.
    /// </summary>
    private void OnWallCollisionEnter(Collision collision)
    {
        float rot = Mathf.Sign(Vector3.Dot(transform.right, collision.contacts[0].normal));
        transform.GetComponent<Rigidbody>().AddForce(collision.contacts[0].normal * 1000f * Mathf.Clamp01(MySpeed / 30.0f), ForceMode.Impulse);
        transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        if (MySpeed > 15f)
        {
			speedCurrent *= 0.8f;
        }

        if (Vector3.Dot(transform.forward, collision.contacts[0].normal) < 0f)
        {
            transform.GetComponent<Rigidbody>().AddTorque(transform.up * rot * 1000f * m_speedGoal, ForceMode.Impulse);
        }
    }

    private void OnOpponentCollisionEnter(Collision collision)
    {
        transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

	/// <summary>
	/// The brake light is switched only when the brake state actually changes.
	/// </summary>
	public void updateBreak(bool db)
	{
		ebrake = db;

        if (isBreakLightActive != ebrake)
        {
            ActiveBrakeLight(ebrake);
            isBreakLightActive = ebrake;
        }
	}
	
	public void updateMotor(float dm)
	{
		motor = dm * 1.5f;
	}
    
    /// <summary>
    /// Slerps the navigation point toward the next checkpoint, flattens it to the car's height, and
    /// returns the sine of its bearing. A local point at (3,0,4) gives 0.6.
    /// </summary>
    private float CalculateInputSteer()
    {
        interpolatedPoint = Vector3.Slerp(interpolatedPoint, currentCP.nextCheckPoint.transform.position, Time.deltaTime * 5);
        relativeWaypointPosition = transform.InverseTransformPoint(new Vector3(interpolatedPoint.x, transform.position.y, interpolatedPoint.z));

        return relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
    }
    
    /// <summary>
    /// inputTorque is cosine minus absolute sine. For (3,0,4) that is 0.8 - 0.6 = 0.2, so
    /// motorValue is 2 after the clamp to [1, maxMotorIndex] and the motor gets 2/7 × 1.5 ≈ 0.43.
    /// The motor is not set while replaying.
    /// </summary>
    public void NavigateTowardsWaypoint()
    {
        inputSteer = CalculateInputSteer();

        inputTorque = relativeWaypointPosition.z / relativeWaypointPosition.magnitude - Mathf.Abs(inputSteer);

        float motorValue = inputTorque*10f;
        motorValue = Mathf.Clamp(motorValue, 1f, maxMotorIndex);
		
		if (m_state != eAIState.state_replaying)
		{
        	this.updateMotor(1f / 7f * motorValue);
		}

        // Grip and brake change only outside replaying, replaystuck and evade. A small steer
        // restores normal grip, a slow car gets full motor scaled by steer, and otherwise it
        // brakes with reduced motor and steer-scaled grip.
        if (m_state != eAIState.state_replaying && m_state != eAIState.state_replaystuck && m_state != eAIState.state_replaying_evade)
        {
            if (Mathf.Abs(inputSteer) < edgeSteeringValue)
            {
                wheelGrip = CONST.WHEEL_GRIP;
                this.updateBreak(false);
            }
            else if (mySpeed < 5f)
            {
                this.updateBreak(false);
                this.updateMotor(1f / 7f * maxMotorIndex * Mathf.Abs(inputSteer));
            }
			else
			{
				this.updateBreak(true);
				this.updateMotor(1f / 7f * motorValue * Mathf.Abs(inputSteer)*ondriftSpeedFactor);
				wheelGrip = CONST.WHEEL_GRIP * wheelGripFactor * Mathf.Abs(inputSteer);
			}
        }
 
        // Checks if the car has reached waypoints enough to replace next waypoint
        if (relativeWaypointPosition.magnitude < checkPointChangeOver)
        {
            // Wrapping to index 0 makes the checkpoint list a closed circuit.
            pathIndex ++;
            if (pathIndex >= aiPath.checkPoints.Count)
            {
                pathIndex = 0;
            }
			
			currentCP = aiPath.checkPoints[pathIndex] as CheckPoint;
            this.interpolatedPoint  = currentCP.transform.position;
        }
    }

    /// <summary>
    /// Linear scan for the closest checkpoint, keeping the first on ties; it sets pathIndex and
    /// currentCP. With no path or no checkpoints it returns the car's own transform and leaves
    /// currentCP as it was.
    /// </summary>
    public Transform GetNearestPoint() {
        Transform tf = this.transform;
		if (aiPath != null) {
            int i = -1;
			float currentMinDist = float.PositiveInfinity;

			foreach (CheckPoint cp in aiPath.checkPoints) {
                i++;
                float dist = Vector3.Distance(transform.position, cp.transform.position);

                if (currentMinDist > dist) {
                    pathIndex = i;
                    currentMinDist = dist;
                    tf = cp.transform;
                    currentCP = cp;
                }
            }            
        }

        return tf;
    }

    public long GetFinalReplayerTotalScore()
    {
        // Unity's object-to-bool check returns 0 when no replayer is assigned.
        if (m_replayer)
        {
		    return (long)(m_replayer.GetLastPlaybackSnapshot().score * GAME_SETTINGS.GetAiCarScoreMultiplier(CONST.TRACK_TYPE, m_difficulty));
        }

        return 0;
    }

    /// <summary>
    /// Any move of more than m_stuckResetDist re-anchors the position and restarts the timer.
    /// Otherwise the car is reported stuck once after more than m_stuckCounterMax seconds, and the
    /// timer resets.
    /// </summary>
    private bool IsStuck()
    {
        if (Vector3.Distance(m_stuckPosition, transform.position) > m_stuckResetDist)
        {
            m_stuckCounter = 0f;
            m_stuckPosition = transform.position;
        }
        else
        {
            m_stuckCounter += Time.deltaTime;

            if (m_stuckCounter > m_stuckCounterMax)
            {
                m_stuckCounter = 0;

                return true;
            }
        }

        return false;
    }

    private float calcEnginePath()
    {
        float _ = 0f;
        // Eases speedCurrent toward m_speedGoal over about speedAccel seconds. A settled goal of
        // 0.5 gives 0.5 × 5000 = 2500.
        speedCurrent = Mathf.SmoothDamp(speedCurrent, m_speedGoal, ref (_), speedAccel);
        return speedCurrent * speedMax;
    }

    /// <summary>
    /// speedLast is kept every call, but engine output is produced only during FindPath; it is 0
    /// otherwise.
    /// </summary>
    protected override float calcEngine()
    {
        speedLast = speedCurrent;

        switch (m_stuckState)
        {
        case eAIStuckState.FindPath:
        {
            return this.calcEnginePath();
        }
        }

        return 0f;
    }

    private long GetFakeInterpScore()
    {
        // Interpolates linearly between the score entries around the playback time. Entries (2 s,
        // 100) and (4 s, 300) at 3 s give s = 0.5 and a score of 200. It returns 0 when no entry
        // lies past the playback time.
        for (int i = 1; i < arScoreTimes.Count; i++)
        {
            if (arScoreTimes[i].time > m_replayer.GetReplayPlaybackTime())
            {
                float s = (m_replayer.GetReplayPlaybackTime() - arScoreTimes[i - 1].time) / (arScoreTimes[i].time - arScoreTimes[i - 1].time);
                return (long)(s * arScoreTimes[i].score + (1f - s) * arScoreTimes[i - 1].score);
            }
        }
        return 0;
    }

    public override void OnReplayUpdate(long score)
    {
        // A real replay score also resets the timeout, so Update does not override it with an
        // interpolated one.
        if (score > lastScoreUpdate)
        {
			hudController.OpponentScoreText.Text = ((long)(score * GAME_SETTINGS.GetAiCarScoreMultiplier(CONST.TRACK_TYPE, m_difficulty))).ToString();
            lastScoreUpdate = score;
            lastScoreUpdateTime = Time.time;
            doUpdateOnSlowDrift = false;
        }

        // During the morph the rotation blends from the captured one to the recorded one as
        // lerpTime rises. The shrinking lerpOffset is subtracted from the position, and the
        // subtraction fades as lerpTime nears 1.
        if (m_state == eAIState.state_morphreplay)
        {
            transform.rotation = Quaternion.Lerp(lerpAngle, m_replayer.GetCurrentPlaybackSnapshotRotation(true), Mathf.Clamp01(lerpTime));
            lerpOffset = Vector3.Lerp(lerpOffset, Vector3.zero, lerpTime);
            transform.position -= lerpOffset;
        }
    }

    public override void OnReplayEnd()
    {
        MySpeed = 0f;
        speedCurrent = 0f;
        speedLast = 0f;
        Steer = 0f;
        this.slideSpeed = 0f;

		// Heavier damping and mass make the car settle after the replay. From here the speed
		// properties return unscaled values and LateUpdate only updates effects.
		GetComponent<Rigidbody>().drag = 1.8f;
		GetComponent<Rigidbody>().mass = 400f;
		GetComponent<Rigidbody>().angularDrag = 10f;

        GetComponent<Rigidbody>().velocity = Vector3.zero;

        this.m_state = eAIState.state_end;
        this.m_stuckState = eAIStuckState.None;
    }

	public override void OnBackfireAudio()
	{
		// Backfire is suppressed while reversing out of contact or evading, and needs both the
		// quality setting and a controller.
		if (m_state != eAIState.state_replaying_evade && m_state != eAIState.state_replaystuck)
		{
			if (QUALITY_SPECS.HasBackfire() && backfireController != null) 
			{
				backfireController.DoBackfire();
			}
		}
	}

	public override bool IsOpponent()
	{
		return true;
	}
}
