/*
 * Drives a chase camera from LateUpdate. The position eases toward a goal point built from the
 * target and its parent, and the rotation looks at the parent with an optional roll from the
 * player's steering. The field of view widens with the player's speed at a capped rate per frame.
 * InitializeCamera and InitializeReplayCamera copy tuning values from CONST, snap the camera onto
 * its goal and seed lastGoalPos, which UpdatePosition then keeps as the previous frame's goal.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
	#region Members

	public static CameraFollow		INSTANCE = null;
	/// <summary>
	/// Largest change of field of view, in degrees, per LateUpdate, so the rate depends on frame
	/// rate: at 60 frames per second the view changes by at most 3 degrees a second.
	/// </summary>
	private const float				maxFOVDelta = 0.05f;
    
	public Transform				target;
	public float					height = -1f;
	public float					distance = 10f;
	public float					smooth = 20f;
	public float					xFactor;

	private bool					isStablizerOn = true;
	public float					maxFOVOffset = 20f;

	private Vector3 				vel;
	private carController			playerRef;
	private bool					isReplay;
	/// <summary>
	/// Remembers that the stabilizer was on when a controller took over, so UpdateRotation can
	/// switch it back on once no controller is active.
	/// </summary>
	private bool 					oldStabization;

	private Vector3					lastGoalPos = Vector3.zero;
	private float					cameraSpeed = 0.005f;
	private float					smoothValue = 1.0f;
	private float					wantedAngle;

	private float					speedFactor;
	private float					prevSteer;
	private float					finalAngle;
	private float					xOffset;

	//FOR HEADTRACK
	public float initFOV;

	private GameObject HeadTrackReference;
	private HeadTrackDirection headTrackDirection;
	private float lerpValue;
	private float currentInputValue;
	private float incrementingValue;

	private enum HeadTrackDirection
	{
		None	,
		Left ,
		Right  
	};

    #endregion

	#region Methods
	void Awake ()
	{
		INSTANCE	= this;
	}
	
    void Start () 
	{
	    CONST.InitCameraProperty(GAME_SETTINGS.CameraMode);
		InitializeCamera();
	}

    public void InitializeCamera()
    {
        height = CONST.CAMERA_HEIGHT;
        smooth = CONST.CAMERA_SMOOTH;
        distance = CONST.CAMERA_DIST;
		xFactor = CONST.CAMERA_X_FACTOR;

		maxFOVOffset = CONST.CAMERA_MAX_FOV_OFFSET;
		initFOV = CONST.CAMERA_INIT_FOV;

		if (target == null && GameObject.FindWithTag ("cameraNode")) 
		{
			target		= GameObject.FindWithTag ("cameraNode").transform;
		}

        if (GAME_SETTINGS.StabilityState == eActiveState.disabled ||
           GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel)
        {
            isStablizerOn = false;
        } else
        {
            isStablizerOn = true;
        }

        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            isStablizerOn = false;
        }

		// Snapping to the goal and storing it as lastGoalPos lets the first SmoothApproach start
		// from rest instead of sweeping in from wherever the camera was placed.
		lastGoalPos = GetGoalPosition();
		transform.position = lastGoalPos;	
		UpdateRotation();

		isReplay = false;

        Debug.Log("isStablizerOn " + isStablizerOn + " oldStabization " + oldStabization + " - " + GAME_SETTINGS.SteeringType);
	}

	public void InitializeReplayCamera()
	{
		CONST.InitReplayCameraProperty();

		height 			= CONST.CAMERA_HEIGHT;
		smooth 			= CONST.CAMERA_SMOOTH;
		distance 		= CONST.CAMERA_DIST;
		xFactor	 		= CONST.CAMERA_X_FACTOR;
		maxFOVOffset	= CONST.CAMERA_MAX_FOV_OFFSET;
		initFOV			= CONST.CAMERA_INIT_FOV;

		isStablizerOn 	= false;
		lastGoalPos 	= GetGoalPosition();

		transform.position = lastGoalPos;	
		UpdateRotation();

		isReplay 		= true;
	}

	public void setPlayerRef(carController newRef)
	{
		playerRef = newRef;
	}

	void LateUpdate()
	{
		UpdatePosition();
		UpdateRotation();

		// FOV steps are fixed per frame rather than scaled by time, so they are skipped while the
		// game is paused or the frame has no elapsed time.
		if (Time.deltaTime != 0.0f && Time.timeScale != 0.0f)
			UpdateFOV();
	}
	
	void UpdatePosition ()
	{
		Vector3 goalPos = GetGoalPosition();
				
		// When the goal has not moved, the camera holds its current position for this frame.
		if(lastGoalPos != goalPos)
		{
			transform.position = SmoothApproach(transform.position, lastGoalPos, goalPos, smooth);
		}
		
		lastGoalPos = goalPos;
		
	}

	void UpdateRotation ()
	{
		if(GAME_SETTINGS.CameraMode == eCameraMode.Hood)
		{
			transform.forward = target.parent.forward;
		}
		else
		{
			wantedAngle = 0;

			// Any active controller turns the roll off and zeroes the smoothed steer, so when the
			// roll is restored it eases in from level.
			if (RRInput.AnyActiveController())
            {
                if (isStablizerOn)
                {
                    oldStabization = true;
                }
                isStablizerOn = false;
                wantedAngle = 0;
                prevSteer = 0;

            } else if (oldStabization)
            {
                isStablizerOn = true;
                oldStabization = false;
            }
            
            if (isStablizerOn)
			{
				// Eases toward the opposite of the steering input. For example, with
				// Time.deltaTime*CAMERA_STEER_SMOOTH of 0.5 and Steer 1, prevSteer goes 0, -0.5,
				// -0.75, and wantedAngle is MAX_CAMERA_TILT times that.
				prevSteer 		= Mathf.Lerp(prevSteer, -playerRef.Steer, Time.deltaTime*CONST.CAMERA_STEER_SMOOTH);
				wantedAngle 	=  CONST.MAX_CAMERA_TILT * prevSteer;
			}
			Quaternion rotation = Quaternion.LookRotation (target.parent.position-transform.position);
			wantedAngle+= rotation.eulerAngles.z;
			transform.rotation = Quaternion.Euler(rotation.eulerAngles.x + xFactor,rotation.eulerAngles.y,wantedAngle);   


		}
		
	}

	/// <summary>
	/// Eases toward a moving goal by estimating its velocity from the last two goals. With t =
	/// deltaTime*speed, a goal moving steadily is followed at a lag of its velocity divided by
	/// speed, e.g. 20 units a second with speed 20 trails by 1 unit. One step: camera and old goal
	/// at 0, new goal at 1 and t = 1 give v = 1, f = 1 and a result of e^-1, about 0.37.
	/// </summary>
	Vector3 SmoothApproach(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float speed)
	{
		if(Time.deltaTime != 0)
		{
			float t = Time.deltaTime * speed;
			var v = (targetPosition - pastTargetPosition) / t; 
			var f = pastPosition - pastTargetPosition + v; 
			return targetPosition - v + f * Mathf.Exp(-t);
		}
		
		return pastPosition;
	}

	void UpdateFOV () 
	{

        // Negative speed counts as zero. With initFOV 60, maxFOVOffset 20 and half of
        // CAR_MAX_POSSIBLE_SPEED, the goal is 70 degrees, which is then clamped to 1 to 179.
        float fov = initFOV + maxFOVOffset * (Mathf.Max(0, playerRef.MySpeed) / CONST.CAR_MAX_POSSIBLE_SPEED);
        fov = Mathf.Clamp(fov, 1f, 179f);

        float fovDelta = fov - gameObject.GetComponent<Camera>().fov;
		
		gameObject.GetComponent<Camera>().fov += Mathf.Clamp(fovDelta, -maxFOVDelta, maxFOVDelta) ;
		
	}

	Vector3 GetGoalPosition ()
	{
		if(isReplay)
		{
			// The replay offset uses height on two axes: height 2 puts the camera 2 along x and 2
			// below the parent.
			return target.parent.position + new Vector3(height, -height, 0);
		}
		else
		{
			// distance scales the parent-to-target vector: a target 1 unit behind its parent with
			// distance 10 puts the goal 10 units behind, and then height is added on y.
			return target.parent.position + (target.position - target.parent.position) * distance + (new Vector3(0, height, 0));
		}
	}
#endregion
}
