/*
 * Drives a car's engine and effect audio from its speed, gear, slide and load on every frame. Init
 * must run before Update does anything: it loads clips from Resources using the static per-engine
 * tables, then builds child AudioSources that start silent, and two frames later Update unmutes
 * them. On each unpaused frame in the listed game states, Update derives an RPM and a load value
 * and crossfades the adjacent looping on-throttle and off-throttle layers whose RPM ranges contain
 * it. It also drives rumble, exhaust, tire skid, the delayed turbo and the scrape timeout. Gear,
 * damage, scrape and turbo sounds are triggered from outside through the public Play methods,
 * while fades and muting work through shared volume fields.
 */
using UnityEngine;
using System;

public class CarSoundController : MonoBehaviour
{
	// Constants
	private const int c_nbBackFires = 3;						// Number of backfire clips per car
	/// <summary>
	/// Formatted with i+1 in InitAudioClips, which gives backfire_long_1 through backfire_long_3
	/// under the root path.
	/// </summary>
	private const string c_szBackfireFormat = "backfires/backfire_long_{0:0}";			// Backfire clips path format
	private const int c_nbGearClips = 3;						// Number of gear up clips
	/// <summary>
	/// Formatted with i+1 like the backfire path, so gearshift_1 to gearshift_3 are loaded and
	/// PlayGearUp picks one of them at random.
	/// </summary>
	private const string c_szGearClipFormat = "gears/gearshift_{0:0}";
	
	private const int c_nbTireSkidClips = 3;
	/// <summary>
	/// Tire skid clips load the same way; the first one is the starting skid clip, and
	/// ChangeTireSkid swaps in a random one when the slide direction flips.
	/// </summary>
	private const string c_szTireSkidClipFormat = "tires/tires_skid_{0:0}";

	/// <summary>
	/// Seconds PlayDelayedTurbo waits before Update fires a forced turbo dump.
	/// </summary>
	private const float c_turboDelay = 1.5f;
	/// <summary>
	/// Minimum gap in seconds between unforced turbo dumps; PlayTurbo ignores calls that come
	/// sooner.
	/// </summary>
	private const float c_turboMinTime = 3f;	
	/// <summary>
	/// The scrape loop stops once PlayStaySound has not refreshed the scrape time for this many
	/// seconds, scaled by the time scale.
	/// </summary>
	private const float c_scrapeTimeDelay = 0.2f;
	/// <summary>
	/// Speed below which scraping neither starts nor continues; it is compared with the absolute
	/// car speed.
	/// </summary>
	private const float c_minScrapeSpeed = 5f;
	
	/// <summary>
	/// Amplitude of the RPM wobble per unit of speed: at MySpeed 50 the offset swings up to 800 RPM
	/// either way.
	/// </summary>
	private const float rpmOffsetSpeedMult = 16f;
	/// <summary>
	/// Turns slide speed into the wobble's rate in radians per second, capped at 20 in
	/// GetRPMOffset; a slide speed of 10 advances the phase by 8 per second.
	/// </summary>
	private const float rpmOffsetSlideMult = 0.8f;
	/// <summary>
	/// Frames that Update counts down after Init before it unmutes the sources, which are created
	/// at volume zero.
	/// </summary>
	private const int m_nbUnmuteDelayFrames = 2;

	
	public CarSoundController()
	{
		// The arrays are sized from the enum counts, so the clip loaders and GetAudioClip can
		// index them directly by enum value.
		arAudioClips	= new AudioClip[(int)eCarSound.Count];
		arDamageAudioClips	= new AudioClip[(int)eCarDamageSound.Count];
		arBackfireClips	= new AudioClip[c_nbBackFires];
		arGearClips = new AudioClip[c_nbGearClips];
		arTireSkidClips = new AudioClip[c_nbTireSkidClips];
	}

	//
	// STATIC CAR DEFINITIONS
	//
	
	// Root path to car sound folder
	private static string	c_carSoundRoot		= "Audio/InGame/";
	/// <summary>
	/// Indexed by eCarDamageSound, so the order must match that enum; the scrape entry also feeds
	/// the looping scrape source.
	/// </summary>
	private static string[]	c_arCarDamageSounds	= new string[]	{	"hit_barrier", "hit_car", "hit_cone", "hit_haystack", "scrape_barrier" };
	
	// Array of path to all clips of each car
	private static string[]	c_arCarSounds		= new string[]	{	
		// Car Sound Type 1: 4 Cylinders Turbo
		"4_Cyl_Turbo/4cylt_onidle",
		"",
		"4_Cyl_Turbo/4cylt_onlow",
		"4_Cyl_Turbo/4cylt_onmid",
		"4_Cyl_Turbo/4cylt_onhigh",
		"4_Cyl_Turbo/4cylt_idle",
		"",
		"",
		"4_Cyl_Turbo/4cylt_offlow",
		"4_Cyl_Turbo/4cylt_offmid",
		"4_Cyl_Turbo/4cylt_offhigh",
		"4_Cyl_Turbo/4cylt_limiter",
		"",
		"4_Cyl_Turbo/turbo_dump_low_5",
		"4_Cyl_Turbo/turbo_dump_med_5",
		"4_Cyl_Turbo/turbo_dump_high_5",
		"",
		"",
		"",
		"",
		"",
		// Car Sound Type 2: V8
		"v8_muscle/v8muscle_onidle",
		"v8_muscle/v8muscle_onverylow",
		"v8_muscle/v8muscle_onlow",
		"v8_muscle/v8muscle_onmid",
		"v8_muscle/v8muscle_onhigh",
		"v8_muscle/v8muscle_idle",
		"",
		"v8_muscle/v8muscle_offverylow",
		"v8_muscle/v8muscle_offlow",
		"v8_muscle/v8muscle_offmid",
		"v8_muscle/v8muscle_offhigh",
		"v8_muscle/v8muscle_limiter",
		"",
		"",
		"",
		"",
		"v8_muscle/v8muscle_offrumble",
		"",
		"",
		"",
		"",
		// Car Sound Type 3: V6TT
		"v6tt/v6tt_onidle",
		"",
		"v6tt/v6tt_onlow",
		"v6tt/v6tt_onmid",
		"v6tt/v6tt_onhigh",
		"v6tt/v6tt_idle",
		"v6tt/v6tt_offidle",
		"v6tt/v6tt_offverylow",
		"v6tt/v6tt_offlow",
		"v6tt/v6tt_offmid",
		"v6tt/v6tt_offhigh",
		"v6tt/v6tt_offlimiter",
		"v6tt/v6tt_onlimiter",
		"v6tt/turbo_dump_low_1",
		"v6tt/turbo_dump_med_1",
		"v6tt/turbo_dump_high_1",
		"v6tt/v6tt_offrumble",
		"",
		"",
		"",
		"v6tt/exhaust_resonation_3",
		// Car Sound Type 4: EUROSPORT
		"eurosport/eurosport_onidle",
		"eurosport/eurosport_onverylow",
		"eurosport/eurosport_onlow",
		"eurosport/eurosport_onmid",
		"eurosport/eurosport_onhigh",
		"eurosport/eurosport_idle",
		"",
		"eurosport/eurosport_offverylow",
		"eurosport/eurosport_offlow",
		"eurosport/eurosport_offmid",
		"eurosport/eurosport_offhigh",
		"eurosport/eurosport_limiter",
		"",
		"",
		"",
		"",
		"eurosport/eurosport_rumbles_1",
		"eurosport/eurosport_rumbles_2",
		"eurosport/eurosport_rumbles_3",
		"eurosport/eurosport_rumbles_4",
		"eurosport/exhaust_resonation_3",
		
		// Car Sound Type 5: V12
		"v12/supercar_onidle",
		"v12/supercar_onverylow",
		"v12/supercar_onlow",
		"v12/supercar_onmid",
		"v12/supercar_onhigh",
		"v12/supercar_idle",
		"",
		"v12/supercar_offverylow",
		"v12/supercar_offlow",
		"v12/supercar_offmid",
		"v12/supercar_offhigh",
		"v12/supercar_limiter",
		"",
		"",
		"",
		"",
		"v12/supercar_exhaustrumbles",
		"",
		"",
		"",
		"v12/exhaust_resonation_12"
	};

	// Car RPM limits
	private static float[] c_motorMinRPM =		new float[]	{	800f,		1000f,		1000f,		684f, 		1100f		};
	/// <summary>
	/// Indexed by m_soundTypeIdx like every per-engine table here, so the rows must follow the
	/// eCarSoundType order. Max RPM turns normalized speed into RPM in Update, and min RPM is the
	/// floor when driving forward.
	/// </summary>
	private static float[] c_motorMaxRPM =		new float[]	{	7300f,		7500f,		7300f,		7500f, 		8000f		};
	
	// Car sound config
	private static eCarSound[][] c_arMotorOnSounds = new eCarSound[][] {
		// (4 Cylinders Turbo)
		new eCarSound[] {	eCarSound.OnIdle, eCarSound.OnLow, eCarSound.OnMid, eCarSound.OnHigh,eCarSound.OffLimiter },

		// (V8)
		new eCarSound[] {	eCarSound.OnIdle, eCarSound.OnVeryLow, eCarSound.OnLow, eCarSound.OnMid, eCarSound.OnHigh, eCarSound.OffLimiter },
		
		// V6TT
		new eCarSound[] {	eCarSound.OnIdle, eCarSound.OnLow, eCarSound.OnMid, eCarSound.OnHigh, eCarSound.OnLimiter },
		
		// EUROSPORT
		new eCarSound[] {	eCarSound.OnIdle, eCarSound.OnVeryLow, eCarSound.OnLow, eCarSound.OnMid, eCarSound.OnHigh, eCarSound.OffLimiter },

		// V12
		new eCarSound[] {	eCarSound.OnIdle, eCarSound.OnVeryLow, eCarSound.OnLow, eCarSound.OnMid, eCarSound.OnHigh, eCarSound.OffLimiter }
		
	};
	
	/// <summary>
	/// Layer i of a motor-on row covers RPM strictly between its start and its start plus its
	/// length from the next table. Each row must have as many entries as the matching row of
	/// c_arMotorOnSounds, sorted by start, and only adjacent layers may overlap, because blending
	/// pairs idx with idx+1.
	/// </summary>
	private static float[][] c_arMotorOnStartingPositions = new float[][] {
		// (4 Cylinders Turbo)
		new float[] { 0f, 1879.4f, 3566.7f, 5453.4f, 7200f },

		// (V8)
		new float[] {0, 1829.6f, 3390.1f, 4394.6f, 5587.4f, 7497.8f},

		// V6TT	
		new float[] { 0, 2026.9f, 3399.1f, 5013.5f, 7273.5f },
		
		// EUROSPORT		
		new float[] { 0f, 1237.7f, 2233.2f, 4035.9f, 5040.4f, 7443.9f },
		
		// V12		
		new float[] { 0f, 2109.1f, 3200f, 4463.6f, 5835.6f, 7982.1f }
		
	};
	/// <summary>
	/// Range widths. The first 4-cylinder layer ends at 2598.9 RPM and overlaps the second, which
	/// starts at 1879.4; that overlap is where the two crossfade.
	/// </summary>
	private static float[][] c_arMotorOnLength = new float[][] {
		// (4 Cylinders Turbo)
		new float[] { 2598.9f, 2556.3f, 2592.8f, 1819.8f, 2800f },

		// (V8)
		new float[] {2690.6f, 2595.9f, 1721.9f, 1946.2f, 1973.1f, 2502.2f},

		// V6TT
		new float[] { 2791.5f, 2278f, 2394.6f, 2349.8f, 2726.5f },
		
		// EUROSPORT
		new float[] { 1946.2f, 2125.6f, 2582.9f, 2269.1f, 2556.1f, 2556.1f},

		// V12
		new float[] { 2700f, 2000f, 2036.4f, 2263.6f, 2224.2f, 2017.9f}
		
	};
	/// <summary>
	/// RPM at which each layer plays at its recorded pitch. Pitch is the current RPM divided by
	/// this value, so at 3500 RPM a layer with 3500 here plays at pitch 1.
	/// </summary>
	private static float[][] c_arMotorOnAutoPitch = new float[][] {
		// (4 Cylinders Turbo)
		new float[] { 2000f, 3500f, 5500f, 6500f, 7200f },

		// (V8)
		new float[] {2268f, 3976f, 4972f, 5976f, 7732f, 7892f},

		// V6TT
		new float[] { 2484f, 3756f, 5104f, 7896f, 6850f },
		
		// EUROSPORT
		new float[] { 1488f, 2664f, 4092f, 4824f, 6612f,7500f },	

		// V12
		new float[] { 1723f, 3574f, 4013f, 5196f, 7026f, 7522f }
		
	};	

	/// <summary>
	/// Off-throttle layers are built and crossfaded the same way as the on rows, but their volume
	/// uses the inverted load; the three tables that follow must match each row's length.
	/// </summary>
	private static eCarSound[][] c_arMotorOffSounds = new eCarSound[][] { 
		// (4 Cylinders Turbo)
		new eCarSound[] {
		eCarSound.OffIdle,
		eCarSound.OffLow,
		eCarSound.OffMid,
		eCarSound.OffHigh,	
			
		eCarSound.OffLimiter
		},
		
		// (V8)
		new eCarSound[] {
		eCarSound.OffIdle,
		eCarSound.OffVeryLow,
		eCarSound.OffLow,
		eCarSound.OffMid,
		eCarSound.OffHigh,
		
		eCarSound.OffLimiter
		},	
		
		// V6TT
		new eCarSound[] {
		eCarSound.OffIdle,
		eCarSound.OffIdleOffIdle,
		eCarSound.OffVeryLow,
		eCarSound.OffLow,
		eCarSound.OffMid,
		eCarSound.OffHigh,
		
		eCarSound.OffLimiter
		},	
		
		// EUROSPORT
		new eCarSound[] {
		eCarSound.OffIdle,
		eCarSound.OffVeryLow,
		eCarSound.OffLow,
		eCarSound.OffMid,
		eCarSound.OffHigh,
		
		eCarSound.OffLimiter
		},	

		// V12
		new eCarSound[] {
		eCarSound.OffIdle,
		eCarSound.OffVeryLow,
		eCarSound.OffLow,
		eCarSound.OffMid,
		eCarSound.OffHigh,
		
		eCarSound.OffLimiter
		},																							
	};	
	
	/// <summary>
	/// Same start and range rules as the on-throttle starting positions, applied to each
	/// off-throttle layer.
	/// </summary>
	private static float[][] c_arMotorOffStartingPositions =  new float[][] {
		// (4 Cylinders Turbo)
		new float[] { 0f, 1300f, 3025f, 4747.4f, 7072.4f },

		// (V8)
		new float[] {0, 1040.4f, 2089.7f, 3596.4f, 5695.1f, 7291.5f},

		// V6TT
		new float[] {0, 995.5f, 1688.1f, 2726.5f, 3856.5f, 5662.5f, 7246.6f},
		
		// EUROSPORT
		new float[] {0, 780.3f, 1856.5f, 3085.2f, 4269.1f, 7336.3f},	

		// V12
		new float[] {0, 1223.4f, 2653.7f, 4510f, 5897.4f, 7766.8f},	
	};
	/// <summary>
	/// Off-throttle range widths; for the first 4-cylinder layer, 0 plus 2000 gives a range up to
	/// 2000 RPM.
	/// </summary>
	private static float[][] c_arMotorOffLength =  new float[][] {
		// (4 Cylinders Turbo)
		new float[] { 2000, 2200f, 2702.4f, 2452.8f, 2927.6f },

		// (V8)
		new float[] {1713f, 1838.6f, 2538.1f, 2914.8f, 1820.6f, 2708.5f},

		// V6TT
		new float[] {1372.2f, 1417f, 1541.3f, 2044.8f, 2313.9f, 1731.5f, 2753.4f},
		
		// EUROSPORT
		new float[] {1282.5f, 1775.8f, 2008.9f, 2322.9f, 3237.7f, 2663.7f},	

		// V12
		new float[] {1679.9f, 2093.7f, 2343.3f, 2020.7f, 2090.7f, 2233.2f},	

	};	
	/// <summary>
	/// Divisors for off-throttle pitch, used the same way as the on-throttle auto pitch table.
	/// </summary>
	private static float[][] c_arMotorOffAutoPitch =  new float[][] {
		// (4 Cylinders Turbo)
		new float[] {800f, 3000f, 4000f, 6500f, 7200f},

		// (V8)
		new float[] {1000f, 2500f, 3200f, 4600f, 7000f, 7892f},

		// V6TT
		new float[] {1000f, 1390f, 2912f, 4704f, 5848f, 6580f, 6400f},

		// EUROSPORT
		new float[] {684f, 1800f, 3372f, 4284f, 6264, 7500},	

		// V12
		new float[] {1100f, 2016f, 4465f, 5555f, 6525f, 7522f},	

	};
	
	// Resonance
	private static float[] c_arResonanceOnVolume = new float[] {1f, 1f, 1f, 0.5f, 1f};
	/// <summary>
	/// Exhaust resonance is scaled by the on value when load is positive and by the off value when
	/// it is negative, per engine row.
	/// </summary>
	private static float[] c_arResonanceOffVolume = new float[] {1f, 1f, 0.5f, 0.1f, 1f};
	
	/// <summary>
	/// RPM where each rumble window opens. An empty row means the engine never enters a rumble
	/// window, and the row length also bounds the random rumble clip choice.
	/// </summary>
	private static float[][] c_arRumbleStarts = new float[][] {
		new float[]{ },																	// 4 Cylinder Turbo
		new float[]{ 2265.8f },	// V8	
		new float[]{ 2466.4f },	// V6TT
		new float[]{ 3004.5f, 5291.5f, 6412.6f },		// EUROSPORT
		new float[]{ 5399.1f, }		// V12
	};	
	/// <summary>
	/// Window widths, paired by index with the starts; the V8 window runs from 2265.8 to 6674.9
	/// RPM.
	/// </summary>
	private static float[][] c_arRumbleLengths = new float[][] {
		new float[]{ },					// 4 Cylinder Turbo
		new float[]{ 4409.1f },	// V8	
		new float[]{ 5533.6f },
		new float[]{ 1000f, 1000f, 1000f },
		new float[]{ 2529.2f },	
	};
	

	/// <summary>
	/// Resets the init flag and the unmute countdown, so Update stays idle until Init runs.
	/// </summary>
	void Awake()
	{
		m_isInit = false;
		m_unmuteDelay = m_nbUnmuteDelayFrames;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Returns before Init and while paused, which also freezes the unmute countdown and any
		// fade.
		if(!m_isInit || Time.timeScale == 0)
			return;
		
		if(m_unmuteDelay > 0)
		{
			m_unmuteDelay--;
			if(m_unmuteDelay == 0)
			{
				// Unmuting applies the settings volumes and cancels any fade.
				SetMute(false);
			}
		}
		
		// A fade moves both volume fields 0.1 per second toward the settings values or toward
		// zero, so going from 0 to 1 takes ten seconds. Min and Max let the values land exactly on
		// the target, so the equality test can end the fade. Gear, backfire, tire start and turbo
		// volumes are set only in SetMute, so a fade does not change them.
		if(m_fadeState != eFadeState.None)
		{
			switch(m_fadeState)
			{
			case eFadeState.In:
				m_volumeSFX = Mathf.Min(m_volumeSFX + 0.1f * Time.deltaTime, GAME_SETTINGS.SoundFxVolume);
				m_volumeEngine = Mathf.Min(m_volumeEngine + 0.1f * Time.deltaTime, GAME_SETTINGS.EngineFxValue);
				if(m_volumeSFX == GAME_SETTINGS.SoundFxVolume && m_volumeEngine == GAME_SETTINGS.EngineFxValue)
				{
					m_fadeState = eFadeState.None;
				}
				break;
				
			case eFadeState.Out:
				m_volumeSFX = Mathf.Max(m_volumeSFX - 0.1f * Time.deltaTime, 0f);
				m_volumeEngine = Mathf.Max(m_volumeEngine - 0.1f * Time.deltaTime, 0f);
				if(m_volumeSFX == 0f && m_volumeEngine == 0f)
				{
					m_fadeState = eFadeState.None;
				}
				break;
			}
		}
		
		// Engine audio updates only in these game states; in any other state the sources keep
		// their last volume and pitch.
		if((GameController.GetInstance().GameCurrentState == GameState.GameRunning 
			|| GameController.GetInstance().GameCurrentState == GameState.GameCountDown
			|| GameController.GetInstance().GameCurrentState == GameState.GameFinished
			|| GameController.GetInstance().GameCurrentState == GameState.GameReplay
			|| GameController.GetInstance().GameCurrentState == GameState.GameWaiting))
		{
			// loadVelocity starts at zero every frame, so SmoothDamp always begins from zero
			// velocity and acts as a per-frame pull toward its target.
			float loadVelocity = 0f;
			float curRPM = 0f;
			// Load rises with acceleration and falls with deceleration: a speed rise of 0.01 in
			// one frame with the default scale of 7 adds 0.07.
			m_load += (m_car.SpeedCurrent - m_car.SpeedLast) * m_loadScale;
			
			// Reversing halves engine volume, pulls load toward 3 four times faster and takes RPM
			// from the reverse speed: a speed of -0.1 on an engine with 7300 max RPM gives 1460
			// RPM, with a floor of 1000.
			if(m_car.IsCarReverse(-1.5f) && m_car.SpeedCurrent < 0.1f)
			{
				m_volumeEngineMult = 0.5f;
				m_load = Mathf.SmoothDamp(m_load, 3f, ref loadVelocity, m_loadSmooth/4f);
				curRPM = Mathf.Max(1000f, (m_car.SpeedCurrent * c_motorMaxRPM[m_soundTypeIdx] * -2f));
			}
			else
			{
				m_volumeEngineMult = 1f;
				m_load = Mathf.SmoothDamp(m_load, 0f, ref loadVelocity, m_loadSmooth);
				// A dump is requested while moving, slowing down and under strong negative load;
				// PlayTurbo's minimum gap keeps it from playing every frame.
				if(m_car.SpeedCurrent > 0.5f && m_car.SpeedCurrent < m_car.SpeedLast && m_load < -1f)
					PlayTurbo(false);
				// Forward RPM is normalized speed times max RPM times the gear multiplier, with
				// the engine minimum as a floor; at speed 0.5, max 7300 and multiplier 1 that is
				// 3650.
				curRPM = Mathf.Max(c_motorMinRPM[m_soundTypeIdx], (m_car.SpeedCurrent * c_motorMaxRPM[m_soundTypeIdx] * m_car.GearAudioMult));
			}

			// The wobble is added after the clamp, so the layer lookups can see values outside 800
			// to 9000, while rumble and exhaust get the plain clamped RPM.
			float rpmOffset = GetRPMOffset();
			curRPM = Mathf.Clamp(curRPM, 800f, 9000f);
			float loadOffset = GetLoadOffset();
			
			UpdateMotorOn(curRPM + rpmOffset, loadOffset);
			UpdateMotorOff(curRPM + rpmOffset, loadOffset);
			UpdateMotorOffRumble(curRPM);
			UpdateMotorExhaustResonation(curRPM);

			UpdateTireSkid();
			
			// Delayed Turbo handling
			if(Time.timeScale != 0 && m_turboNextTime != 0.0f && m_turboNextTime < Time.time * Time.timeScale)
			{
				PlayTurbo(true);
				m_turboNextTime = 0.0f;
			}
			
			// Scraping stays alive only through PlayStaySound refreshes; without one inside the
			// delay window, or below the minimum speed, the loop stops.
			if(m_srcScrape.isPlaying)
			{
				if(Time.time > m_lastScrapeTime + c_scrapeTimeDelay * Time.timeScale || Mathf.Abs(m_car.MySpeed) < c_minScrapeSpeed )
				{
					m_srcScrape.Stop();
				}
			}
		}
		

	}
	
	//
	// Methods
	//
	
	public void Init()
	{
		// The car component is looked up on the parent, so this object must be a direct child of
		// the car.
		m_car = gameObject.transform.parent.GetComponent <carBase>();
		if(!m_car)
		{
			Debug.LogError("CarSoundController cannot find car in GameObject.", gameObject);
		}
		
		m_soundType = m_car.carSoundType;
		// A missing sound type falls back to the four-cylinder tables, so every lookup keeps a
		// valid row.
		if(m_soundType == eCarSoundType.None)
		{
			Debug.LogError("Invalid sound type for car... Overwritting with 4cyl.", m_car);
			m_soundType = eCarSoundType.FourCylTurbo;
		}
		m_soundTypeIdx = (int)m_soundType;
		
		// Clips must load before sources are built, because source setup reads the clip array to
		// decide which optional sources exist.
		InitAudioClips();
		InitAudioSources();
		// Set last, so Update runs only after every source exists.
		m_isInit = true;
	}
	
	private void InitAudioClips()
	{
		// Motor
		int i = 0;
		// i follows the enum value from OnIdle, so arAudioClips ends up indexed by eCarSound.
		for(eCarSound s = eCarSound.OnIdle; s < eCarSound.Count; s++, i++)
		{
			// The sound table is one flat array holding a block of eCarSound.Count entries per
			// engine, in eCarSoundType order, with each block in enum order; entry i of engine
			// index 2 sits at i plus 2 times Count. Empty strings mark sounds an engine lacks and
			// leave a null clip, which the optional-source checks rely on.
			if(c_arCarSounds[i+m_soundTypeIdx*(int)eCarSound.Count] != string.Empty)
			{
				arAudioClips[i] = (AudioClip)Resources.Load(c_carSoundRoot + c_arCarSounds[i+m_soundTypeIdx*(int)eCarSound.Count], typeof(AudioClip));
				if(!arAudioClips[i])
				{
					Debug.LogError("Cannot find audioclip : " + c_carSoundRoot + c_arCarSounds[i+m_soundTypeIdx*(int)eCarSound.Count], gameObject);
				}
			}
			else
			{
				arAudioClips[i] = null;
			}

		}
		
		// Damage
		for(eCarDamageSound s = eCarDamageSound.Barrier; s < eCarDamageSound.Count; s++)
		{
			// Loads every damage clip by enum value from the damage name table.
			arDamageAudioClips[(int)s] = (AudioClip)Resources.Load(c_carSoundRoot + c_arCarDamageSounds[(int)s], typeof(AudioClip));
			if(!arDamageAudioClips[(int)s])
			{
				Debug.LogError("Cannot find audioclip : " + c_carSoundRoot + c_arCarDamageSounds[(int)s], gameObject);
			}
		}
		
		// Backfires
		for(i = 0; i < c_nbBackFires; i++)
		{
			// Files are numbered from 1, so i+1 goes into the name while the array stays
			// zero-based.
			arBackfireClips[i] = (AudioClip)Resources.Load(c_carSoundRoot + string.Format(c_szBackfireFormat, (i+1)), typeof(AudioClip));
			if(!arBackfireClips[i])
			{
				Debug.LogError("Cannot find audioclip : " + c_carSoundRoot + string.Format(c_szBackfireFormat, (i+1)), gameObject);
			}
		}
		
		// Gears
		for(i = 0; i < c_nbGearClips; i++)
		{
			arGearClips[i] = (AudioClip)Resources.Load(c_carSoundRoot + string.Format(c_szGearClipFormat, (i+1)), typeof(AudioClip));
			if(!arGearClips[i])
			{
				Debug.LogError("Cannot find audioclip : " + c_carSoundRoot + string.Format(c_szGearClipFormat, (i+1)), gameObject);
			}
		}
		
		for(i = 0; i < c_nbTireSkidClips; i++)
		{
			arTireSkidClips[i] = (AudioClip)Resources.Load(c_carSoundRoot + string.Format(c_szTireSkidClipFormat, (i+1)), typeof(AudioClip));
			if(!arTireSkidClips[i])
			{
				Debug.LogError("Cannot find audioclip : " + c_carSoundRoot + string.Format(c_szTireSkidClipFormat, (i+1)), gameObject);
			}
		}
	}
	
	/// <summary>
	/// Only stores the state; Update performs the fade, and SetMute cancels it.
	/// </summary>
	public void SetFadeState(eFadeState fadeState)
	{
		m_fadeState = fadeState;
	}
	
	/// <summary>
	/// Sets the shared volume fields to zero or to the settings values and pushes them to every
	/// source at once, each scaled by its per-engine or per-effect setting; optional sources that
	/// were not created are skipped.
	/// </summary>
	public void SetMute(bool isMute)
	{
		m_fadeState = eFadeState.None;
		m_volumeSFX = isMute ? 0f : GAME_SETTINGS.SoundFxVolume;
		m_volumeEngine = isMute ? 0f : GAME_SETTINGS.EngineFxValue;
		
		foreach(AudioSource audioS in m_arMotorOn)
		{
			audioS.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOn);
		}
		foreach(AudioSource audioS in m_arMotorOff)
		{
			audioS.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOff);
		}
		
		if(m_srcMotorOffRumble)
		{
			m_srcMotorOffRumble.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Rumble);
		}
		

		if(m_srcExhaustResonation)
		{
			m_srcExhaustResonation.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Exhaust);
		}
		
		if(m_srcTurbo)
		{
			m_srcTurbo.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Turbo);
		}
		
		m_srcGear.volume = m_volumeSFX * GAME_SETTINGS.c_volumeGear;
		m_srcDamage.volume = m_volumeSFX * GAME_SETTINGS.c_volumeDamage;
		m_srcScrape.volume = m_volumeSFX * GAME_SETTINGS.c_volumeScrapeBarrier;		
		m_srcBackfire.volume = m_volumeSFX * GAME_SETTINGS.c_volumeBackfire;
		m_srcTireStart.volume = m_volumeSFX * GAME_SETTINGS.c_volumeTireStart;
		m_srcTireSkid.volume = m_volumeSFX * GAME_SETTINGS.c_volumeTireSkid;
		
	}

	private void InitAudioSources()
	{
		// Start motor
		GameObject motorParent = new GameObject("Motor");
		// One looping source per on-throttle layer, in table order, so index i here matches index
		// i of the starting position, length and pitch rows.
		m_arMotorOn = new AudioSource[c_arMotorOnSounds[m_soundTypeIdx].Length];
		for (int i = 0; i < c_arMotorOnSounds[m_soundTypeIdx].Length; ++i)
		{
			GameObject go = new GameObject("MotorOn"+i.ToString());
			m_arMotorOn[i] = go.AddComponent<AudioSource>();
			m_arMotorOn[i].loop = true;
			m_arMotorOn[i].minDistance = GAME_SETTINGS.c_audioDistanceIngame;
			m_arMotorOn[i].clip = GetAudioClip(c_arMotorOnSounds[m_soundTypeIdx][i]);
			// Sources start silent and stopped; the update methods start them when their range is
			// reached, and SetMute sets their levels.
			m_arMotorOn[i].volume = 0.0f;
			m_arMotorOn[i].playOnAwake = false;
			m_arMotorOn[i].spatialBlend = 1f;
			m_arMotorOn[i].Stop();
			go.transform.parent = motorParent.transform;
		}
		m_arMotorOff = new AudioSource[c_arMotorOffSounds[m_soundTypeIdx].Length];
		for (int i = 0; i < c_arMotorOffSounds[m_soundTypeIdx].Length; ++i)
		{
			GameObject go = new GameObject("MotorOff"+i.ToString());
			m_arMotorOff[i] = go.AddComponent<AudioSource>();
			m_arMotorOff[i].loop = true;
			m_arMotorOff[i].minDistance = GAME_SETTINGS.c_audioDistanceIngame;
			m_arMotorOff[i].clip = GetAudioClip(c_arMotorOffSounds[m_soundTypeIdx][i]);
			m_arMotorOff[i].volume = 0.0f;
			m_arMotorOff[i].spatialBlend = 1f;
			m_arMotorOff[i].playOnAwake = false;
			m_arMotorOff[i].Stop();
			go.transform.parent = motorParent.transform;
		}
		
		// The layer objects sit under a Motor child placed at this object's origin, so they move
		// with it.
		motorParent.transform.parent = gameObject.transform;
		motorParent.transform.localPosition = Vector3.zero;
		
		// Turbo
		if(GetAudioClip(eCarSound.TurboDumpLow) != null && GAME_SETTINGS.BOVSound == eActiveState.enabled)
		{
			// A turbo source is built only when the engine has a low dump clip and the BOV setting
			// is enabled; without it PlayTurbo does nothing.
			GameObject tubro = new GameObject("Turbo");
			m_srcTurbo = tubro.AddComponent<AudioSource>();
			m_srcTurbo.loop = false;
			m_srcTurbo.minDistance = GAME_SETTINGS.c_audioDistanceIngame;
			m_srcTurbo.volume = 0.0f;		
			m_srcTurbo.spatialBlend = 1f;
			m_srcTurbo.playOnAwake = false;
			m_srcTurbo.Stop();
			tubro.transform.parent = gameObject.transform;
			tubro.transform.localPosition = Vector3.zero;
		}
		
		// Rumble
		if(GetAudioClip(eCarSound.Rumble1) !=  null)
		{
			// Built only for engines whose table has a first rumble clip; without it
			// UpdateMotorOffRumble returns early.
			GameObject rumble = new GameObject("Rumble");
			m_srcMotorOffRumble = rumble.AddComponent<AudioSource>();
			m_srcMotorOffRumble.loop = true;
			m_srcMotorOffRumble.minDistance = GAME_SETTINGS.c_audioDistanceIngame;
			m_srcMotorOffRumble.clip = GetAudioClip(eCarSound.Rumble1);
			m_srcMotorOffRumble.volume = 0.0f;			
			m_srcMotorOffRumble.spatialBlend = 1f;
			m_srcMotorOffRumble.playOnAwake = false;
			m_srcMotorOffRumble.Stop();
			rumble.transform.parent = gameObject.transform;
			rumble.transform.localPosition = Vector3.zero;
		}
		
		// Exhaust Resonation
		if(GetAudioClip(eCarSound.ExhaustResonation) != null)
		{
			// Only engines with an exhaust resonation clip get this source; the update method
			// skips the rest.
			GameObject exhaust = new GameObject("Exhaust");
			m_srcExhaustResonation = exhaust.AddComponent<AudioSource>();
			m_srcExhaustResonation.loop = true;
			m_srcExhaustResonation.minDistance = GAME_SETTINGS.c_audioDistanceIngame;
			m_srcExhaustResonation.clip = GetAudioClip(eCarSound.ExhaustResonation);
			m_srcExhaustResonation.volume = 0.0f;		
			m_srcExhaustResonation.spatialBlend = 1f;
			m_srcExhaustResonation.playOnAwake = false;
			m_srcExhaustResonation.Stop();
			exhaust.transform.parent = gameObject.transform;
			exhaust.transform.localPosition = Vector3.zero;
		}
		
		// Gear
		GameObject gearGo = new GameObject("Gear");
		m_srcGear = gearGo.AddComponent<AudioSource>();
		m_srcGear.loop = false;
		m_srcGear.minDistance = GAME_SETTINGS.c_audioDistanceIngame;
		m_srcGear.volume = 0.0f;		
		m_srcGear.spatialBlend = 1f;
		m_srcGear.playOnAwake = false;
		m_srcGear.Stop();
		gearGo.transform.parent = gameObject.transform;
		gearGo.transform.localPosition = Vector3.zero;
		
		// Backfire
		GameObject backfireGo = new GameObject("Backfire");
		m_srcBackfire = backfireGo.AddComponent<AudioSource>();
		m_srcBackfire.loop = false;
		m_srcBackfire.minDistance = GAME_SETTINGS.c_audioDistanceIngame;
		m_srcBackfire.volume = 0.0f;		
		m_srcBackfire.spatialBlend = 1f;
		m_srcBackfire.playOnAwake = false;
		m_srcBackfire.Stop();
		backfireGo.transform.parent = gameObject.transform;
		backfireGo.transform.localPosition = Vector3.zero;
		
		GameObject tireStartGo = new GameObject("TireStart");
		m_srcTireStart = tireStartGo.AddComponent<AudioSource>();
		m_srcTireStart.loop = false;
		m_srcTireStart.minDistance = GAME_SETTINGS.c_audioDistanceIngame;
		// The tire start clip is loaded directly here rather than through the clip tables.
		m_srcTireStart.clip = Resources.Load("Audio/InGame/tire_start", typeof(AudioClip)) as AudioClip;
		m_srcTireStart.volume = 0.0f;		
		m_srcTireStart.spatialBlend = 1f;
		m_srcTireStart.playOnAwake = false;
		m_srcTireStart.Stop();
		tireStartGo.transform.parent = gameObject.transform;
		tireStartGo.transform.localPosition = Vector3.zero;
		
		GameObject tireSkidGo = new GameObject("TireSkid");
		m_srcTireSkid = tireSkidGo.AddComponent<AudioSource>();
		m_srcTireSkid.loop = true;
		m_srcTireSkid.minDistance = GAME_SETTINGS.c_audioDistanceIngame;
		// Starts with the first skid clip, which ChangeTireSkid replaces later.
		m_srcTireSkid.clip = arTireSkidClips[0];
		m_srcTireSkid.volume = 0.0f;		
		m_srcTireSkid.spatialBlend = 1f;
		m_srcTireSkid.playOnAwake = false;
		m_srcTireSkid.Stop();
		tireSkidGo.transform.parent = gameObject.transform;
		tireSkidGo.transform.localPosition = Vector3.zero;
		
		// Damage
		GameObject damageGo = new GameObject("Damage");
		m_srcDamage = damageGo.AddComponent<AudioSource>();
		m_srcDamage.loop = false;
		m_srcDamage.minDistance = GAME_SETTINGS.c_audioDistanceIngame;
		m_srcDamage.volume = 0.0f;		
		m_srcDamage.spatialBlend = 1f;
		m_srcDamage.playOnAwake = false;
		m_srcDamage.Stop();
		damageGo.transform.parent = gameObject.transform;
		damageGo.transform.localPosition = Vector3.zero;

		// Barrier scrape
		GameObject barrierScrapeGO = new GameObject("BarrierScrape");
		m_srcScrape = barrierScrapeGO.AddComponent<AudioSource>();
		m_srcScrape.loop = true;
		m_srcScrape.minDistance = GAME_SETTINGS.c_audioDistanceIngame;
		// The scrape loop reuses the scrape entry of the damage clip array, so the damage clips
		// must load first.
		m_srcScrape.clip = arDamageAudioClips[(int)eCarDamageSound.ScrapeBarrier];
		m_srcScrape.volume = 0.0f;		
		m_srcScrape.spatialBlend = 1f;
		m_srcScrape.playOnAwake = false;
		m_srcScrape.Stop();
		barrierScrapeGO.transform.parent = gameObject.transform;
		barrierScrapeGO.transform.localPosition = Vector3.zero;
	}
	
	public void SetMinDistance(float minDist)
	{		
		// Loop bounds come from the layer tables, which match the source array lengths set in
		// InitAudioSources.
		for (int i = 0; i < c_arMotorOnSounds[m_soundTypeIdx].Length; ++i)
		{
			m_arMotorOn[i].minDistance = minDist;
		}
		for (int i = 0; i < c_arMotorOffSounds[m_soundTypeIdx].Length; ++i)
		{
			m_arMotorOff[i].minDistance = minDist;
		}
		// The null checks cover the optional sources that InitAudioSources may not create.
		if(m_srcMotorOffRumble)
		{
			m_srcMotorOffRumble.minDistance = minDist;
		}
		if(m_srcExhaustResonation)
		{
			m_srcExhaustResonation.minDistance = minDist;
		}
		if(m_srcTurbo)
		{
			m_srcTurbo.minDistance = minDist;
		}
		if(m_srcGear)
		{
			m_srcGear.minDistance = minDist;
		}
		if(m_srcDamage)
		{
			m_srcDamage.minDistance = minDist;
		}
		if(m_srcScrape)
		{
			m_srcScrape.minDistance = minDist;
		}
		if(m_srcBackfire)
		{
			m_srcBackfire.minDistance = minDist;
		}
		if(m_srcTireStart)
		{
			m_srcTireStart.minDistance = minDist;
		}
		if(m_srcTireSkid)
		{
			m_srcTireSkid.minDistance = minDist;
		}
	}
	
	private AudioClip GetAudioClip(eCarSound sound)
	{
		// Returns null for sounds whose table entry is empty.
		return arAudioClips[(int)sound];
	}
	
	private float GetRPMOffset()
	{
		// The phase advances with slide speed, so a car that is not sliding keeps a fixed phase
		// and its offset changes only with speed; the phase wraps by 10.
		timeCnt += Time.deltaTime * Mathf.Min(m_car.SlideSpeed * rpmOffsetSlideMult, 20f);
		if(timeCnt > 10f)
			timeCnt -= 10f;
		// Example: a phase of 1.57 and MySpeed 30 add about 480 RPM.
		return Mathf.Sin(timeCnt) * m_car.MySpeed * rpmOffsetSpeedMult;
	}
	
	private float GetLoadOffset()
	{
		// Only gear 3 adds load: MySpeed 25 gives 0.5, and the offset reaches 1 at speed 50.
		switch(m_car.GearCurrent)
		{
		case 3:
			{
				return Mathf.Clamp(m_car.MySpeed * 0.02f, 0, 1);
			}
		default:
			return 0f;
		}
	}
	
	private void UpdateMotorOn(float curRPM, float loadOffset)
	{
		// Is current rpm between starting and ending position of the sound track
		// if so, volume is 1
		// if not, set it to 0
		
		int cpt = 0;
		// idx keeps the first matching layer; when two layers match, the second is taken to be
		// idx+1.
		int idx = 0;
		int i;
		float pitchOnVal = 0.0f;

		for(i = 0; i < c_arMotorOnSounds[m_soundTypeIdx].Length; ++i)
		{
			// Both bounds are exclusive, so an RPM exactly on a start or end point does not match
			// that layer.
			if(c_arMotorOnStartingPositions[m_soundTypeIdx][i] < curRPM && curRPM < (c_arMotorOnStartingPositions[m_soundTypeIdx][i]+c_arMotorOnLength[m_soundTypeIdx][i]))			
			{
				if(cpt == 0)
				{
					if(!m_arMotorOn[i].isPlaying)
						m_arMotorOn[i].Play();
					idx = i;
					++cpt;
				}
				else if(cpt == 1)
				{
					if(!m_arMotorOn[i].isPlaying)
						m_arMotorOn[i].Play();
					++cpt;
				}
				else
				{
					// A third overlapping layer is silenced, so at most two layers sound at once.
					m_arMotorOn[i].volume = 0f;
				}
			}
			else
			{
				// Out-of-range layers are muted but not stopped, so later frames only need to
				// raise their volume.
				m_arMotorOn[i].volume = 0f;
			}
		}
		
		// When no layer covers the revs, every layer stays silent. This warning shows the gap in
		// the range table.
		if(cpt == 0 && curRPM > 800f && curRPM < 9000f)
		{
			Debug.LogWarning("Missing MotorOn sound for RPM :" + curRPM.ToString());
		}
		
		// Load in 0 to 1 sets the on-throttle share: full load plays only these layers, and zero
		// load plays only the off layers.
		float load = Mathf.Clamp01(m_load + loadOffset);

		// Computed from the first match; when nothing matches, idx is 0 but no volume or pitch is
		// applied.
		pitchOnVal = curRPM / c_arMotorOnAutoPitch[m_soundTypeIdx][idx];
		if(cpt == 1)
		{
			m_arMotorOn[idx].volume = m_volumeEngineMult * m_volumeEngine * load * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOn);
			m_arMotorOn[idx].pitch = pitchOnVal;
		}
		else if(cpt == 2)
		{
			float max = c_arMotorOnStartingPositions[m_soundTypeIdx][idx] + c_arMotorOnLength[m_soundTypeIdx][idx];
			float min = c_arMotorOnStartingPositions[m_soundTypeIdx][idx+1];
			// The weight runs from 0 at the next layer's start to 1 at the current layer's end.
			// For a 4-cylinder at 2000 RPM, min is 1879.4 and max 2598.9, so the weight is about
			// 0.17: layer 0 gets 0.83 of the volume at pitch 1.0, and layer 1 gets 0.17 at pitch
			// about 0.57.
			float blendWeight = (curRPM - min) / (max - min);
			float pitchNextVal = curRPM / c_arMotorOnAutoPitch[m_soundTypeIdx][idx+1];
			m_arMotorOn[idx].volume = m_volumeEngineMult * m_volumeEngine * (1f - blendWeight) * load * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOn);
			m_arMotorOn[idx].pitch = pitchOnVal;

			m_arMotorOn[idx+1].volume = m_volumeEngineMult * m_volumeEngine * (blendWeight) * load * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOn);
			m_arMotorOn[idx+1].pitch = pitchNextVal;
		}
	}
	
	private void UpdateMotorOff(float curRPM, float loadOffset)
	{
		// Is current rpm between starting and ending position of the sound track
		// if so, volume is 1
		// if not, set it to 0
		
		int cpt = 0;
		int idx = 0;
		int i;
		float pitchOffVal = 0.0f;

		for(i = 0; i < c_arMotorOffSounds[m_soundTypeIdx].Length; ++i)
		{
			if(c_arMotorOffStartingPositions[m_soundTypeIdx][i] < curRPM && curRPM < (c_arMotorOffStartingPositions[m_soundTypeIdx][i]+c_arMotorOffLength[m_soundTypeIdx][i]))			
			{
				if(cpt == 0)
				{
					if(!m_arMotorOff[i].isPlaying)
						m_arMotorOff[i].Play();
					idx = i;
					++cpt;
				}
				else if(cpt == 1)
				{
					if(!m_arMotorOff[i].isPlaying)
						m_arMotorOff[i].Play();
					++cpt;
				}
				else
				{
					m_arMotorOff[i].volume = 0f;
				}
			}
			else
			{
				m_arMotorOff[i].volume = 0f;
			}
			
		}
		
		// Unlike the on-throttle warning, this one logs for any RPM that no off layer covers.
		if(cpt == 0)
		{
			Debug.LogWarning("Missing MotorOff sound for RPM :" + curRPM.ToString());
		}
		
		float load = Mathf.Clamp01(m_load + loadOffset);
		// Inverts the load so on and off layers split one share: a load of 0.25 gives the on
		// layers 0.25 and the off layers 0.75.
		load = Mathf.Clamp01(1f - load);

		pitchOffVal = curRPM / c_arMotorOffAutoPitch[m_soundTypeIdx][idx];
		if(cpt == 1)
		{
			m_arMotorOff[idx].volume = m_volumeEngineMult * m_volumeEngine * load * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOff);
			m_arMotorOff[idx].pitch = pitchOffVal;
		}
		else if(cpt == 2)
		{
			float max = c_arMotorOffStartingPositions[m_soundTypeIdx][idx] + c_arMotorOffLength[m_soundTypeIdx][idx];
			float min = c_arMotorOffStartingPositions[m_soundTypeIdx][idx+1];
			// Same crossfade as the on layers; for the 4-cylinder off row, layers 0 and 1 overlap
			// from 1300 to 2000, so at 1650 RPM each gets half.
			float blendWeight = (curRPM - min) / (max - min);
			float pitchNextVal = curRPM / c_arMotorOffAutoPitch[m_soundTypeIdx][idx+1];
			m_arMotorOff[idx].volume = m_volumeEngineMult * m_volumeEngine * (1f - blendWeight) * load * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOff);
			m_arMotorOff[idx].pitch = pitchOffVal;

			m_arMotorOff[idx+1].volume = m_volumeEngineMult * m_volumeEngine * blendWeight * load * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOff);
			m_arMotorOff[idx+1].pitch = pitchNextVal;
		}
	}
	
	private void UpdateMotorOffRumble(float curRPM)
	{
		if(!m_srcMotorOffRumble)
			return;
		
		bool found = false;
		for(int i = 0; i < c_arRumbleStarts[m_soundTypeIdx].Length; ++i)
		{
			// The lower bound is exclusive and the upper inclusive, unlike the motor layer ranges.
			if(curRPM > c_arRumbleStarts[m_soundTypeIdx][i] && curRPM <= (c_arRumbleStarts[m_soundTypeIdx][i]+c_arRumbleLengths[m_soundTypeIdx][i]))
			{
				found = true;
				break;
			}
		}
		
		if(found)
		{
			if(!m_srcMotorOffRumble.isPlaying)
			{
				// A new random rumble clip is picked only when the loop is not already playing,
				// among as many clips as the row has windows, counting from Rumble1.
				int randomInt = UnityEngine.Random.Range(0, c_arRumbleStarts[m_soundTypeIdx].Length);
				m_srcMotorOffRumble.clip = GetAudioClip((eCarSound)((int)eCarSound.Rumble1 + randomInt));
				m_srcMotorOffRumble.Play();
			}
			
			// Only negative load, that is deceleration, makes rumble audible; positive load gives
			// zero volume.
			float load = Mathf.Clamp(m_load, -1f, 0f);
			load = Mathf.Abs(load);
			// RPM is mapped to 0 to 1 between 2200 and 4000: 3100 RPM gives 0.5, and with load
			// -0.5 the volume factor is 0.25.
			curRPM = Mathf.Clamp(curRPM, 2200f, 4000f) - 2200f;
			curRPM /= 1800f;
			m_srcMotorOffRumble.volume = m_volumeEngineMult * m_volumeEngine * load * curRPM * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Rumble);
		}
		else
		{
			if(m_srcMotorOffRumble.isPlaying)
			{
				m_srcMotorOffRumble.Stop();
			}
		}
	}
	
	private void UpdateMotorExhaustResonation(float curRPM)
	{
		if(!m_srcExhaustResonation)
			return;
		
		// Once started, the resonance loops from then on; only its pitch and volume change.
		if(!m_srcExhaustResonation.isPlaying)
		{
			m_srcExhaustResonation.Play();
		}
		
		float rpmTreshold = 1800f;
		// Pitch is RPM over 1800, so 3600 RPM plays at pitch 2.
		float pitch = curRPM / rpmTreshold;	
		m_srcExhaustResonation.pitch = pitch;
		
		// Load is divided by three and clamped, so an m_load of 3 or more gives the full value.
		float load = Mathf.Clamp(m_load / 3f, -1f, 1f);
		if(load > 0)
		{
			m_srcExhaustResonation.volume = m_volumeEngineMult * m_volumeEngine * (load * c_arResonanceOnVolume[m_soundTypeIdx]) * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Exhaust);
		}
		else
		{
			// Negative load times the negated off volume gives a positive level: an m_load of -1.5
			// gives load -0.5 and half of the off volume.
			m_srcExhaustResonation.volume = m_volumeEngineMult * m_volumeEngine * (load * -c_arResonanceOffVolume[m_soundTypeIdx]) * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Exhaust);
		}
	}
	
	private void ChangeTireSkid()
	{
		// Random.Range with ints excludes the max, so any of the three clips can be picked.
		m_srcTireSkid.clip = arTireSkidClips[UnityEngine.Random.Range(0, c_nbTireSkidClips)];
	}
	
	private void UpdateTireSkid()
	{
		// The skid loop keeps playing at all times and becomes audible only through its volume.
		if(!m_srcTireSkid.isPlaying)
			m_srcTireSkid.Play();
		
		float carSpeed = Mathf.Abs(m_car.MySpeed);
		float slideSpeed = Mathf.Abs(m_car.SlideSpeed);
		
		// A nonzero burnout timer is read as an end time, and slide and speed are boosted while it
		// runs. With half the length left, slide gains 15 and speed gains 80 times 0.5 plus 20,
		// which is 60.
		if(m_car.burnoutTimer != 0)
		{
			float timeRatio = Mathf.Clamp01((m_car.burnoutTimer - Time.time * Time.timeScale) / m_car.burnoutLength);
			slideSpeed += 30f * timeRatio;
			carSpeed += 80f * timeRatio + 20f;
			// Recording the sign here keeps a burnout from counting as a direction change.
			m_lastTireSkidSign = m_car.SlideSign;
		}
		
		if(slideSpeed > 2f)
		{
			// A flip in slide direction swaps in another random skid clip.
			if(m_lastTireSkidSign != m_car.SlideSign)
			{
				ChangeTireSkid();
			}
			
			// Volume reaches full at speed 12 and slide 20, so speed 6 with slide 10 gives 0.25 of
			// the setting. Pitch is 0.7 plus 0.01 per unit of slide, which is 0.8 at slide 10.
			m_srcTireSkid.volume = Mathf.Clamp01(carSpeed / 12f) * Mathf.Clamp01(slideSpeed / 20f) * m_volumeSFX * GAME_SETTINGS.c_volumeTireSkid;
			m_srcTireSkid.pitch = 0.7f + 0.01f * slideSpeed;
			m_lastTireSkidSign = m_car.SlideSign;
		}
		else
		{
			m_srcTireSkid.volume = 0f;
		}
	}
		
	public void PlayDelayedTurbo()
	{
		// Skipped while paused; a later call replaces any pending time.
		if(Time.timeScale != 0)
			m_turboNextTime = Time.time * Time.timeScale + c_turboDelay;
	}
	
	public void PlayTurbo(bool force = false)
	{
		if(!m_srcTurbo || Time.timeScale == 0)
			return;
		
		// Unforced dumps that come within the minimum gap of the last one are ignored; forced ones
		// still update the last time.
		if(force == false && (Time.time / Time.timeScale) - m_turboLastTime < c_turboMinTime)
		{
			return;
		}
		
		m_turboLastTime = Time.time / Time.timeScale;
		
		// A dump already playing is not restarted. The clip depends on speed: below 0.6 low, below
		// 0.8 medium, otherwise high, so 0.7 plays the medium dump.
		if(!m_srcTurbo.isPlaying)
		{
			if(m_car.SpeedCurrent < 0.6f)
				m_srcTurbo.clip = GetAudioClip(eCarSound.TurboDumpLow);
			else if(m_car.SpeedCurrent < 0.8f)
				m_srcTurbo.clip = GetAudioClip(eCarSound.TurboDumpMed);
			else
				m_srcTurbo.clip = GetAudioClip(eCarSound.TurboDumpHigh);
			m_srcTurbo.Play();
		}
		
	}
	
	public void PlayGearUp()
	{
		// A gear change while the previous one still plays is ignored entirely, backfire included.
		if(m_srcGear.isPlaying)
			return;
		
		m_srcGear.clip = arGearClips[UnityEngine.Random.Range(0, c_nbGearClips)];
		m_srcGear.Play();
		
		// Range(0, 6) returns 0 to 5, which gives a one in six chance of the tire start sound.
		if( UnityEngine.Random.Range(0, 6) == 0 )
			m_srcTireStart.Play();
		
		PlayBackfire();
	}
	
	public void PlayDamage(eCarDamageSound carDamageSound)
	{
		// A hit is dropped while another damage sound plays; volume scales with the absolute speed
		// at the moment of impact.
		if(!m_srcDamage.isPlaying)
		{
			m_srcDamage.clip = arDamageAudioClips[(int)carDamageSound];
			m_srcDamage.volume = Mathf.Abs(m_car.SpeedCurrent) * m_volumeSFX * GAME_SETTINGS.c_volumeDamage;
			m_srcDamage.Play();
		}
	}
	
	public void PlayStaySound(eCarDamageSound carDamageSound)
	{
		switch(carDamageSound)
		{
		case eCarDamageSound.ScrapeBarrier:
			// Each call refreshes the time Update checks, so the caller must keep calling for as
			// long as contact lasts.
			m_lastScrapeTime = Time.time;
			if(!m_srcScrape.isPlaying && Mathf.Abs(m_car.MySpeed) > c_minScrapeSpeed)
			{
				m_srcScrape.Play();
			}
			// Volume grows with speed and is full at 20.
			m_srcScrape.volume = Mathf.Clamp01(m_car.MySpeed / 20f) * m_volumeSFX * GAME_SETTINGS.c_volumeScrapeBarrier;
			break;
		}
	}
	
	private void PlayBackfire()
	{
		// Skipped while a backfire plays; otherwise a random clip plays and the car is notified.
		if(m_srcBackfire.isPlaying)
			return;
			
		m_srcBackfire.clip = arBackfireClips[UnityEngine.Random.Range(0, c_nbBackFires)];
		m_srcBackfire.Play();	
		m_car.OnBackfireAudio();
	}
	
	// Audio Clips
	private AudioClip[] arAudioClips;
	/// <summary>
	/// Indexed by eCarDamageSound.
	/// </summary>
	private AudioClip[] arDamageAudioClips;
	private AudioClip[] arBackfireClips;
	private AudioClip[] arGearClips;
	private AudioClip[] arTireSkidClips;
	
	/// <summary>
	/// The countdown is set here and again in Awake.
	/// </summary>
	private int m_unmuteDelay = m_nbUnmuteDelayFrames;
		
	/// <summary>
	/// Phase of the RPM wobble, kept below 10 by the wrap in GetRPMOffset.
	/// </summary>
	private float timeCnt = 0f;
	/// <summary>
	/// Stays -1 until Init sets the table row.
	/// </summary>
	private int m_soundTypeIdx = -1;
	private eCarSoundType m_soundType = eCarSoundType.None;
	
	private bool m_isInit = false;
	private eFadeState m_fadeState = eFadeState.None;
	/// <summary>
	/// Current effect and engine volumes, shared by the fades, SetMute and the update methods.
	/// </summary>
	private float m_volumeSFX = 0.0f;
	private float m_volumeEngine = 0.0f;
	
	// Car Controller
	private carBase m_car;
	
	// Turbo logic
	private float m_turboNextTime = 0f;
	/// <summary>
	/// Time of the last dump, as Time.time divided by the time scale; zero at start.
	/// </summary>
	private float m_turboLastTime = 0f;
	/// <summary>
	/// Slide sign from the last frame with an audible skid or a burnout.
	/// </summary>
	private float m_lastTireSkidSign = 0;
	/// <summary>
	/// Set from Time.time by PlayStaySound and checked in Update.
	/// </summary>
	private float m_lastScrapeTime = 0;

	/// <summary>
	/// Sized to the engine's layer rows in InitAudioSources.
	/// </summary>
	private AudioSource[] m_arMotorOn;
	private AudioSource[] m_arMotorOff;
	private AudioSource m_srcMotorOffRumble;
	private AudioSource m_srcExhaustResonation;
	private AudioSource m_srcTurbo;
	private AudioSource m_srcGear;
	private AudioSource m_srcDamage;
	private AudioSource m_srcScrape;
	private	AudioSource	m_srcBackfire;
	private AudioSource	m_srcTireStart;
	private AudioSource m_srcTireSkid;
	
	/// <summary>
	/// Public fields can be tuned in the Unity inspector; this scale turns each frame's speed
	/// change into load.
	/// </summary>
	public float m_loadScale = 7;
	/// <summary>
	/// SmoothDamp time toward zero load; reversing uses a quarter of it.
	/// </summary>
	public float m_loadSmooth = 0.2f;
	/// <summary>
	/// Signed engine load, positive from acceleration and negative from deceleration; the motor
	/// layers clamp it to 0 to 1.
	/// </summary>
	public float m_load;
	/// <summary>
	/// 0.5 while reversing and 1 otherwise; it scales every engine source in the update methods.
	/// </summary>
	private float m_volumeEngineMult = 1;
}
