/*
 * Records a car's position, rotation and driving values into a fixed-size snapshot array and plays
 * them back by interpolating between snapshots. Recording runs in FixedUpdate and stores one
 * snapshot every c_updateSkip physics steps while the state is recording. Playback runs in Update,
 * which advances a time accumulator and turns it into a snapshot index plus a fraction, then
 * drives the car from the two snapshots around it. Both paths share m_currentReplay, m_snapIdx and
 * m_playbackTimeSum, so a recording is started with startRecording and ended with stopRecording,
 * and a playback is loaded with ReadReplay and reset with startPlayback. Bumper damage is kept as
 * one-shot events next to the snapshots.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

public class Recorder : MonoBehaviour 
{
    /// <summary>
    /// Number of FixedUpdate steps between two recorded snapshots, so one snapshot spans
    /// c_updateSkip * Time.fixedDeltaTime seconds; with a fixedDeltaTime of 0.02 that is 0.4 s per
    /// snapshot.
    /// </summary>
    public const int c_updateSkip = 20;

    /// <summary>
    /// Upper bound on snapshots per recording. At 0.4 s per snapshot, 4096 snapshots cover about
    /// 1638 s.
    /// </summary>
    public static int MAXSNAP = 1024 * 4;

    private eRecorderState  m_state;
    public eRecorderState State
    {
        get { return m_state; }
    }

	/// <summary>
	/// The car on the same GameObject. It is both the source of recorded values and the target that
	/// playback writes into.
	/// </summary>
	carBase					m_carRef;
    Replay m_currentReplay = new Replay();

    /// <summary>
    /// Four bumper damage events: slot 0 front damaged, 1 front broken, 2 rear damaged, 3 rear
    /// broken. Each holds the state and the snapshot index at which it first appeared, with -1
    /// meaning nothing pending. The array belongs to the recorder, not to m_currentReplay, so
    /// WriteReplay does not serialize it.
    /// </summary>
    bumperBreakEvent[] m_arBumperEvents = new bumperBreakEvent[4];


    //Misc
    public float m_timeMult = 1.0f;
    /// <summary>
    /// Seconds of replay time elapsed during playback. The current snapshot and the fraction
    /// between snapshots are both derived from it.
    /// </summary>
    float m_playbackTimeSum = 0.0f;
    /// <summary>
    /// FixedUpdate counter used to sample only every c_updateSkip-th physics step while recording.
    /// </summary>
    int m_nbUpdate = 0;
    int m_snapIdx = 0;
    /// <summary>
    /// Makes sure the end-of-replay script gets its Skip message only once per playback;
    /// startPlayback resets it.
    /// </summary>
    bool m_isSkiped = false;
    /// <summary>
    /// Motor speed from the previous playback frame. It feeds SpeedLast and the gear-up turbo test.
    /// </summary>
    float m_lastMotorSpeed = 0;

    // Use this for initialization
    void Start () 
	{
		m_carRef = gameObject.GetComponent<carBase>();

        // Starts every bumper slot as empty so that playback applies nothing until a recording
        // fills it in.
        for(int i = 0;i<4;++i)
        {
            m_arBumperEvents[i] = new bumperBreakEvent();
            m_arBumperEvents[i].bumperState = eBumperState.None;
            m_arBumperEvents[i].snapIdx = -1;
        }
	}
    //-----------------------------------------------------------------------------------------------------------------------------
    public void WriteReplay()
    {
        //save into a file
        string path = string.Empty;

        //AI env signals
        if(CHEATS.s_debugMode == eDebugMode.RecordingAI_Follower)
        {
            // The replay file name is built from the debug recording mode and the score in the
            // last snapshot, so at least one snapshot must exist.
            path = REPLAYS.GetWriteReplayName(eReplayType.Follower,GetLastPlaybackSnapshot().score);
        }
        else if(CHEATS.s_debugMode == eDebugMode.RecordingAI_Leader)
        {
            path = REPLAYS.GetWriteReplayName(eReplayType.Leader, GetLastPlaybackSnapshot().score);
        }

        Debug.Log("Writing replay : " + path);

        // Serializes the whole Replay object, including its snapshot array and count, with
        // BinaryFormatter. FileMode.Create overwrites any existing file.
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(path, FileMode.Create);
        bf.Serialize(file, m_currentReplay);
        file.Close();
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public void ReadReplay(eReplayType replayType)
    {
        // Fills m_currentReplay by reference with the replay chosen by difficulty, type and track.
        // This only switches the state to playing; index and time are reset by startPlayback.
        if(REPLAYS.ReadReplay(ref m_currentReplay,GAME_SETTINGS.GameDifficulty,replayType,CONST.TRACK_TYPE))
        {
            m_state = eRecorderState.state_playing;
        }
        else
        {
            Debug.LogError("Replay not found! Check in REPLAYS for errors!",gameObject);
            m_state = eRecorderState.state_none;
        }
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public void SkipIdleFrames()
    {
        //find index where car starts accel
        Vector3 firstPos = GetPlaybackSnapshotPosition(0);

        // Index of the last snapshot that still sits at the start position, so playback can begin
        // where the car first moves.
        int c = 0;
        // Walks forward while the car stays within 0.1 units of its first recorded position, at
        // most to the last snapshot.
        while(c < m_currentReplay.m_nbSnaps - 1 && Vector3.Distance(GetPlaybackSnapshotPosition(c+1),firstPos) < 0.1f)
        {
            c++;
        }

        m_snapIdx = c;
        // Moves the playback clock to match the skipped index; for example c = 5 at 0.4 s per
        // snapshot gives 2.0 s.
        m_playbackTimeSum = m_snapIdx*Time.fixedDeltaTime*c_updateSkip;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public void startRecording()
    {
        m_snapIdx = 0;
        // Only the count is reset; older entries in the array are overwritten as new snapshots are
        // stored.
        m_currentReplay.m_nbSnaps = 0;
        m_nbUpdate = 0;

        m_state = eRecorderState.state_recording;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
	public void stopRecording()
	{
        // A replay file is written only in the two AI recording debug modes; in every other mode
        // the recording stays in memory.
        if(CHEATS.s_debugMode == eDebugMode.RecordingAI_Follower || CHEATS.s_debugMode == eDebugMode.RecordingAI_Leader)
        {
            WriteReplay();
        }
		m_state = eRecorderState.state_none;
	}
    //-----------------------------------------------------------------------------------------------------------------------------
    public void pause()
    {
        m_state = eRecorderState.state_paused;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public void resumePause()
    {
        // Only a paused recorder is resumed, and it always resumes into playing, never into
        // recording.
        if(m_state == eRecorderState.state_paused)
            m_state = eRecorderState.state_playing;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public void startPlayback()
    {
        // Puts index, update counter and clock back to the start of the loaded replay and lets
        // Skip be sent again at its end.
        m_isSkiped = false;
        m_snapIdx = 0;
        m_nbUpdate = 0;
        m_playbackTimeSum = 0.0f;

        m_state = eRecorderState.state_playing;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public void stopPlayBack()
    {
        m_state = eRecorderState.state_none;

        // Drops the loaded snapshots, so a new ReadReplay is needed before another playback.
        ClearSnapshots();
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    void FixedUpdate () 
	{
        //pause menu
        if (Time.timeScale == 0) return;

        // Only the recording state does work here; playback advances per frame in Update.
        switch (m_state)
        {
            case eRecorderState.state_recording:
                // Pre-increment means the first snapshot is taken on the 20th physics step, then
                // every 20th after that.
                if(((++m_nbUpdate)% c_updateSkip) == 0)
                {
                    // When the array is full, new samples are dropped silently and the recording
                    // keeps its first MAXSNAP snapshots.
                    if(m_currentReplay.m_nbSnaps < MAXSNAP)
                    {
                        // Damaged and broken are separate slots, so a bumper that is first damaged
                        // and then broken keeps both events. The index is stamped only when the
                        // stored state changes, which means it marks the first snapshot showing
                        // that state.
                        if(QUALITY_SPECS.HasDynamicBumpers())
                        {
                            //Record bumpers (state & time)
                            if(m_carRef.frontBumper.State == eBumperState.DamagedLeft || m_carRef.frontBumper.State == eBumperState.DamagedRight)
                            {
                                if(m_arBumperEvents[0].bumperState != m_carRef.frontBumper.State)
                                {
                                    m_arBumperEvents[0].bumperState = m_carRef.frontBumper.State;
                                    m_arBumperEvents[0].snapIdx = m_currentReplay.m_nbSnaps;
                                }
                            }
                            else if(m_carRef.frontBumper.State == eBumperState.Broken)
                            {
                                if(m_arBumperEvents[1].bumperState != m_carRef.frontBumper.State)
                                {
                                    m_arBumperEvents[1].bumperState = m_carRef.frontBumper.State;
                                    m_arBumperEvents[1].snapIdx = m_currentReplay.m_nbSnaps;
                                }
                            }
                            //back
                            if(m_carRef.rearBumper.State == eBumperState.DamagedLeft || m_carRef.rearBumper.State == eBumperState.DamagedRight)
                            {
                                if(m_arBumperEvents[2].bumperState != m_carRef.rearBumper.State)
                                {
                                    m_arBumperEvents[2].bumperState = m_carRef.rearBumper.State;
                                    m_arBumperEvents[2].snapIdx = m_currentReplay.m_nbSnaps;
                                }
                            }
                            else if(m_carRef.rearBumper.State == eBumperState.Broken)
                            {
                                if(m_arBumperEvents[3].bumperState != m_carRef.rearBumper.State)
                                {
                                    m_arBumperEvents[3].bumperState = m_carRef.rearBumper.State;
                                    m_arBumperEvents[3].snapIdx = m_currentReplay.m_nbSnaps;
                                }
                            }
                        }
                        // The bumper index was taken before this increment, so it points at the
                        // snapshot stored here.
                        m_currentReplay.m_arSnapshots[m_currentReplay.m_nbSnaps] = GetSnapshot();
                        m_currentReplay.m_nbSnaps++;
                    }
                }
                if(CHEATS.s_debugMode == eDebugMode.RecordingAI_Follower || CHEATS.s_debugMode == eDebugMode.RecordingAI_Leader)
                {
                    // In the AI recording modes, a full buffer logs an error on every physics step
                    // until recording stops.
                    if(m_currentReplay.m_nbSnaps >= MAXSNAP)
                    {
                        Debug.LogError("Maximum amount if replay snapshots has been reached. Please allocate more memory for MAXSNAP constant!",gameObject);
                    }
                }
                break;

        }	
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public float GetReplayPlaybackTime()
    {
        return m_playbackTimeSum;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public List<ScoreTime>  GetAllPlaybackScores()
    {
        // Builds a timeline of score changes. lastScore starts at -1 so the first snapshot always
        // makes an entry, unless its score is -1. For example, scores 0,0,50,50,120 at 0.4 s per
        // snapshot give (0, 0 s), (50, 0.8 s), (120, 1.6 s).
        List<ScoreTime> ret = new List<ScoreTime>();


        long lastScore = -1;
        for(int i = 0;i < m_currentReplay.m_nbSnaps;++i)
        {
            if(m_currentReplay.m_arSnapshots[i].score != lastScore)
            {
                ScoreTime infos = new ScoreTime();
                infos.score = m_currentReplay.m_arSnapshots[i].score;
                infos.time = i * c_updateSkip * Time.fixedDeltaTime;
                lastScore = infos.score;

                ret.Add(infos);
            }
        }

        return ret;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public bool IsCloseToEnd()
    {
        // True when the index is in the last three snapshots; with 100 snapshots that is indices
        // 97 to 99.
        return (m_snapIdx > (m_currentReplay.m_nbSnaps - 4));
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    float GetTotalPlaybackRecordTime()
    {
        // Length of the recording in seconds. The clock runs from 0 up to this value during
        // playback.
        return m_currentReplay.m_nbSnaps*c_updateSkip*Time.fixedDeltaTime;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    float GetPlaybackSnapInterpolation()
    {
        //find interpoltaion between snaps
        float totalRecordTime = GetTotalPlaybackRecordTime();
        // Converts playback time into a fractional snapshot position. It works out to
        // m_playbackTimeSum / (c_updateSkip * fixedDeltaTime), so 1.0 s at 0.4 s per snapshot
        // gives 2.5, meaning halfway from snapshot 2 to 3.
        float lerpFactor = m_playbackTimeSum / totalRecordTime;
        return lerpFactor * m_currentReplay.m_nbSnaps;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public Vector3 GetPositionAtCurrentPlaytime()
    {
        float interpolatedSnap = GetPlaybackSnapInterpolation();
        int snapIdx = (int)interpolatedSnap;
        // Splits the fractional position into a whole index and a 0 to 1 fraction for the spline.
        return GetCubicHermiteSpline(snapIdx, interpolatedSnap - snapIdx);
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    void OnDrawGizmos()
    {
        // Draws the interpolated point only when the index is between 1 and nbSnaps - 3, so the
        // spline and its neighbours stay inside the recorded range.
        if (m_currentReplay != null && m_currentReplay.m_nbSnaps > 0
            && m_snapIdx < m_currentReplay.m_nbSnaps - 2 && m_snapIdx != 0)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawSphere(GetPositionAtCurrentPlaytime(), 1.6f);
        }
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    // Update is called once per frame
    void Update () 
	{
        //pause menu
        if (Time.timeScale == 0) return;

        switch(m_state)
        {
            case eRecorderState.state_playing:

                float totalRecordTime = m_currentReplay.m_nbSnaps * c_updateSkip * Time.fixedDeltaTime;
                // The time multiplier scales playback speed. A negative value runs the clock
                // backwards, and the clamp stops it at the start of the replay.
                m_playbackTimeSum += Time.deltaTime * m_timeMult;
                m_playbackTimeSum = Mathf.Max(0, m_playbackTimeSum);
                // Ends playback once the clock passes the recording length, before any index past
                // the last snapshot is computed.
                if (m_playbackTimeSum >= totalRecordTime)
                {
                    EndOfReplay();
                    return;
                }

                //find interpoltaion between snaps
                float lerpFactor = m_playbackTimeSum / totalRecordTime;
                float interpolnSnap = lerpFactor * m_currentReplay.m_nbSnaps;
                m_snapIdx = (int)interpolnSnap;
                interpolnSnap -= m_snapIdx;

				// Interpolation reads snapshot m_snapIdx + 1, so the final snapshot is never the
				// base index and reaching it ends the replay.
				if(m_snapIdx < m_currentReplay.m_nbSnaps -1)
				{
					//do lerp between interp snaps
					gameObject.transform.rotation = Quaternion.Slerp(m_currentReplay.m_arSnapshots[m_snapIdx].rot(), 
                                                                     m_currentReplay.m_arSnapshots[m_snapIdx + 1].rot(), 
                                                                     interpolnSnap);
                    // Position uses the spline through four neighbouring snapshots for a smooth
                    // path, while rotation uses a plain slerp between two.
                    gameObject.transform.position = GetCubicHermiteSpline(m_snapIdx, interpolnSnap);
					
					//Do the same for other variables we need (audio speed/pitch/engine sound)
					m_carRef.SpeedLast = m_lastMotorSpeed;
					m_carRef.SpeedCurrent = Mathf.Lerp(	m_currentReplay.m_arSnapshots[m_snapIdx].motorSpeed,
								                        m_currentReplay.m_arSnapshots[m_snapIdx + 1].motorSpeed,
								                        interpolnSnap);
					
					m_carRef.MySpeed = Mathf.Lerp(	m_currentReplay.m_arSnapshots[m_snapIdx].carSpeed,
					                             	m_currentReplay.m_arSnapshots[m_snapIdx + 1].carSpeed,
                                                 	interpolnSnap );
					
					m_carRef.SlideSpeed = Mathf.Lerp(m_currentReplay.m_arSnapshots[m_snapIdx].slideSpeed,
						                            m_currentReplay.m_arSnapshots[m_snapIdx + 1].slideSpeed,
						                            interpolnSnap);

					m_carRef.Steer = Mathf.Lerp(	m_currentReplay.m_arSnapshots[m_snapIdx].steer,
                                                    m_currentReplay.m_arSnapshots[m_snapIdx + 1].steer,
                                                    interpolnSnap );

                    // The score is not interpolated: the current snapshot's whole value is handed
                    // to the car.
                    m_carRef.OnReplayUpdate(m_currentReplay.m_arSnapshots[m_snapIdx].score);

					//gear
					int previousGear = m_carRef.GearCurrent;
					// Gear is taken from the current snapshot without blending. A change plays the
					// gear sound, and a shift up while motor speed is rising also plays the
					// delayed turbo.
					m_carRef.GearCurrent = m_currentReplay.m_arSnapshots[m_snapIdx].gear;
					if(previousGear != m_carRef.GearCurrent)
					{
						m_carRef.carSounds.PlayGearUp();

						if(m_carRef.SpeedCurrent > m_lastMotorSpeed 
						   && previousGear < m_carRef.GearCurrent )
							m_carRef.carSounds.PlayDelayedTurbo();
					}
					m_lastMotorSpeed = m_carRef.SpeedCurrent;

                    //Playback bumpers
                    if(QUALITY_SPECS.HasDynamicBumpers())
                    {
                        for(int i = 0;i<4;++i)
                        {
                            // An event fires once the playback index reaches its recorded
                            // snapshot. Its index is then set to -1, so each event is applied only
                            // once per loaded recording.
                            if (m_arBumperEvents[i].snapIdx != -1 && m_arBumperEvents[i].snapIdx <= m_snapIdx)
                            {
                                // Slots 0 and 1 belong to the front bumper and slots 2 and 3 to
                                // the rear, matching how FixedUpdate fills them.
                                if ( i < 2 )
                                {
                                    //front bumper
                                    if (m_carRef.frontBumper.State != m_arBumperEvents[i].bumperState)
                                    {
                                        m_carRef.frontBumper.State = m_arBumperEvents[i].bumperState;
                                    }
                                }
                                else
                                {
                                    //back bumper
                                    if (m_carRef.rearBumper.State != m_arBumperEvents[i].bumperState)
                                    {
                                        m_carRef.rearBumper.State = m_arBumperEvents[i].bumperState;
                                    }
                                }
                                m_arBumperEvents[i].snapIdx = -1;
                            }
                        }
                    }
				}
				else
				{
					EndOfReplay();
				}
				break;
		}
	}
    //-----------------------------------------------------------------------------------------------------------------------------
    public void EndOfReplay()
    {
        //cancel the fadeout
        EndOfReplay endReplayScript = (EndOfReplay)UnityEngine.Object.FindObjectOfType(typeof(EndOfReplay));

        // The state is set to none first, so Update does nothing more with this replay even if
        // later steps run again.
        m_state = eRecorderState.state_none;
        if (endReplayScript != null && !m_isSkiped)
        {
            m_isSkiped = true;
            //skip the fadeout logic, not good when skipping weird stuff
            endReplayScript.SendMessage("Skip");
        }

        m_carRef.OnReplayEnd();
        // Snapshots are cleared at the end of every playback, so replaying needs ReadReplay again.
        ClearSnapshots();
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public snapShot GetFirstPlaybackSnapshot()
    {
        return m_currentReplay.m_arSnapshots[0];
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public snapShot GetLastPlaybackSnapshot()
    {
        // Requires at least one snapshot; with zero the index would be -1.
        return m_currentReplay.m_arSnapshots[m_currentReplay.m_nbSnaps - 1];
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public Quaternion GetCurrentPlaybackSnapshotRotation(bool isInterpolated)
    {
        //replay was not initialized, return default rotation
        if (m_currentReplay != null && m_currentReplay.m_nbSnaps > 0)
        {
            // The interpolated path reads the next snapshot as well, so the fractional position
            // must stay below the last index. The plain path returns the snapshot at the index set
            // by the last Update.
            if (isInterpolated)
            {
                //do lerp between interp snaps
                float interpolnSnap = GetPlaybackSnapInterpolation();
                int snapIdx = (int)interpolnSnap;

                interpolnSnap -= snapIdx;
                return Quaternion.Slerp(m_currentReplay.m_arSnapshots[snapIdx].rot(),
                                                 m_currentReplay.m_arSnapshots[snapIdx + 1].rot(),
                                                 interpolnSnap);
            }
            else
            {
                return m_currentReplay.m_arSnapshots[m_snapIdx].rot();
            }
        }
        else
        {
            // With no replay loaded, the identity rotation is returned instead of reading the
            // array.
            return Quaternion.identity;
        }
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public Vector3 GetPlaybackSnapshotPosition(int index)
    {
        if (m_currentReplay != null && m_currentReplay.m_nbSnaps > 0)
        {
            return m_currentReplay.m_arSnapshots[index].pos();
        }
        else
        {
            return Vector3.zero;
        }
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public Vector3 GetOffsetPlaybackSnapshotPosition(int offset)
    {
        //replay was not initialized, return default position
        if (m_currentReplay != null && m_currentReplay.m_nbSnaps > 0)
        {
            // The offset is clamped to the recorded range, so at index 0 an offset of -2 reads
            // snapshot 0, and past the end it reads the last snapshot.
            int index = Mathf.Clamp(m_snapIdx + offset, 0, m_currentReplay.m_nbSnaps - 1);
            return GetPlaybackSnapshotPosition(index);
        }
        else
        {
            return Vector3.zero;
        }
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public float GetPlaybackSpeed()
    {
        if (m_snapIdx < m_currentReplay.m_nbSnaps - 1)
        {
            // Returns the recorded car speed at the current snapshot without interpolation, and 0
            // once on the last snapshot.
            return m_currentReplay.m_arSnapshots[m_snapIdx].carSpeed;
        }
        return 0.0f;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public Vector3 GetPlaybackDirection()
    {
        if (m_snapIdx < m_currentReplay.m_nbSnaps - 2)
        {
            // Direction is the unit vector from the current snapshot to the next one. It is zero
            // in the last two snapshots, where the next point could be clamped to the same one.
            Vector3 dir = GetOffsetPlaybackSnapshotPosition(1) - GetOffsetPlaybackSnapshotPosition(0);
            return dir.normalized;
        }
        return Vector3.zero;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public void AdjustSnapshotIndexToPosition(Vector3 pos, float timeDeltaNorm)
    {
        // Positions around the current index are all clamped through
        // GetOffsetPlaybackSnapshotPosition, so they stay valid near either end.
        Vector3 curPos = GetOffsetPlaybackSnapshotPosition(0);
        Vector3 nextPos = GetOffsetPlaybackSnapshotPosition(1);
        Vector3 twoAheadPos = GetOffsetPlaybackSnapshotPosition(2);
        Vector3 prevPos = GetOffsetPlaybackSnapshotPosition(-1);
        Vector3 twoBehindPos = GetOffsetPlaybackSnapshotPosition(-2);

        float prevDist = Vector3.Distance(prevPos, pos);
        float twoPrevDist = Vector3.Distance(twoBehindPos, pos);
        float nextDist = Vector3.Distance(nextPos, pos);
        float curDist = Vector3.Distance(curPos, pos);
        float twoNextDist = Vector3.Distance(twoAheadPos, pos);

        // Moves at most one step per call: forward if the point two snapshots ahead is closer to
        // pos than the current one, otherwise backward if the point two behind is closer.
        if (twoNextDist < curDist)
        {
            m_snapIdx++;
        }
        else if (twoPrevDist < curDist)
        {
            m_snapIdx--;
        }

        // Folds the normalized delta into the first half and doubles it, so 0.3 becomes 0.6 and
        // 0.8 becomes 0.3 then 0.6. The clock is then rebuilt from the adjusted index, so the next
        // Update continues from there.
        if (timeDeltaNorm > 0.5f) timeDeltaNorm -= 0.5f;
        m_playbackTimeSum = (m_snapIdx + timeDeltaNorm*2) * c_updateSkip * Time.fixedDeltaTime;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    public snapShot GetSnapshot()
    {
		// Without a car there is nothing to sample, and FixedUpdate stores the null in the array.
		if(m_carRef == null)
			return null;
		
        snapShot ss = new snapShot();
        ss.pos(transform.position);
        ss.rot(transform.rotation);
		ss.motorSpeed = m_carRef.SpeedCurrent;
		ss.carSpeed = m_carRef.MySpeed;
		ss.slideSpeed = m_carRef.SlideSpeed;
		ss.steer = m_carRef.Steer;
        // The score comes from the HUD combo total, so recording needs that controller chain to be
        // set up on the car.
        ss.score = m_carRef.hudController.ComboController.TotalPoints;
		ss.gear = m_carRef.GearCurrent;
        return ss;
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ClearSnapshots()
    {
        // Only the slots up to the count are nulled, which releases the snapshot objects; the
        // array itself stays allocated for the next recording.
        for (int i = 0; i < m_currentReplay.m_nbSnaps; i++)
        {
            m_currentReplay.m_arSnapshots[i] = null;
        }
        m_currentReplay.m_nbSnaps = 0;

    }
    //-----------------------------------------------------------------------------------------------------------------------------
    private Vector3 GetCubicHermiteSpline(int index, float tNorm)
    {
        // Four control points around the index, clamped at both ends. Index 0 gives 0,0,1,2 and
        // the last index n-1 gives n-2,n-1,n-1,n-1, so the curve flattens at the edges instead of
        // reading outside the array.
        int[] indices = new int[4];

        indices[0] = (index - 1) < 0 ? 0 : (index - 1);
        indices[1] = index;
        indices[2] = (index + 1) >= m_currentReplay.m_nbSnaps ? index : (index + 1);
        indices[3] = (index + 2) >= m_currentReplay.m_nbSnaps ? indices[2] : (index + 2);

        Vector3 prevPos = m_currentReplay.m_arSnapshots[indices[0]].pos();
        Vector3 curPos = m_currentReplay.m_arSnapshots[indices[1]].pos();
        Vector3 nextPos = m_currentReplay.m_arSnapshots[indices[2]].pos();
        Vector3 twoAheadPos = m_currentReplay.m_arSnapshots[indices[3]].pos();

        float tNorm2 = tNorm * tNorm;
        float tNorm3 = tNorm2 * tNorm;

        // Catmull-Rom basis weights, halved below. At t = 0 they are (0,2,0,0), giving exactly
        // curPos, and at t = 1 they are (0,0,2,0), giving exactly nextPos, so the curve passes
        // through every snapshot.
        Vector4 sample = new Vector4(
            -tNorm3 + 2.0f * tNorm2 - tNorm,
            3.0f * tNorm3 - 5.0f * tNorm2 + 2.0f,
            -3.0f * tNorm3 + 4.0f * tNorm2 + tNorm,
            tNorm3 - tNorm2);

        return new Vector3(
            0.5f * (sample.x * prevPos.x + sample.y * curPos.x + sample.z * nextPos.x + sample.w * twoAheadPos.x),
            0.5f * (sample.x * prevPos.y + sample.y * curPos.y + sample.z * nextPos.y + sample.w * twoAheadPos.y),
            0.5f * (sample.x * prevPos.z + sample.y * curPos.z + sample.z * nextPos.z + sample.w * twoAheadPos.z));
    }
}
