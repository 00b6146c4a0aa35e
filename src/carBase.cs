/*
 * Abstract Unity behaviour that gives every car its shared physics, visuals, effects and race
 * bookkeeping. Start finds the wheels, body, lights, bumpers, smoke, sparks and skid-mark
 * locators, gating the optional ones through QUALITY_SPECS, and wraps the two front wheels in
 * steer columns. The protected update steps (updatePhysics, updateWheels, UpdateEffects,
 * updateBumpers, updateOutOfTrack) are never called by this class; they rely on the objects Start
 * found, so Start must run first. Trigger callbacks count lap points and checkpoints and keep the
 * current road segment. Collision callbacks drive bumpers, damage, sounds, sparks and subclass
 * hooks, but only while the game is running or replaying.
 */
using UnityEngine;

public abstract class carBase : MonoBehaviour 
{
	
	public const float REVERSE_SPEED = -0.5f;
	public const float BURNOUT_START_MIN_SPEED = 0.5f;
	// Main values
	public Recorder recRef;
	/// <summary>
	/// Minimum gap between two damage applications in OnCollisionBumper, in seconds scaled by
	/// Time.timeScale.
	/// </summary>
	private const float damageTimeDelta = 1.0f;
	public HUDController hudController;
	protected GameController m_gameController;
	protected eCarType carType;

	/// <summary>
	/// Zero-based, parsed from the trigger's name by MarkLapCheckPoint.
	/// </summary>
	protected int lastCheckIdx; //current lap check point
	/// <summary>
	/// Net lap-point count: +1 for each step to the next index, -1 for any other change of index.
	/// </summary>
	protected int lapCheckCount;
	public bool isGoingLapCheckForward;
	
	/// <summary>
	/// Last checkpoint trigger entered, null until the first one. Its prev and next checkpoints
	/// define the road segment used for distance, gizmos and the out-of-track snap.
	/// </summary>
	protected CheckPoint targetCheckpoint;
	protected Vector3 targetTrackDirection = Vector3.zero;
	
	/// <summary>
	/// Checkpoint counterparts of lastCheckIdx and lapCheckCount, maintained by
	/// UpdateDirectionForward.
	/// </summary>
	protected int LastDirectionIdx;
	public int DirectionCounter;
	public bool isGoingDirectionForward = true;
	
	protected Transform carBody;

	protected float myAngle;
	/// <summary>
	/// Horizontal speed magnitude, negated by updatePhysics when the car moves backward.
	/// </summary>
	protected float mySpeed;

	protected float slideSign;
	/// <summary>
	/// Sideways velocity along transform.right; positive when sliding to the car's right.
	/// </summary>
	protected float slideSpeed;
	/// <summary>
	/// Lateral grip used above speed 11; below that, updatePhysics uses a grip of 2 instead.
	/// </summary>
	protected float wheelGrip = 0.2f;

	/// <summary>
	/// Raw steer input; the Steer getter multiplies it by _steeringFactor.
	/// </summary>
	protected float horizontal;
	protected bool ebrake;
	/// <summary>
	/// Counts half as much as brake in the brake factor.
	/// </summary>
	protected float handbrake;

	/// <summary>
	/// Set by SetSteerSensitivity. It enters the turning torque twice: once through Steer and once
	/// directly.
	/// </summary>
	protected float _steeringFactor = 1.0f;
	protected float turnSpeed = 0.01f;
	
	protected float brake;
	/// <summary>
	/// Deceleration at full braking; the brake force is mass times this value.
	/// </summary>
	public float maxBrakeAccel = 10.0f;
	protected Vector3 brakeForce;

	protected float steeringOffset = 1.0f;
	
	protected float suspensionOffset;
	protected float weightDistributionOffset;
	
	protected int gearCount = 4;
	protected float gearChangeTimeCtr;
	/// <summary>
	/// Also used as the GearAudioMult index (negatives read index 0). Burnouts are detected only in
	/// gear 0.
	/// </summary>
	protected int gearCurrent;

	protected float speedMax = 7000.0f;
	protected float speedLast;
	protected float speedCurrent;
	protected float speedAccel = 0.1f;
	
	private GameObject groundLight;
	private GameObject brakeLights;
	private GameObject headBeams;
	private GameObject headLights;
	private GameObject reverseLights;
	
	/// <summary>
	/// Update countdown set to 10 by ResetEffects; when updateBumpers brings it to zero, the
	/// bumpers' local poses are reset.
	/// </summary>
	private int doPostponedReset;
	public carBumper frontBumper;
	public carBumper rearBumper;
	private float damageTimer;
	/// <summary>
	/// Accumulates only while the game state is GameRunning.
	/// </summary>
	protected float damage;
	
	public eCarSoundType carSoundType = eCarSoundType.None;
	public CarSoundController carSounds;
	
	protected GameObject frontLeftSteer;
	protected GameObject frontRightSteer;
	protected float torqueMultiplier = 1.25f;
	public float wheelRadius = 0.6f;
	/// <summary>
	/// Filled from eCarWheel 0 to 3. Indices 0 and 1 are steered front wheels; 2 and 3 are rear
	/// wheels that get the burnout spin and have smoke placed between them.
	/// </summary>
	protected Transform[] wheelT = new Transform[4];
	
	/// <summary>
	/// Scaled-clock time at which the burnout ends; 0 means no burnout is active.
	/// </summary>
	public float burnoutTimer = 0.0f;
	public float burnoutLength = 5.0f;
	protected bool isBurnOut = false;
	public bool isParticleLock;
	
	public BackfireController backfireController;
	
	protected ParticleSystem tireSmoke;
	protected ParticleSystem tireSmoke_offtrack;
	protected bool isBonusZone = false;
	protected bool isOfftrack = false;
	/// <summary>
	/// Time of the last spark-producing contact; sparks switch off maxSparksTime (scaled) after it.
	/// </summary>
	private float lastCollisionTime;
	private ParticleEmitter sparks01;
	private ParticleEmitter sparks02;
	
	protected Skidmarks skid;
	
	public bool isFrontSkidMark = false;
	public bool isBackSkidMark = false;
	
	private Transform skidMarkLocatorFrontLeft;
	private Transform skidMarkLocatorFrontRight;
	private Transform skidMarkLocatorBackLeft;
	private Transform skidMarkLocatorBackRight;
	
	/// <summary>
	/// Previous mark index per wheel, handed back to AddSkidMark each time; ResetEffects restores
	/// -1.
	/// </summary>
	protected int frontLeftLastIndex = -1;
	protected int frontRightLastIndex = -1; 
	protected int backLeftLastIndex = -1; 
	protected int backRightLastIndex = -1;
	
	private float lastSkidTime;
	
	/// <summary>
	/// maxSparksTime is the spark duration, smokeY the world height of the smoke emitters, and the
	/// skid deltas are blended by speed in StartSkidMark.
	/// </summary>
	private const float maxSparksTime = 0.1f;
	private const float smokeY = 0.5f;
	private const float minSkidTimeDelta = 0.005f;
	private const float maxSkidTimeDelta = 0.03f;
	public eCarType CarType { get { return carType; } set { carType = value; } }
	
	public bool EBrake { get { return ebrake; } }
	public bool IsBonusZone { get { return this.isBonusZone; } }
	public float SlideSign { get { return slideSign; } }
	
	public virtual float SlideSpeed 
	{ 
		get { return slideSpeed; } 
		set { slideSpeed = value; } 
	}
	
	public virtual float Steer { get { return horizontal * _steeringFactor; } set { horizontal = value; } }
	public float SteeringSensitivity { get { return _steeringFactor; } set { _steeringFactor = value; } }
	
	public float MyAngle { get { return myAngle; } }
	
	public virtual float MySpeed 
	{ 
		get 
		{
		   return mySpeed; 
		} 
		set 
		{ 
		   mySpeed = value; 
		} 
	}
	
	public virtual float SpeedLast 
	{ 
		get { return speedLast; } 
		set { speedLast = value; } 
	}
	
	public virtual float SpeedCurrent 
	{ 
		get { return speedCurrent; } 
		set { speedCurrent = value; } 
	}
	
	/// <summary>
	/// Each gear accessor looks up the car spec anew for the current carType.
	/// </summary>
	public float GearChangeTime { get { return CAR_SPECS.GetCarSpecs(carType).GearChangeTime; } }
	public float[] GearLowTresholds { get { return CAR_SPECS.GetCarSpecs(carType).GearLowThresholds; } }
	public float[] GearHighTresholds { get { return CAR_SPECS.GetCarSpecs(carType).GearHighThresholds; } }
	public float[] GearAccelMult { get { return CAR_SPECS.GetCarSpecs(carType).GearAccelMult; } }
	public float GearAudioMult { get { return CAR_SPECS.GetCarSpecs(carType).GearAudioMult[Mathf.Max(0, gearCurrent)]; } }
	
	public int GearCurrent 
	{
		get { return gearCurrent; } 
		set { gearCurrent = value; } 
	}
	
	public float Damage { get { return damage; } }
	
	/// <summary>
	/// Headlights and beams also need HasLightBeams, and the ground light needs HasGroundLight;
	/// passing false switches all three off.
	/// </summary>
	public void ActiveLightSystem(bool value)
	{
		ActiveBeamLight(value && QUALITY_SPECS.HasLightBeams());
		ActiveHeadLight(value && QUALITY_SPECS.HasLightBeams());		
		ActiveGroundLight(value && QUALITY_SPECS.HasGroundLight());
	}
	
	public void ActiveGroundLight(bool value)
	{
		groundLight.SetActiveRecursively(value);
	}
	
	public void ActiveHeadLight(bool value)
	{
		headLights.SetActiveRecursively(value);
	}
	
	public void ActiveBeamLight(bool value)
	{
		headBeams.SetActiveRecursively(value);
	}
	
	public void ActiveBrakeLight(bool value)
	{
		brakeLights.SetActiveRecursively(value);
	}
	
	public void ActiveReverseLight(bool value)
	{
		reverseLights.SetActiveRecursively(value);
	}
	
	public virtual void Start() 
	{	
		// Must run first because SetupSmokeEmitters reads wheelT.
		SetupWheels();
		
		// carBody must be found before the headlights, brake lights and reverse lights, which are
		// searched under it.
		carBody = GameUtil.FindChildByName(gameObject, "car_body").transform;
		
		groundLight = GameUtil.FindChildByName(gameObject, "light_ground");
		headBeams = GameUtil.FindChildByName(gameObject, "headbeams");
		headLights = GameUtil.FindChildByName(carBody.gameObject, "headlights");
		brakeLights = GameUtil.FindChildByName(carBody.gameObject, "brakelights");
		// Some bodies name this child with a capital letter, so that name is tried next.
		if (!brakeLights)
		{
			brakeLights = GameUtil.FindChildByName(carBody.gameObject, "Brakelights");
		}
		reverseLights = GameUtil.FindChildByName(carBody.gameObject, "reverselights");
		
		// Every light is switched off first; the track spec then decides whether the light system
		// comes back on.
		groundLight.SetActiveRecursively(false);
		headBeams.SetActiveRecursively(false);
		headLights.SetActiveRecursively(false);
		brakeLights.SetActiveRecursively(false);
		reverseLights.SetActiveRecursively(false);
		
		ActiveLightSystem(TRACKS.GetTrackSpec(CONST.TRACK_TYPE).m_hasHeadLights);
		
		if (QUALITY_SPECS.HasBackfire())
		{
			if (carBody)
			{
				backfireController = new BackfireController(carBody.gameObject);
			}
			else
			{
				Debug.LogError("Car body is null!", gameObject);
			}
		}
		
		hudController = HUDController.GetInstance();
		m_gameController = GameController.GetInstance();
		
		sCarSpec specs = CAR_SPECS.GetCarSpecs(carType);
		carSoundType = specs.CarSoundType;
		torqueMultiplier = specs.TorqueMultiplier;

		damage = 0;
		damageTimer = 0;
		
		if (QUALITY_SPECS.HasDynamicBumpers())
		{
			GameObject frontbumperGo = GameUtil.FindChildByName(this.gameObject, carBumper.FRONTBUMPERNAME);
			GameObject rearbumperGo = GameUtil.FindChildByName(this.gameObject, carBumper.REARBUMPERNAME);

			// A missing bumper child leaves the matching field as it was.
			if (frontbumperGo)
			{
				frontBumper = frontbumperGo.GetComponent(typeof(carBumper)) as carBumper;
			}
			if (rearbumperGo)
			{
				rearBumper = rearbumperGo.GetComponent(typeof(carBumper)) as carBumper;
			}
		}
	
		if (QUALITY_SPECS.HasTireSmoke(IsOpponent()))
		{
			tireSmoke = GameUtil.FindChildByName(gameObject, "tireSmoke").GetComponent<ParticleSystem>();
			// Initial setup uses the non-reset quality values (false); ResetEffects later switches
			// to the reset ones (true).
			tireSmoke.emissionRate = QUALITY_SPECS.GetTireSmokeEmissionRate(false, IsOpponent());
			tireSmoke.startLifetime = QUALITY_SPECS.GetTireSmokeLifetime(false, IsOpponent());
		}
		
		if (QUALITY_SPECS.HasDirtParticles(IsOpponent()))
		{
			tireSmoke_offtrack = GameUtil.FindChildByName(gameObject, "tireSmoke_offtrack").GetComponent<ParticleSystem>();
			tireSmoke_offtrack.emissionRate = QUALITY_SPECS.GetTireSmokeEmissionRate(false, IsOpponent());
			tireSmoke_offtrack.startLifetime = QUALITY_SPECS.GetTireSmokeLifetime(false, IsOpponent());
		}
		
		if (QUALITY_SPECS.HasSparks())
		{
			sparks01 = GameUtil.FindChildByName(gameObject, "sparks01").GetComponent<ParticleEmitter>();
			sparks02 = GameUtil.FindChildByName(gameObject, "sparks02").GetComponent<ParticleEmitter>();
			
			sparks01.emit = false;
			sparks02.emit = false;
		}
		
		// Placed after the smoke lookups because it moves the objects found there.
		SetupSmokeEmitters();
		
		if (QUALITY_SPECS.HasSkidMarks(IsOpponent()))
		{
			// Each car gets its own skid-mark object, named after the car.
			GameObject skidGO = Instantiate(Resources.Load("Prefabs/InGame/Skidmarker")) as GameObject;
			skidGO.name = "Skidmarks_" + gameObject.name;
			skid = skidGO.GetComponent("Skidmarks") as Skidmarks;
			skid.MaxMarks = QUALITY_SPECS.GetSkidMarkQuantity(false, IsOpponent());
			
			skidMarkLocatorFrontLeft = GameUtil.FindChildByName(gameObject, "skidMarkLocatorFrontLeft").transform;
			skidMarkLocatorFrontRight = GameUtil.FindChildByName(gameObject, "skidMarkLocatorFrontRight").transform;
			skidMarkLocatorBackLeft = GameUtil.FindChildByName(gameObject, "skidMarkLocatorBackLeft").transform;
			skidMarkLocatorBackRight = GameUtil.FindChildByName(gameObject, "skidMarkLocatorBackRight").transform;
			
			// Rear marks are always drawn; front marks only on all-wheel-drive cars.
			isBackSkidMark = true;
			isFrontSkidMark = ( CAR_SPECS.GetCarSpecs(carType).WheelDrive == eWheelDrive.wheeldrive_all );
		}
		
		carSounds = gameObject.GetComponentInChildren<CarSoundController>();
		carSounds.Init();
		
		SetSteerSensitivity();
	}
	
	/// <summary>
	/// Keeps the ground light level by zeroing its pitch and roll while keeping its yaw.
	/// </summary>
	public virtual void LateUpdate()
	{
		if(groundLight != null && groundLight.activeInHierarchy) 
		{
			groundLight.transform.eulerAngles = new Vector3(0, groundLight.transform.eulerAngles.y, 0);
		}
	}
	
	/// <summary>
	/// Reads the index after the underscore and subtracts 1, so "lap_3" gives idx 2. Entering index
	/// (last+1) mod count counts as forward (with 5 points, 4 to 0 is forward). Any other change
	/// counts backward, and re-entering the same point changes nothing.
	/// </summary>
	private void MarkLapCheckPoint(GameObject obj)
	{
		int idx = int.Parse(obj.name.Substring(obj.name.IndexOf('_') + 1, obj.name.Length - obj.name.LastIndexOf('_') - 1)) - 1;

		if (lastCheckIdx != idx)
		{
			isGoingLapCheckForward = (idx == ((lastCheckIdx + 1) % m_gameController.LapPointList.Count));
			lapCheckCount += isGoingLapCheckForward ? 1 : -1;
		}
		lastCheckIdx = idx;
	}
	
	/// <summary>
	/// Magnitude of the drive force along the car's flattened forward; the base version returns 0,
	/// so the car gets no drive.
	/// </summary>
	protected virtual float calcEngine()
	{
		return 0;
	}
	
	protected void updatePhysics()
	{
		Vector3 globalVelocity = this.GetComponent<Rigidbody>().velocity;
		// World velocity with the vertical part removed, despite the name.
		Vector3 localVelocity = new Vector3(globalVelocity.x, 0, globalVelocity.z);
		
		// PHYSICS
		Vector3 localForward = transform.TransformDirection(Vector3.forward);
		
		Vector3 projVelocityXZ = Vector3.Normalize(new Vector3(localForward.x, 0, localForward.z));
		
		slideSpeed = Vector3.Dot(transform.right, localVelocity);
		mySpeed = localVelocity.magnitude;
		
		// For example, brake 0.8 plus handbrake 1 gives 1.3, which is clamped to 1.
		float brakeFactor = brake + handbrake * 0.5f;
		if (brakeFactor > 1)
		{
			brakeFactor = 1;
		}
		Vector3 accelForce = projVelocityXZ * calcEngine();
		
		// Opposes horizontal motion. At zero velocity the normalized vector is zero, so no brake
		// force is applied.
		brakeForce = -localVelocity.normalized * brakeFactor * this.GetComponent<Rigidbody>().mass * maxBrakeAccel;
	
		GetComponent<Rigidbody>().AddForce(accelForce + brakeForce);
	
		// Steering authority grows with speed: Steer 0.5 at speed 20 gives 0.5, while Steer 1 at
		// speed 40 gives 2, clamped to 1.
		float steerAngle = Steer * steeringOffset * (mySpeed * 0.05f);
		steerAngle = Mathf.Clamp(steerAngle, -1, 1);
		
		// Forward speed at or below 0.1, including standing still, inverts the steering.
		if (IsCarReverse(0.1f))
		{
			steerAngle = -steerAngle;
		}
		
		Vector3 force = transform.up * turnSpeed * steerAngle * GetComponent<Rigidbody>().mass * 100.0f * _steeringFactor;
	
		GetComponent<Rigidbody>().AddTorque(force * torqueMultiplier);
	
		float slideGrip;
		// Below speed 11 grip is 2. Above it, wheelGrip applies (0.2 by default), and the e-brake
		// above speed 10 cuts it to a tenth (0.02).
		if (mySpeed < 11)
		{
			slideGrip = 2;
		}
		else
		{
			slideGrip = wheelGrip;
		}
		
		if (ebrake && mySpeed > 10)
		{
			slideGrip *= 0.1f;
		}
	
		// Pushes against the sideways velocity in proportion to mass and grip, so a higher grip
		// removes sliding faster.
		Vector3 slideForce = transform.right * (-slideSpeed * GetComponent<Rigidbody>().mass * slideGrip);
	
		GetComponent<Rigidbody>().AddForce(slideForce);
	
		// Gives mySpeed a sign: negative whenever the forward component is at or below 0.
		mySpeed *= IsCarReverse(0) ? -1.0f : 1.0f;
	}
	
	/// <summary>
	/// Parses the name the same way as MarkLapCheckPoint, but wraps with the checkpoint count.
	/// </summary>
	private void UpdateDirectionForward(GameObject obj)
	{
		int idx = int.Parse(obj.name.Substring(obj.name.IndexOf('_') + 1, obj.name.Length - obj.name.LastIndexOf('_') - 1)) - 1;

		if (LastDirectionIdx != idx)
		{
			isGoingDirectionForward = (idx == ((LastDirectionIdx + 1) % m_gameController.Checkpoints.Count));
			DirectionCounter += isGoingDirectionForward ? 1 : -1;
		}
		LastDirectionIdx = idx;
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		// Off-road state lasts from entering this layer's trigger until OnTriggerExit.
		if(other.gameObject.layer == (int)eLayer.offRoadZone)//Track_info
		{
			isOfftrack = true;
		}
		else if (other.gameObject.layer == (int)eLayer.lapPoint)//rrDetectChange
		{
			MarkLapCheckPoint(other.gameObject);
		}
		else if (other.gameObject.layer == (int)eLayer.checkPoint)
		{
			UpdateDirectionForward(other.gameObject);
			// Checkpoint triggers are expected to carry a CheckPoint component; its prev and next
			// define the current segment.
			targetCheckpoint = other.gameObject.GetComponent(typeof(CheckPoint)) as CheckPoint;
			targetTrackDirection = targetCheckpoint.trackDirection;
		}
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer == (int)eLayer.offRoadZone)
		{
			isOfftrack = false;
		}
	}
	
	/// <summary>
	/// Signed horizontal distance from the line through the segment's prev and next checkpoints,
	/// computed as a 2D cross product over the segment length. Example: prev (0,0,0), next
	/// (0,0,10), car (3,0,5) gives 30 / 10 = 3, with right of travel positive. Returns 0 without a
	/// checkpoint or when both ends coincide.
	/// </summary>
	public float GetDistanceFromRoadCenter(Vector3 posOffset)
	{
		if (targetCheckpoint)
		{
			Vector3 iPos = targetCheckpoint.prevCheckpoint.transform.position;
			Vector3 fPos = targetCheckpoint.nextCheckPoint.transform.position;
			Vector3 myPos = gameObject.transform.position + posOffset;
			
			float denominator = Mathf.Sqrt((fPos.x - iPos.x) * (fPos.x - iPos.x) + (fPos.z - iPos.z) * (fPos.z - iPos.z));
			float numerator = (myPos.x - iPos.x) * (fPos.z - iPos.z) - (myPos.z - iPos.z) * (fPos.x - iPos.x);
			return Mathf.Approximately(denominator, 0) ? 0 : (numerator / denominator);
		}
		return 0;
	}
	
	protected virtual void OnDrawGizmos() 
	{
		if (targetCheckpoint)
		{
			// Green when carType equals CONST.CAR_TYPE, blue otherwise; the magenta line joins the
			// car to the nearest point on the segment at car height.
			Gizmos.color = carType == CONST.CAR_TYPE? Color.green : Color.blue;
			Gizmos.DrawLine(targetCheckpoint.prevCheckpoint.transform.position, targetCheckpoint.nextCheckPoint.transform.position);
			
			float dist = 0.0f;
			float sqrDist = 0.0f;
			Vector3 ClosestPoint = GameUtil.ClosestPointOnLine(targetCheckpoint.prevCheckpoint.transform.position, targetCheckpoint.nextCheckPoint.transform.position, transform.position, ref dist, ref sqrDist);
			
			Gizmos.color = Color.magenta;
			Gizmos.DrawLine(new Vector3(ClosestPoint.x, transform.position.y, ClosestPoint.z), transform.position);
		}
	}
	
	/// <summary>
	/// True when forward local velocity is at or below minSpeed, so with the default 1.0 slow
	/// forward rolling also counts. False without a Rigidbody.
	/// </summary>
	public bool IsCarReverse(float minSpeed = 1.0f)
	{
		if ( GetComponent<Rigidbody>() ){
			Vector3 localVelocity = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);  
		 	return localVelocity.z <= minSpeed;	
		}       	
		return false;
	}
	
	public void SetSteerSensitivity() 
	{
		// Fallback for any setting not matched below.
		float sensitivity = 5;
		switch (GAME_SETTINGS.SensitivitySettings)
		{
			case eSensitivitySettings.min :
				sensitivity = CONST.STEERING_MIN;
				break;
			case eSensitivitySettings.low :
				// The five settings map to the minimum, quarter, middle, three-quarter and maximum
				// points: with min 1 and max 9, low is 3, medium 5 and high 7.
				sensitivity = ((CONST.STEERING_MAX + CONST.STEERING_MIN) / 2 + CONST.STEERING_MIN) / 2;
				break;
			case eSensitivitySettings.medium :
				sensitivity = (CONST.STEERING_MAX + CONST.STEERING_MIN) / 2;
				break;
			case eSensitivitySettings.high :
				sensitivity = ((CONST.STEERING_MAX + CONST.STEERING_MIN) / 2 + CONST.STEERING_MAX) / 2;
				break;
			case eSensitivitySettings.max :
				sensitivity = CONST.STEERING_MAX;
				break;
		}
		//сохраняем настройку в PlayerPrefs
		PlayerPrefsExt.SetFloat(CONST.KEY_STEERING_SENSITIVITY, sensitivity);
		
		// устанавливаем настройку на поведение машинок
		sensitivity = (sensitivity < 1 ? 1 : sensitivity);
		// After clamping to at least 1, a value of 5 yields exactly CONST.STEERING_FACTOR and 10
		// yields twice that. PlayerPrefs stores the value from before the clamp.
		_steeringFactor = (sensitivity / 5) * CONST.STEERING_FACTOR;
	}
	
	
		/// <summary>
		/// Restores effects after a reset. It reparents both bumpers to the body and clears their
		/// state, schedules a local-pose reset 10 updateBumpers calls later, stops sparks and
		/// smoke, and switches to the reset quality values.
		/// </summary>
		public void ResetEffects()
	{
		//Dynamic Bumpers
		if (QUALITY_SPECS.HasDynamicBumpers()) 
		{
			rearBumper.transform.parent = carBody;
			frontBumper.transform.parent = carBody;
			
			rearBumper.State = eBumperState.None;
			frontBumper.State = eBumperState.None;
			
			//delayed reset
			doPostponedReset = 10;
		}
		
		//sparks
		if (QUALITY_SPECS.HasSparks())
		{
			sparks01.emit = false;
			sparks02.emit = false;
		}
		
		//Smoke
		if (QUALITY_SPECS.HasTireSmoke(IsOpponent()))
		{
			tireSmoke.Stop();

			tireSmoke.emissionRate = QUALITY_SPECS.GetTireSmokeEmissionRate(true, IsOpponent());
			tireSmoke.startLifetime = QUALITY_SPECS.GetTireSmokeLifetime(true, IsOpponent());
		}

		if (QUALITY_SPECS.HasDirtParticles(IsOpponent()))
		{
			tireSmoke_offtrack.Stop();

			tireSmoke_offtrack.emissionRate = QUALITY_SPECS.GetTireSmokeEmissionRate(true, IsOpponent());
			tireSmoke_offtrack.startLifetime = QUALITY_SPECS.GetTireSmokeLifetime(true, IsOpponent());
		}
		
		if (QUALITY_SPECS.HasSkidMarks(IsOpponent()))
		{
			this.frontLeftLastIndex = -1;
			this.frontRightLastIndex = -1; 
			this.backLeftLastIndex = -1; 
			this.backRightLastIndex = -1;
			
			this.skid.MaxMarks = QUALITY_SPECS.GetSkidMarkQuantity(true, IsOpponent());
			
			// Clearing lastSkidTime lets the next StartSkidMark skip its throttle and lay
			// zero-intensity marks.
			this.lastSkidTime = 0.0f;
			
			this.StartSkidMark(0.0f);
		}
	}
	
	/// <summary>
	/// Each call moves the burnout end to now plus burnoutLength on the scaled clock; only a fresh
	/// burnout lays a zero-intensity mark first.
	/// </summary>
	public void DoBurnout()
	{
		if (burnoutTimer == 0)
		{
			this.StartSkidMark(0.0f);
		}
		burnoutTimer = Time.time * Time.timeScale + this.burnoutLength;
	}
	
	protected void UpdateEffects()
	{
		if (this.isParticleLock)
		{
			return;
		}
		
		// Rolling backward faster than 1 with SpeedCurrent above 0.4 in gear 0 keeps extending the
		// burnout.
		isBurnOut = (this.MySpeed < -1.0f && this.SpeedCurrent > 0.4f && gearCurrent == 0);
		
		if (isBurnOut)
		{
			this.DoBurnout();
		}
		
		if (burnoutTimer != 0.0f)
		{
			if (burnoutTimer > Time.time * Time.timeScale) 
			{	
				// Fades from 1 to 0 over the burnout: with length 5 and 2 s left, bf is 0.4. It is
				// used as smoke alpha and skid intensity.
				float bf = Mathf.Clamp01((burnoutTimer - Time.time * Time.timeScale) / burnoutLength);
				
				if (isOfftrack)
				{
					if (QUALITY_SPECS.HasDirtParticles(IsOpponent()))
					{
						if (!tireSmoke_offtrack.isPlaying) tireSmoke_offtrack.Play();
						tireSmoke_offtrack.enableEmission = true;
						tireSmoke_offtrack.startColor = new Color (1, 1, 1 ,bf);
					}
				}
				else
				{
					if (QUALITY_SPECS.HasTireSmoke(IsOpponent()))
					{
						if (!tireSmoke.isPlaying) tireSmoke.Play();
						tireSmoke.enableEmission = true;
						tireSmoke.startColor = new Color (1,1,1, bf);
					}
				}
				
				if (QUALITY_SPECS.HasSkidMarks(IsOpponent()))
				{
					StartSkidMark(bf);
				}
			}
			else
			{ 
				// On expiry a zero-intensity mark is laid and the timer is cleared.
				StartSkidMark(0.0f);
				burnoutTimer = 0.0f;
			}
		}
		else
		{
			burnoutTimer = 0.0f;
			float myslideSpeed = Mathf.Abs(this.SlideSpeed);
			// Reaches 1 at half of CONST.CAR_MAX_POSSIBLE_SPEED.
			float myspeed = Mathf.Clamp01(MySpeed * 2.0f / CONST.CAR_MAX_POSSIBLE_SPEED);
			
			if (QUALITY_SPECS.HasTireSmoke(IsOpponent()))
			{
				// Hysteresis: smoke starts above slide speed 5, stops at 2 or below, and keeps its
				// state in between.
				if (myslideSpeed > 5.0f)
				{
					if(!isOfftrack)
					{
						if (!tireSmoke.isPlaying) tireSmoke.Play();
						tireSmoke.enableEmission = true;
					}
					else
					{
						tireSmoke.enableEmission = false;
					}
					tireSmoke.startColor  = new Color (1, 1, 1, Mathf.Clamp( myspeed,0.2f , 1));
				}
				else if (myslideSpeed <= 2.0f)
				{
					 tireSmoke.enableEmission = false;
				}
			}
			
			if (QUALITY_SPECS.HasDirtParticles(IsOpponent()))
			{
				if (isOfftrack && MySpeed > 3.0f)
				{
					if(!tireSmoke_offtrack.isPlaying) tireSmoke_offtrack.Play();
					tireSmoke_offtrack.enableEmission = true;
					tireSmoke_offtrack.startColor  = new Color (1, 1, 1, Mathf.Clamp( myspeed,0.2f , 1));
				}
				else 
				{
					tireSmoke_offtrack.enableEmission = false;
				}
			}

			if (QUALITY_SPECS.HasSkidMarks(IsOpponent()))
			{
				if (myslideSpeed > 2.0f)
				{
					// Intensity is twice the slide speed relative to the maximum possible speed.
					StartSkidMark(myslideSpeed / CONST.CAR_MAX_POSSIBLE_SPEED * 2);
				}
			}
		}
		
		UpdateSparks();
	}
	
	/// <summary>
	/// Stops both emitters maxSparksTime (scaled) after the last hit. Until then, sparks01's z
	/// velocity blends from -2 at rest to -10 at half the maximum speed.
	/// </summary>
	protected void UpdateSparks()
	{
		if (this.isParticleLock)
		{
			return;
		}
		
		float speed = Mathf.Clamp01(this.MySpeed * 2.0f / CONST.CAR_MAX_POSSIBLE_SPEED);
		
		if (QUALITY_SPECS.HasSparks())
		{
			if (this.sparks01.emit || this.sparks02.emit)
			{
				if (Time.time >= lastCollisionTime + maxSparksTime * Time.timeScale)
				{
					this.sparks01.emit = false;
					this.sparks02.emit = false;
				}
				else
				{
					sparks01.localVelocity = new Vector3(sparks01.localVelocity.x, sparks01.localVelocity.y, ((1-speed) * -2.0f + speed * -10f));
				}
			}
		}
	}
	
	/// <summary>
	/// Throttle interval: 0.03 s at rest (also when reversing, since negative speed clamps to 0),
	/// 0.005 s at speed 20 or more, and 0.0175 s at speed 10. Each enabled axle then adds left and
	/// right marks, chaining their indices.
	/// </summary>
	protected void StartSkidMark(float intensity) 
	{
		float timeDelta = Mathf.Clamp01(this.MySpeed / 20.0f) * minSkidTimeDelta;
		float frameNative = 1.0f - Mathf.Clamp01(this.MySpeed / 20.0f);
		timeDelta += frameNative * maxSkidTimeDelta;
		
		if(Time.time < lastSkidTime + timeDelta * Time.timeScale) 
		{
			return;
		}
		lastSkidTime = Time.time;
		
		{
			if (isFrontSkidMark)
			{
				frontLeftLastIndex = this.skid.AddSkidMark(skidMarkLocatorFrontLeft.position, Vector3.up, intensity, frontLeftLastIndex);
				frontRightLastIndex = this.skid.AddSkidMark(skidMarkLocatorFrontRight.position, Vector3.up, intensity, frontRightLastIndex);
			}
			
			if (isBackSkidMark)
			{
				backLeftLastIndex = this.skid.AddSkidMark(skidMarkLocatorBackLeft.position, Vector3.up, intensity, backLeftLastIndex);
				backRightLastIndex = this.skid.AddSkidMark(skidMarkLocatorBackRight.position, Vector3.up, intensity, backRightLastIndex);
			}
		}
	}
	
	/// <summary>
	/// Switches smoke, dirt and sparks together, each only when its quality setting is on.
	/// </summary>
	protected void SetParticlesEmit(bool hasEmit)
	{
		if (QUALITY_SPECS.HasTireSmoke(IsOpponent()))
		{
			if (hasEmit)
			{
				if(!tireSmoke.isPlaying) tireSmoke.Play();
				tireSmoke.enableEmission = true;
			}
			else
			{
				tireSmoke.enableEmission = false;
			}
		}
		
		if (QUALITY_SPECS.HasDirtParticles(IsOpponent()))
		{
			if (hasEmit)
			{
				if(!tireSmoke_offtrack.isPlaying) tireSmoke_offtrack.Play();
				tireSmoke_offtrack.enableEmission = true;
			}
			else 
			{
				tireSmoke_offtrack.enableEmission = false;
			}
		}
		
		if (QUALITY_SPECS.HasSparks())
		{
			this.sparks01.emit = hasEmit;
			this.sparks02.emit = hasEmit;
		}
	}
	
	// SETUP ------------------------------------
	
	protected void SetupWheels()
	{
		// Wheel transforms are looked up by the names CAR_SPECS gives for eCarWheel 0 to 3.
		for (int i = 0; i < 4; i++)
		{
			wheelT[i] = GameUtil.FindChildByName(gameObject, CAR_SPECS.GetWheelName((eCarWheel)i)).transform;
		}

		frontLeftSteer = SetupSteerWheel(wheelT[0]);
		frontRightSteer = SetupSteerWheel(wheelT[1]);
	}
	
	protected void SetupSmokeEmitters()
	{
		//Move it to the ground
		if (QUALITY_SPECS.HasTireSmoke(IsOpponent()))
		{
			// Smoke sits halfway between the rear wheels at the fixed world height smokeY.
			tireSmoke.transform.position = (wheelT[2].transform.position + wheelT[3].transform.position) / 2;
			tireSmoke.transform.position = new Vector3(tireSmoke.transform.position.x, smokeY, tireSmoke.transform.position.z);
		}
		
		if (QUALITY_SPECS.HasDirtParticles(IsOpponent()))
		{
			tireSmoke_offtrack.transform.position = (wheelT[2].transform.position + wheelT[3].transform.position) / 2;
			tireSmoke_offtrack.transform.position = new Vector3(tireSmoke_offtrack.transform.position.x, smokeY, tireSmoke_offtrack.transform.position.z);
		}
	}

	/// <summary>
	/// Inserts a new parent with the wheel's pose between the wheel and its old parent, so steering
	/// yaw on the column and spin on the wheel stay separate.
	/// </summary>
	private GameObject SetupSteerWheel(Transform wheelTransform)
	{
		GameObject steer = new GameObject(wheelTransform.name + " Steer Column");
		steer.transform.position = wheelTransform.position;
		steer.transform.rotation = wheelTransform.rotation;
		steer.transform.parent = wheelTransform.parent;
		wheelTransform.parent = steer.transform;
		return steer;
	}
	
	protected virtual void updateWheels()
	{
		// Visual steer angle is steeringOffset times Steer times 40 degrees; Steer 0.5 gives 20
		// degrees.
		frontLeftSteer.transform.localEulerAngles = new Vector3(0, steeringOffset * this.Steer * 40.0f, 0);
		frontRightSteer.transform.localEulerAngles = new Vector3(0, steeringOffset * this.Steer * 40.0f, 0);

		float burstAdditiveSpeed = 0.0f;
		if (burnoutTimer != 0.0f)
		{	
			float bf = Mathf.Clamp01((burnoutTimer - Time.time * Time.timeScale) / burnoutLength);
			burstAdditiveSpeed += 10.0f * bf;
		}
		// Wheel spin per frame is speed over radius in degrees: speed 6, radius 0.6 and a 0.02 s
		// frame give about 11.5 degrees. During a burnout the rear wheels add up to 10 speed
		// units, fading with bf.
		Vector3 wheelRotationFront = -Vector3.left * ((this.MySpeed / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
		Vector3 wheelRotationBack = -Vector3.left * (((this.MySpeed + burstAdditiveSpeed) / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
		for (int i = 0; i < 4; i++)
		{
			if (i == 0 || i == 1)
			{
				wheelT[i].Rotate(wheelRotationFront);
			}
			else
			{
				wheelT[i].Rotate(wheelRotationBack);
			}
		}
	}
	
	protected void updateBumpers()
	{
		if (!QUALITY_SPECS.HasDynamicBumpers())
		{
			return;
		}
		
		//------if needed do a postponed reset for bumpers
		if (doPostponedReset > 0)
		{
			// Counts down once per call; reaching zero resets both bumpers' local rotation and
			// position under the body.
			if (--doPostponedReset <= 0)
			{
				doPostponedReset = 0;
				frontBumper.transform.localRotation = Quaternion.identity;
				frontBumper.transform.localPosition = Vector3.zero;

				rearBumper.transform.localRotation = Quaternion.identity;
				rearBumper.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// If the car's horizontal offset from the nearest point on the segment line exceeds the square
	/// root of 6000 (about 77.5 units), the car is moved back onto it with its height kept. This is
	/// skipped on parking tracks and before the first checkpoint.
	/// </summary>
	protected void updateOutOfTrack()
	{
		if (targetCheckpoint && CONST.TRACK_TYPE != eTrack.parking)
		{
			float dist = 0.0f;
			float sqrDist = 0.0f;
			Vector3 closestPoint = GameUtil.ClosestPointOnLine(targetCheckpoint.prevCheckpoint.transform.position, targetCheckpoint.nextCheckPoint.transform.position, transform.position, ref dist, ref sqrDist);
			Vector3 offsetPos = transform.position - new Vector3(closestPoint.x, transform.position.y, closestPoint.z);
			if (offsetPos.sqrMagnitude > 6000) 
			{
				transform.position = new Vector3(closestPoint.x, transform.position.y, closestPoint.z);
			}
		}
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if (GameController.GetInstance().GameCurrentState == GameState.GameRunning ||
			GameController.GetInstance().GameCurrentState == GameState.GameReplay)
		{
			// Order: bumper and damage first, then the subclass hook, then sparks.
			this.OnCollisionBumper(collision);
			this.OnCollisionEnterImpl(collision);
			this.OnCollisionSparks(collision);
		}
	}
	
	private void OnCollisionStay(Collision collision)
	{
		if (GameController.GetInstance().GameCurrentState == GameState.GameRunning ||
			GameController.GetInstance().GameCurrentState == GameState.GameReplay)
		{
			switch (collision.gameObject.layer)
			{
				case (int)eCollisionEvents.WALL:
					carSounds.PlayStaySound(eCarDamageSound.ScrapeBarrier);
					break;
			}

			this.OnCollisionStayImpl(collision);
			this.OnCollisionSparks(collision);
		}
	}
	
	private void OnCollisionBumper(Collision collision)
	{
		
		// Strong impacts qualify, and every impact qualifies during replay. A relative-velocity
		// angle above 155 degrees from forward hits the front bumper, anything else the rear;
		// bumpers react only while running.
		if (collision.relativeVelocity.magnitude > carBumper.MIN_BUMPER_COLLISION_MAGNITUDE ||
			GameController.GetInstance().GameCurrentState == GameState.GameReplay)
		{
			float anglefw = Vector3.Angle(collision.relativeVelocity, this.transform.forward);
						
			if (GameController.GetInstance().GameCurrentState == GameState.GameRunning)
			{
				if (frontBumper && anglefw > 155)
				{
					frontBumper.OnCollision(collision);
				}
				else if (rearBumper)
				{
					rearBumper.OnCollision(collision);
				} 
			}
		
			// Damage applies at most once per damageTimeDelta. Bodies of mass 200 cost 0.2 and
			// other cars 0, walls cost 0.1 and sticker objects 0.05. During replay sounds still
			// play, but damage is not added.
			if (Time.time > damageTimer + damageTimeDelta * Time.timeScale)
			{
				damageTimer = Time.time;
				float myDamage = 0.0f;
				
				switch (collision.gameObject.layer)
				{
					case (int)eCollisionEvents.CAR_AI:
					case (int)eCollisionEvents.PLAYER:
						if (collision.gameObject.GetComponent<Rigidbody>().mass == 200)
						{
							myDamage = 0.2f;
							carSounds.PlayDamage(eCarDamageSound.Car);
						}
						else
						{
							myDamage = 0.0f;
						}
						break;
					case (int)eCollisionEvents.WALL:
						myDamage = 0.1f;
						carSounds.PlayDamage(eCarDamageSound.Barrier);
						break;
					case (int)eCollisionEvents.PLAYER_STICKER: 
						if (collision.gameObject.GetComponent<Rigidbody>().mass == 5)
						{
							carSounds.PlayDamage(eCarDamageSound.HayStack);
						}
						else
						{
							carSounds.PlayDamage(eCarDamageSound.Cone);
						}
						myDamage = 0.05f;
						break;
				}
				
				if (GameController.GetInstance().GameCurrentState == GameState.GameRunning)
				{
					damage += myDamage;
					this.OnDamage();
				}
			}
		}
		
	}
	
	/// <summary>
	/// Sparks appear at the first contact point at height 1, only above speed 5 and when not
	/// locked.
	/// </summary>
	private void OnCollisionSparks(Collision col)
	{
		if (col.contacts.Length == 0)
		{
			return;
		}
		
		switch (col.gameObject.layer)
		{
			case (int)eCollisionEvents.WALL:
			case (int)eCollisionEvents.CAR_AI:
			case (int)eCollisionEvents.PLAYER:
				if (MySpeed > 5 && QUALITY_SPECS.HasSparks() && !this.isParticleLock)
				{
					this.lastCollisionTime = Time.time;
					this.sparks01.emit = true;
					this.sparks02.emit = true;
		
					sparks01.transform.position = new Vector3(col.contacts[0].point.x, 1.0f, col.contacts[0].point.z);
					sparks02.transform.position = new Vector3(col.contacts[0].point.x, 1.0f, col.contacts[0].point.z);
				}
				break;
		}
	}
	
	public virtual void OnBackfireAudio()
	{
		if ( QUALITY_SPECS.HasBackfire() && backfireController != null)
		{
			backfireController.DoBackfire();	
		}
	}
	
	public virtual void OnReplayUpdate(long score)
	{ }
	public virtual void OnReplayEnd()
	{ }
	
	/// <summary>
	/// Default is true; quality lookups use this value to pick opponent or player settings.
	/// </summary>
	public virtual bool IsOpponent()
	{
		return true;
	}
	
	protected virtual void OnDamage()
	{ 
		
	}
	protected virtual void OnCollisionEnterImpl(Collision collision)
	{ }
	
	protected virtual void OnCollisionStayImpl(Collision collision)
	{ }
} // class

public class wheelData
{
	public float rotation;
	public float maxSteerAngle;
	public Transform graphic;
	public bool powered;
	public bool handbraked;
	public Vector3 originalRotation;
}
