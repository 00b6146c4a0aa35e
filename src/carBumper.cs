using UnityEngine;
 
public class carBumper : MonoBehaviour
{
	public enum BUMPERTYPE { front, rear }	// index of CAR_SPECS.arBumperNames
	public enum BUMPERNODE { frontLeft, frontRight, rearLeft, rearRight }	// index of CAR_SPECS.arBumperNodeNames
	public static string FRONTBUMPERNAME = "FrontBumper";
	public static string REARBUMPERNAME = "RearBumper";
	public static float MIN_BUMPER_COLLISION_MAGNITUDE = 7.5f;	//law of conservation of momentem states that V(Vehicle 1) = V(vehicle2) => mass.Vehicle1*velocity.Vehicle1 = mass.Vehicle2*velocity.Vehicle2, so the min bumper magnitude is the velocity experienced by say the bird.
	public static float MAX_BUMPER_COLLISION_MAGNITUDE = 15.0f;	//we are limiting the impact max as this should be experienced at higher masses, like TEs, Cops, etc, at their respective low speeds.
 
	private const float FRONT_DAMAGED_MIN = 30.0f;//in degrees to give a bit of leeway on the left/right side of the view.
	private const float FRONT_DAMAGED_MAX = 90.0f;//in degrees to give a bit of leeway on the left/right side of the view.
 
	private const float FRONT_SLIDE_FALLING = 20.0f;		//if slide and speed are too high we break off, else the bumper just falls off if its angled damage is too high.
	private const float FRONT_SPEED_FALLING = 30.0f;		//if slide and speed are too high we break off, else the bumper just falls off if its angled damage is too high.
 
	private const float FRONT_SPRING_FALLING = 30.0f;		//how high the gravity spring is when falling for front bumper (it is lower)
 
 
	private const float REAR_DAMAGED_MIN = 25.0f;//in degrees to give a bit of leeway on the left/right side of the view.
	private const float REAR_DAMAGED_MAX = 55.0f;//in degrees to give a bit of leeway on the left/right side of the view.
 
	private const float REAR_SLIDE_FALLING = 20.0f;		//if slide and speed are too high we break off, else the bumper just falls off if its angled damage is too high.
	private const float REAR_SPEED_FALLING = 30.0f;		//if slide and speed are too high we break off, else the bumper just falls off if its angled damage is too high.
 
	private const float REAR_SPRING_FALLING = 30.0f;		//how high the gravity spring is when falling for rear bumper
 
 
	private const float MAXIMUM_SPRING_FORCE = 10.26f;	//the maximum spring force when speed & slide at 30mph.
 
	private const float restLength = 0f;			// This'll be the desired "rest length" of the spring
	private const float damping = 0.99f;				// This is "damping" so the ball doesn't move back and forth forever
	private const float k = 2f;					// This is the "spring" variable
 
	private const float m_brokenDelay = 1f;				//The length between hitting a broken condition and actually setting broken;
	private const float m_globalBrokenDelay = 4f;		//The length between breaking bumpers, so if two collide, if a bumper was recently broken, don't break the other;
 
	private const float gravSpring = 6.5f;	//how high the gravity spring is when falling (it is lower on rear bumpers)
	private float gravitySpring			= -0.05f;
	private float mass					= 1.0f;	
 
	public bool m_isBackBumper;
 
	private float m_brokenDelayTime;
	private static float m_lastBrokenTime;
 
	public carBase		m_car;
 
	private eBumperState		m_state;
 
	private float 			m_leftDamage;
	private float 			m_rightDamage;
	private float 			m_damageToMax;
 
	private float			curPos;
	private float			vel; 
 
	private Transform 			m_leftNode;
	private Transform 			m_rightNode;
 
	private Transform 			m_bumperMesh;
	private Transform			m_damagedNodePtr;
 
	private Vector3				m_originalPosition;
 
	public eBumperState State
	{
		get { return m_state; }
		set 
		{ 
			m_state = value;
 
			// Without a mesh the state is stored but no handlers are set up, so nothing runs in
			// Update.
			if(!m_bumperMesh)
				return;
 
			switch(m_state)
			{
			  case eBumperState.None:
				{
					m_InitDel = InitNone;
					m_UpdateDel = UpdateNone;
				}break;
			  case eBumperState.DamagedLeft:
				{
					// On the back bumper the hinge sides are swapped, because that bumper faces
					// the other way.
					if(m_isBackBumper)
						m_InitDel = InitDamagedRight;
					else
						m_InitDel = InitDamagedLeft;
 
					m_UpdateDel = UpdateDamaged;
				}break;
			  case eBumperState.DamagedRight:
				{
					if(m_isBackBumper)
						m_InitDel = InitDamagedLeft;
					else
						m_InitDel = InitDamagedRight;
 
					m_UpdateDel = UpdateDamaged;
				}break;
 
			  case eBumperState.BrokenDelay:
				{
					m_InitDel = InitBrokenDelay;
					m_UpdateDel = UpdateBrokenDelay;		
				}break;
			  case eBumperState.Broken:
				{
					m_InitDel = InitBroken;
					m_UpdateDel = UpdateBroken;		
				}break;
			}
 
			if(m_InitDel != null)
				m_InitDel();
		}
	}
	public Transform LeftNode
	{
		get { return m_leftNode; }
		set { m_leftNode = value; }
	}
	public Transform RightNode
	{
		get { return m_rightNode; }
		set { m_rightNode = value; }
	}
	public Transform DamagedNode
	{
		get { return m_damagedNodePtr; }
	}
	public Transform BumperMesh
	{
		get { return m_bumperMesh; }
		set 
		{
			m_bumperMesh = value;
 
			if(m_bumperMesh)
				m_originalPosition = m_bumperMesh.transform.localPosition;
 
 
		}
	}
 
	#region Init Update States
 
	public void InitNone()
	{
		// A Rigidbody is only there after the bumper broke, so its added collider and body are
		// removed before it is fixed back onto the car.
		if(base.gameObject.GetComponent<Rigidbody>() != null)
		{
			Destroy(m_bumperMesh.gameObject.GetComponent(typeof(BoxCollider)));
			Destroy(base.gameObject.GetComponent<Rigidbody>());		
		}
 
		m_bumperMesh.transform.parent		= base.transform;
		m_bumperMesh.transform.localRotation= Quaternion.identity;
		m_bumperMesh.transform.localPosition= m_originalPosition;
 
		if(m_damagedNodePtr)
		{
			m_damagedNodePtr.localRotation	= Quaternion.identity;
			m_damagedNodePtr				= null;
		}
 
		base.transform.localRotation	= Quaternion.identity;
		base.transform.localPosition	= Vector3.zero;
 
		m_leftDamage					= 0f;
		m_rightDamage					= 0f;
 
		m_damageToMax					= 0f;
	}
	public void UpdateNone()
	{
		// The left side is checked first, so when both sides pass the threshold, left damage wins.
		if(m_leftDamage > (m_isBackBumper ? REAR_DAMAGED_MIN : FRONT_DAMAGED_MIN))
		{
			State = eBumperState.DamagedLeft;
		}
		else if (m_rightDamage > (m_isBackBumper ? REAR_DAMAGED_MIN : FRONT_DAMAGED_MIN))
		{
			State = eBumperState.DamagedRight;
		}
	}
 
	public void InitDamagedLeft()
	{
		m_bumperMesh.transform.parent	= m_leftNode.transform;
		m_damagedNodePtr				= m_leftNode;
 
		m_damageToMax					= m_leftDamage;
 
		// The sag goes in opposite directions for the left and right hinges, and again for rear
		// bumpers, so the free end always droops.
		if(m_isBackBumper)
			gravitySpring = -gravSpring;
		else
			gravitySpring = gravSpring;
 
		vel = 0f;
	}
 
	public void InitDamagedRight()
	{
		m_bumperMesh.transform.parent	= m_rightNode.transform;
		m_damagedNodePtr				= m_rightNode;
 
		m_damageToMax					= m_rightDamage;
 
		if(m_isBackBumper)
			gravitySpring = gravSpring;
		else
			gravitySpring = -gravSpring;
 
		vel = 0f;
	}
	public void UpdateDamaged()
	{		
		UpdateSpring();
 
		// Breaking needs all four conditions together: damage past the max, a fast swing, sliding
		// and speed. If one is missing the bumper just keeps swinging.
		if(m_damageToMax > (m_isBackBumper ? REAR_DAMAGED_MAX : FRONT_DAMAGED_MAX))
		{
			if(Mathf.Abs(vel) > (m_isBackBumper ? REAR_SPEED_FALLING : FRONT_SPEED_FALLING))
			{
				if(m_car.SlideSpeed > (m_isBackBumper ? REAR_SLIDE_FALLING : FRONT_SLIDE_FALLING))
				{
					// Speed counts double here. Example: a speed above 15 is enough to pass the
					// threshold of 30.
					if(m_car.MySpeed * 2f > (m_isBackBumper ? REAR_SPEED_FALLING : FRONT_SPEED_FALLING))
						State = eBumperState.BrokenDelay;//FALLEN OFF;
				}
			}
		}
	}
 
	private void UpdateSpring()
	{
		if(Mathf.Approximately(Time.timeScale, 0.0f))
			return;
 
		// The node's angle is reset to the bumper's own angle every frame, so the turn below is
		// taken from that base each time and does not build up.
		m_damagedNodePtr.eulerAngles = base.transform.eulerAngles;
 
		float speedMult = (Mathf.Clamp(m_car.MySpeed, 0.0f, 30.0f))/30.0f;
		float slideMult = (Mathf.Clamp(m_car.SlideSpeed, 0.0f, 30.0f))/30.0f;
 
		// Spring force in three parts: pull back toward zero (restLength is 0), a constant sag
		// from gravitySpring, and a push that reaches MAXIMUM_SPRING_FORCE only when speed and
		// slide are both at 30 or more. Example: speed 15 and slide 30 give 0.5 * 1 * 10.26 =
		// 5.13.
		float springForce = (-curPos * k) + gravitySpring + (speedMult * Mathf.Abs(slideMult) * MAXIMUM_SPRING_FORCE);
 
		vel 		= Mathf.Clamp(damping * (vel + (springForce / mass)), -100f, 100f);
 
		// Dividing by timeScale turns scaled deltaTime back into real time, so the swing keeps its
		// pace in slow motion. Update returns when timeScale is zero, so this never divides by
		// zero.
		curPos 		+= vel * Time.deltaTime / Time.timeScale;
		curPos		= Mathf.Clamp(curPos, -3.0f, 8.0f);
 
		// curPos is kept in [-3, 8] and divided by 100, so each frame turns the node at most 0.08
		// about its forward axis.
		m_damagedNodePtr.RotateAround(m_damagedNodePtr.forward, curPos / 100f);
	}
 
	public void InitBrokenDelay()
	{
		// The delay is multiplied by timeScale. Example: at timeScale 0.5 it lasts 0.5 seconds of
		// game time.
		m_brokenDelayTime 	= Time.time + m_brokenDelay * Time.timeScale;
	}
	public void UpdateBrokenDelay()
	{
		UpdateSpring();
 
		// Two timers must both have run out: the bumper's own one-second delay, and four seconds
		// since any bumper broke. m_lastBrokenTime is static, so it is shared by every bumper, and
		// when two bumpers collide they do not both break at once.
		if(Time.time > m_brokenDelayTime && Time.time > (m_lastBrokenTime + (m_globalBrokenDelay * Time.timeScale)))
		{
			State 					= eBumperState.Broken;
			m_lastBrokenTime		= Time.time;
		}
	}
 
	public void InitBroken()
	{
		// The bumper is moved up to the parent of the vehicle root, so the loose piece no longer
		// moves with the car.
		base.transform.parent 									= base.transform.root.parent;
		m_bumperMesh.gameObject.layer							= (int)eLayer.rbCollider;
 
		m_bumperMesh.gameObject.AddComponent(typeof(BoxCollider));
		base.gameObject.AddComponent(typeof(Rigidbody));
 
		base.gameObject.GetComponent<Rigidbody>().mass 			= 4.0f;
		base.gameObject.GetComponent<Rigidbody>().drag 			= 1.0f;
		base.gameObject.GetComponent<Rigidbody>().angularDrag 	= 1.0f;
		base.gameObject.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
		base.gameObject.GetComponent<Rigidbody>().useGravity 	= true;		
	}
 
	public void UpdateBroken()
	{
		// A loose bumper that drops below y = -1 is put back at y = 3, keeping its x and z.
		if(m_bumperMesh.transform.position.y < -1.0f)
		{
			m_bumperMesh.transform.position = new Vector3(m_bumperMesh.transform.position.x, 3f, m_bumperMesh.transform.position.z);
 
		}
	}
 
	#endregion
 
	private delegate void InitDel();
	private delegate void UpdateDel();
 
	private InitDel m_InitDel;
	private UpdateDel m_UpdateDel;
 
	// Use this for initialization
	void Start () 
	{
		State = eBumperState.None;
	}
 
	// Update is called once per frame
	void Update () 
	{
		if(Time.timeScale == 0f || !m_car)
			return;
 
		if(m_UpdateDel != null && m_bumperMesh != null)
		{
			m_UpdateDel();
		}
	}
 
	public void OnCollision(Collision collision)
	{
		if (!m_bumperMesh)
		{
			return;
		}
		// Every hit counts as at least 7.5 and at most 15, even a light touch.
		float relativeVelocityMagnitude = Mathf.Clamp(collision.relativeVelocity.magnitude, MIN_BUMPER_COLLISION_MAGNITUDE, MAX_BUMPER_COLLISION_MAGNITUDE);
		float angleOfImpact = Vector3.Angle(m_bumperMesh.transform.right, collision.relativeVelocity.normalized);
		// Angles under 90 degrees from the mesh's right axis count as left damage.
		// FRONT_DAMAGED_MAX is used for both bumpers.
		if (angleOfImpact < FRONT_DAMAGED_MAX)
		{
			m_leftDamage += relativeVelocityMagnitude;
		}
		else
		{
			m_rightDamage += relativeVelocityMagnitude;
		}
		// Damage is added to m_damageToMax as well as the side total, so it keeps growing while
		// the bumper is already damaged.
		m_damageToMax += relativeVelocityMagnitude;
	}
}
