/*
 * Holds the static per-car data tables and builds the car GameObjects used on the car-select
 * screen and in races. Cars are addressed in two ways: (int)eCarType indexes the prefab, spoiler,
 * shadow, save-name and spec tables, with four slots per car in the stage-indexed ones, while a
 * position in arCarOrder indexes arCarMaxStats, the unlock items and the stored current-car
 * setting. initCarStats blends a car's 0..1 stats between the MIN_ and MAX_ constants and writes
 * the results into CONST. CreatePlayerCarPrefab, CreateAICarPrefab and CreateRemoteCarPrefab each
 * make a Rigidbody root and add a controller, then hand off to CreateCarPrefab, which loads the
 * body and rebuilds its hierarchy and materials from quality and track settings. CreateShowRoomCar
 * builds a lighter display car, and the two preload coroutines keep one hidden instance each in
 * static slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so the dyno dictionary and the two preloaded showroom cars are shared by
/// all callers for the life of the program.
/// </summary>
public class CAR_SPECS
{
	/// <summary>
	/// Filled once by the static constructor with one sDynoSpec for each of 13 car types. The
	/// indexer throws KeyNotFoundException for a type that was never added, such as car_current.
	/// </summary>
	private static Dictionary<eCarType, sDynoSpec> carDynoSpecs = new Dictionary<eCarType, sDynoSpec> ();

	/// <summary>
	/// Window tint choices. Black through Aqua take the values 0 to 9 in the same order as the ten
	/// entries of arWindowTextureName, and qty is 10, the count of real tints.
	/// </summary>
	public enum eWindowColor
	{
		/// <summary>
		/// Sentinel for the cheat fields: the player and AI builders only override a costume's
		/// window colour when the cheat value differs from None.
		/// </summary>
		None = -1,
		Black=0,
		Bronze,
		Gold,
		Silver,
		Green,
		Blue,
		Pink,
		Purple,
		Red,
		Aqua,
		qty,
	}
	
	

	// car node names
	private static string[] arBumperNodeNames =
	{
		"bumper_FL",
		"bumper_FR",
		"bumper_RL",
		"bumper_RR"	
	};

	/// <summary>
	/// Indexed by (int)carBumper.BUMPERTYPE.front and .rear. Both builders look these names up as
	/// direct children of the body prefab and give the found meshes the body's material.
	/// </summary>
	private static string[] arBumperNames =
	{
		"front_bumper_mesh",
		"rear_bumper_mesh"	
	};

	/// <summary>
	/// One mesh name per eCarWheel value: front-left, front-right, rear-left, rear-right.
	/// CreateCarPrefab walks from wheel_fl up to total and moves each named mesh out of the body,
	/// so every body prefab must contain all four.
	/// </summary>
	private static string[] arWheelNames =
		{
		"wheel_FL_mesh",
		"wheel_FR_mesh",
		"wheel_RL_mesh",
		"wheel_RR_mesh"	
	};

	/// <summary>
	/// Names given to the skidmark locator objects, indexed by (int)eSkidmark. CreateCarPrefab
	/// places locator i at the position of wheel (eCarWheel)i.
	/// </summary>
	private static string[] arSkidmarkNames =
		{
		"skidMarkLocatorFrontRight",
		"skidMarkLocatorFrontLeft",
		"skidMarkLocatorBackRight",
		"skidMarkLocatorBackLeft"	
	};

	/// <summary>
	/// Indexed directly by (int)eCarType, not by unlock position, so it is reached with the same
	/// value that picks a car's group in the prefab tables.
	/// </summary>
	private static string[] arSaveCarNames =
		{
		"mizuchi",
		"rohr",
		"wada",
		"hydra",
		"vampire",
		"stinger",
		"tomahawk69",
		"vulture",
		"tomahawk600gt",
		"intenzia",
		"tensiogtx",
		"elixam12",
		"radia_helix"
	};

	/// <summary>
	/// Public list of tint texture names in eWindowColor order. It has no entry for None or qty.
	/// </summary>
	public static string[] arWindowTextureName = 
	{
		"car_windows_black",
		"car_windows_bronze",
		"car_windows_gold",
		"car_windows_silver",
		"car_windows_green",
		"car_windows_blue",
		"car_windows_pink",
		"car_windows_purple",
		"car_windows_red",
		"car_windows_aqua"
	};


	/// <summary>
	/// One shadow texture per car, read by GetShadowName at (int)eCarType. The carNN order matches
	/// the carNN prefix of each four-entry prefab group, e.g. index 2 is car06_shadow and prefab
	/// slots 8 to 11 are the car06 stages.
	/// </summary>
	private static string[] arShadowNames =
	{
		"car01_shadow",
		"car04_shadow",
		"car06_shadow",
		"car08_shadow",
		"car02_shadow",
		"car05_shadow",
		"car07_shadow",
		"car09_shadow",
		"car03_shadow",
		"car11_shadow",
		"car10_shadow",
		"car12_shadow",
		"car13_shadow"
	};
		
	

	//since dictionaries cannot be serialized we will need an array of everything
	private static string[] arPrefabNames = 
	{
		"car01_default",
		"car01_stg01",
		"car01_stg02",
		"car01_stg03",
		"car04_default",
		"car04_stg01",
		"car04_stg02",
		"car04_stg03",
		"car06_default",
		"car06_stg01",
		"car06_stg02",
		"car06_stg03",
		"car08_default",
		"car08_stg01",
		"car08_stg02",
		"car08_stg03",
		"car02_default",
		"car02_stg01",
		"car02_stg02",
		"car02_stg03",
		"car05_default",
		"car05_stg01",
		"car05_stg02",
		"car05_stg03",
		"car07_default",
		"car07_stg01",
		"car07_stg02",
		"car07_stg03",
		"car09_default",
		"car09_stg01",
		"car09_stg02",
		"car09_stg03",
		"car03_default",
		"car03_stg01",
		"car03_stg02",
		"car03_stg03",
		"car11_default",
		"car11_stg01",
		"car11_stg02",
		"car11_stg03",
		"car10_default",
		"car10_stg01",
		"car10_stg02",
		"car10_stg03",
		"car12_default",
		"car12_stg01",
		"car12_stg02",
		"car12_stg03",
		"car13_default",
		"car13_stg01",
		"car13_stg02",
		"car13_stg03",					

		
	};
	/// <summary>
	/// Parallel to the prefab name table: four flags per car in stage order, read by
	/// IsCarColorChangeable at (int)car*4 + (int)stage. Both tables must keep the same length and
	/// order when a car or stage is added. Only the stock stage of cars 0, 3, 5, 8 and 11 is false.
	/// </summary>
	private static bool[] arStageCanChangeColor = 
	{
		false, //car 0 stage 0 (stock)
		true, //car 0 stage 1
		true, //car 0 stage 2
		true, //car 0 stage 3
		
		true,  //car 1 stage 0 (stock)
		true,  //car 1 stage 1
		true,  //car 1 stage 2
		true,  //car 1 stage 3
		
		true,  //car 2 stage 0 (stock)
		true,  //car 2 stage 1
		true,  //car 2 stage 2
		true,  //car 2 stage 3
		
		false,  //car 3 stage 0 (stock)
		true,  //car 3 stage 1
		true,  //car 3 stage 2
		true,  //car 3 stage 3
		
		true,  //car 4 stage 0 (stock)
		true,  //car 4 stage 1
		true,  //car 4 stage 2
		true,  //car 4 stage 3
		
		false,  //car 5 stage 0 (stock)
		true,  //car 5 stage 1
		true,  //car 5 stage 2
		true,  //car 5 stage 3
		
		true,  //car 6 stage 0 (stock)
		true,  //car 6 stage 1
		true,  //car 6 stage 2
		true,  //car 6 stage 3
		
		true,  //car 7 stage 0 (stock)
		true,  //car 7 stage 1
		true,  //car 7 stage 2
		true,  //car 7 stage 3

		false,  //car 8 stage 0 (stock)
		true,  //car 8 stage 1
		true,  //car 8 stage 2
		true,  //car 8 stage 3				
		
		true,  //car 9 stage 0 (stock)
		true,  //car 9 stage 1
		true,  //car 9 stage 2
		true,  //car 9 stage 3

		true,  //car 10 stage 0 (stock)
		true,  //car 10 stage 1
		true,  //car 10 stage 2
		true,  //car 10 stage 3				

		false,  //car 11 stage 0 (stock)
		true,  //car 11 stage 1
		true,  //car 11 stage 2
		true,  //car 11 stage 3

		true,  //car 12 stage 0 (stock)
		true,  //car 12 stage 1
		true,  //car 12 stage 2
		true,  //car 12 stage 3				
	};
	/// <summary>
	/// Spoiler prefab names under Prefabs/Spoilers, laid out as car*4 + stage, giving 52 entries
	/// for 13 cars. Read by GetSpoilerPrefabName.
	/// </summary>
	private static string[] arSpoilerPrefabNames = 
	{
		"car01_spoiler_default",
		"car01_spoiler_stg01",
		"car01_spoiler_stg02",
		"car01_spoiler_stg03",
		
		"car04_spoiler_default",
		"car04_spoiler_stg01",
		"car04_spoiler_stg02",
		"car04_spoiler_stg03",
		
		"car06_spoiler_default",
		"car06_spoiler_stg01",
		"car06_spoiler_stg02",
		"car06_spoiler_stg03",
		
		"car08_spoiler_default",
		"car08_spoiler_stg01",
		"car08_spoiler_stg02",
		"car08_spoiler_stg03",
		
		"car02_spoiler_default",
		"car02_spoiler_stg01",
		"car02_spoiler_stg02",
		"car02_spoiler_stg03",
		
		"car05_spoiler_default",
		"car05_spoiler_stg01",
		"car05_spoiler_stg02",
		"car05_spoiler_stg03",
		
		"car07_spoiler_default",
		"car07_spoiler_stg01",
		"car07_spoiler_stg02",
		"car07_spoiler_stg03",
		
		"car09_spoiler_default",
		"car09_spoiler_stg01",
		"car09_spoiler_stg02",
		"car09_spoiler_stg03",
		
		"car03_spoiler_default",
		"car03_spoiler_stg01",
		"car03_spoiler_stg02",
		"car03_spoiler_stg03",
		
		"car11_spoiler_default",
		"car11_spoiler_stg01",
		"car11_spoiler_stg02",
		"car11_spoiler_stg03",
		
		"car10_spoiler_default",
		"car10_spoiler_stg01",
		"car10_spoiler_stg02",
		"car10_spoiler_stg03",
		
		"car12_spoiler_default",
		"car12_spoiler_stg01",
		"car12_spoiler_stg02",
		"car12_spoiler_stg03",
		
		"car13_spoiler_default",
		"car13_spoiler_stg01",
		"car13_spoiler_stg02",
		"car13_spoiler_stg03",				
		
		
	};

	

	/// <summary>
	/// Spoiler texture names in the same car*4 + stage layout as arSpoilerPrefabNames, but the
	/// stage part comes before _spoiler in each name. Read by GetSpoilersTextureName.
	/// </summary>
	private static string[] arSpoilerTextureNames = 
	{
		"car01_default_spoiler",
		"car01_stg01_spoiler",
		"car01_stg02_spoiler",
		"car01_stg03_spoiler",
		
		"car04_default_spoiler",
		"car04_stg01_spoiler",
		"car04_stg02_spoiler",
		"car04_stg03_spoiler",
		
		"car06_default_spoiler",
		"car06_stg01_spoiler",
		"car06_stg02_spoiler",
		"car06_stg03_spoiler",
		
		"car08_default_spoiler",
		"car08_stg01_spoiler",
		"car08_stg02_spoiler",
		"car08_stg03_spoiler",
		
		"car02_default_spoiler",
		"car02_stg01_spoiler",
		"car02_stg02_spoiler",
		"car02_stg03_spoiler",
		
		"car05_default_spoiler",
		"car05_stg01_spoiler",
		"car05_stg02_spoiler",
		"car05_stg03_spoiler",
		
		"car07_default_spoiler",
		"car07_stg01_spoiler",
		"car07_stg02_spoiler",
		"car07_stg03_spoiler",
		
		"car09_default_spoiler",
		"car09_stg01_spoiler",
		"car09_stg02_spoiler",
		"car09_stg03_spoiler",
		
		"car03_default_spoiler",
		"car03_stg01_spoiler",
		"car03_stg02_spoiler",
		"car03_stg03_spoiler",
		
		"car11_default_spoiler",
		"car11_stg01_spoiler",
		"car11_stg02_spoiler",
		"car11_stg03_spoiler",
		
		"car10_default_spoiler",
		"car10_stg01_spoiler",
		"car10_stg02_spoiler",
		"car10_stg03_spoiler",
		
		"car12_default_spoiler",
		"car12_stg01_spoiler",
		"car12_stg02_spoiler",
		"car12_stg03_spoiler",
		
		"car13_default_spoiler",
		"car13_stg01_spoiler",
		"car13_stg02_spoiler",
		"car13_stg03_spoiler",					
		
	};	

	/// <summary>
	/// Unlock and display order. A position in this array is the car index used by the stored
	/// current-car setting, GetCarIndex, arCarMaxStats, UnlockCar, GetDefaultWheel and
	/// IsIAPBundleCar, and it differs from (int)eCarType. Each car appears once, which lets
	/// GetCarIndex invert the mapping.
	/// </summary>
	public static eCarType[] arCarOrder = {	eCarType.car_mizuchi_srz,
											eCarType.car_intenza_gs,
											eCarType.car_radia_helix,
											eCarType.car_tomahawk_600gt,
											eCarType.car_wada_r2,											
											eCarType.car_rohr_turbo,
											eCarType.car_elixa_m12,				
											eCarType.car_stinger_gts,
											eCarType.car_tensio_gtx,
											eCarType.car_hydra_gsr,
											eCarType.car_tomahawk_69,
											eCarType.car_vampire_svx,
											eCarType.car_vulture };
	
	


	/// <summary>
	/// Bounds for initCarStats. Each CONST value is a linear blend where a stat of 0 gives the MIN_
	/// constant and a stat of 1 gives the MAX_ constant. For acceleration and wheel grip MIN is
	/// larger than MAX, so a higher stat lowers the CONST value: an acceleration stat of 0.5 gives
	/// 0.5*0.30 + 0.5*0.23 = 0.265.
	/// </summary>
	public static float MIN_ACCELERATION = .30f;
	public static float MAX_ACCELERATION = .23f;
	public static float MIN_TOPSPEED = 2800; //max torque(v2) / driveratio * (wheel Radius / 1 / torque) * 60
	public static float MAX_TOPSPEED = 5000;
	public static float MIN_HANDLING = .9f; //wheel grip
	public static float MAX_HANDLING = .5f;
	public static float MIN_HANDLING_TS = .05f; //turn speed
	public static float MAX_HANDLING_TS = .1f;
	public static float MIN_BRAKE = 0.2f; //handbrake
	public static float MAX_BRAKE = 0.6f;
////////////////////////// Stock Attribute Values
	public static readonly CarStats[] arCarMaxStats =
	{
		// 0 = mizuchi_srz
		new CarStats (.52f, .61f, .69f, .50f),
		
		// 1 = intenza_gs
		new CarStats (.59f, .72f, .84f, .74f),

		// 2 = radia_helix
		new CarStats (.58f, .64f, .88f, .71f),
		
		// 3 = tomahawk_600gt
		new CarStats (.81f, .82f, .75f, .63f),

		// 4 = wada_r2
		new CarStats (.76f, .88f, .95f, .84f),

		// 5 = rohr_turbo
		new CarStats (.79f, .75f, .74f, .62f),

		// 6 = elixa_m12
		new CarStats (.89f, .95f, .70f, .58f),

		// 7 = stinger_gts
		new CarStats (.95f, .93f, .59f, .88f),

		// 8 = tensio_gtx
		new CarStats (.61f, .66f, .81f, .82f),


		// 9 = hydra_gsr
		new CarStats (.51f, .55f, .84f, .71f),

		// 10 = tomahawk_69
		new CarStats (.85f, .73f, .89f, .80f),

		// 11 = vampire_svx
		new CarStats (.66f, .72f, .66f, .72f),

		// 12 = vulture
		new CarStats (.50f, .56f, .84f, .74f),

	};

	/// <summary>
	/// Engine, drivetrain and paint data per car, indexed by (int)eCarType through GetCarSpecs,
	/// unlike arCarMaxStats, which follows arCarOrder. Each entry holds a sound type, a drive
	/// layout, two numeric parameters, four stage-indexed float arrays as labelled in the first
	/// entry, and a colour palette. Palettes range from 7 to 14 colours, and CreateAICarPrefab
	/// picks its colour index within the palette of the AI car type.
	/// </summary>
	public static readonly sCarSpec[] arCarSpecs =
	{
		new sCarSpec (eCarSoundType.V6TwinTurbo, eWheelDrive.wheeldrive_rear, 1.25f, 0,
		              new float[] {0, .5f, .65f, .85f},			//index is car stage - stock, level 1, level 2, 3
		              new float[] {.75f, .85f, .9f, 1},			// fade point for torque blade
		              new float[] 
		              { 
		                 1.35f, 1.18f, 1.05f, .9f				// mid point torque blade
		              },
		              new float[] 
		              { 										// points for torque curve
                          1.0f, 1.16f, 1.4f, 1.6f			
		              },
                      new Color[] { 		//random color spec
												new Color(196/255f, 28/255f, 8/255f, 1), //XRed
												new Color(77/255f, 22/255f, 22/255f, 1), //Yazaki Red
												new Color(239/255f, 93/255f, 22/255f, 1), //Tangerine
												new Color(188/255f, 172/255f, 25/255f, 1), // Swan Yellow
												new Color(123/255f, 181/255f, 0, 1), //Limeade
												new Color(40/255f, 63/255f, 40/255f, 1), //Forrest Green
												new Color(15/255f, 180/255f, 131/255f, 1), //Seaweed
												new Color(29/255f, 108/255f, 172/255f, 1), //Bub-b Blue
												new Color(29/255f, 40/255f, 63/255f, 1), //Dark Blue
												new Color(115/255f, 15/255f, 197/255f, 1), //Light Purple
												new Color(224/255f, 83/255f, 190/255f, 1), //Plum
												new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
												new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
											}),
		
		new sCarSpec (eCarSoundType.EuroSport, eWheelDrive.wheeldrive_rear, 3f, 0,
		              new float[] {0, .3f, .5f, .7f},
		              new float[] {.75f, .85f, .9f, 1},
		              new float[] 
		              { 
		                 1.35f, 1.2f, 1.15f, .9f
		              },
		              new float[] 
		              { 
                          1.0f, 1.0f, 1.0f, 1.0f
		              },
                                    new Color[] { 		//random color spec
												new Color(140/255f, 18/255f, 0/255f, 1), //Rojo
												new Color(239/255f, 93/255f, 22/255f, 1), //Tangerine
												new Color(217/255f, 172/255f, 15/255f, 1), // Swan Yellow
												new Color(102/255f, 150/255f, 36/255f, 1), //Greenery
												new Color(0/255f, 130/255f, 120/255f, 1), //Teal
												new Color(0/255f, 97/255f, 166/255f, 1), //Eager
												new Color(22/255f, 43/255f, 82/255f, 1), //Navy Blue
												new Color(64/255f, 32/255f, 107/255f, 1), //Electric Violet
												new Color(186/255f, 40/255f, 191/255f, 1), //Violet
												new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
												new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
											}),

		new sCarSpec (eCarSoundType.V6TwinTurbo, eWheelDrive.wheeldrive_rear, 3f, 0,
		              new float[] {0, .5f, .55f, .7f},
		              new float[] {.75f, .85f, .9f, 1},
		              new float[] 
		              { 
		                 1.4f, 1.18f, 1.05f, .9f
		              },
		              new float[] 
		              { 
                          1.0f, 1.16f, 1.4f, 1.6f
		              },
                        new Color[] { 		//random color spec
												new Color(46/255f, 163/255f, 5/255f, 1), //Hot Green
												new Color(163/255f, 214/255f, 3/255f, 1), //Greenery
												new Color(01/255f, 89/255f, 195/255f, 1), //Eager
												new Color(73/255f, 38/255f, 145/255f, 1), //Navy Blue
												new Color(209/255f, 51/255f, 207/255f, 1), //Violet
												new Color(187/255f, 22/255f, 7/255f, 1), //cherry
												new Color(207/255f, 109/255f, 3/255f, 1), //Burnt orange
												new Color(228/255f, 181/255f, 13/255f, 1), //Marigold
												new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
												new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
											}),
		
		new sCarSpec (eCarSoundType.V6TwinTurbo, eWheelDrive.wheeldrive_rear, 3f, 0,
		              new float[] {0, .5f, .75f, .85f},
		              new float[] {.8f, .85f, .9f, 1},
		              new float[] 
		              { 
		                 1.35f, 1.15f, 1.05f, .9f
		              },
		              new float[] 
		              { 
                          1.0f, 1.1f, 1.3f, 1.4f
		              },
                        new Color[] { 		//random color spec
												new Color(145/255f, 207/255f, 53/255f, 1), //Luminary Yellow
												new Color(33/255f, 173/255f, 150/255f, 1), //Waterfall	
												new Color(05/255f, 127/255f, 168/255f, 1), //Lightning Blue
												new Color(30/255f, 65/255f, 138/255f, 1), //Navy Blue
												new Color(84/255f, 48/255f, 150/255f, 1), //Plum
												new Color(219/255f, 88/255f, 226/255f, 1), //violet
												new Color(166/255f, 23/255f, 5/255f, 1), //cherry
												new Color(97/255f, 20/255f, 20/255f, 1),
												new Color(222/255f, 107/255f, 18/255f, 1), //Hawaiian Sunset
												new Color(240/255f, 181/255f, 20/255f, 1), //Mustard Yellow
												new Color(28/255f, 27/255f, 28/255f, 1), //obsidian
												new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
												new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
											}),

		new sCarSpec (eCarSoundType.V12Supercar, eWheelDrive.wheeldrive_rear, 1.25f, 0,
		              new float[] {0, .5f, .65f, .85f},
		              new float[] {.75f, .85f, .9f, 1},
		              new float[] 
		              { 
		                 1.35f, 1.18f, 1.05f, .9f
		              },
		              new float[] 
		              { 
                          1.0f, 1.16f, 1.4f, 1.6f
		              },
                        new Color[] { 		//random color spec
												 new Color(29/255f, 133/255f, 225/255f), //Cakewalk Blue
												 new Color(44/255f, 45/255f, 66/255f), //Slate Blue
												 new Color(125/255f, 26/255f, 184/255f), //Veronica Purple
												 new Color(230/255f, 95/255f, 194/255f), //Institution Pink
												 new Color(195/255f, 30/255f, 15/255f), //Archduchess Red
												 new Color(67/255f, 15/255f, 15/255f), //Potters Brown
												 new Color(214/255f, 105/255f, 0/255f), //Heatwave Orange
												 new Color(201/255f, 172/255f, 29/255f), // Sonne Yellow
												 new Color(20/255f, 135/255f, 72/255f), //Chlorophyll
												 new Color(28/255f, 27/255f, 28/255f, 1), //Obsidian
												 new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
												 new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
											}),

		new sCarSpec (eCarSoundType.V12Supercar, eWheelDrive.wheeldrive_rear, 3f, 0,
		              new float[] {0, .5f, .55f, .7f},
		              new float[] {.75f, .85f, .9f, 1},
		              new float[] 
		              { 
		                 1.4f, 1.18f, 1.05f, .9f
		              },
		              new float[] 
		              { 
                          1.0f, 1.16f, 1.4f, 1.6f
		              },
                        new Color[] { 		//random color spec
												new Color(198/255f, 51/255f, 0/255f, 1), //Dark Orange
												new Color(222/255f, 150/255f, 18/255f, 1), //Golden
												new Color(120/255f, 194/255f, 27/255f, 1), //Starsky
												new Color(30/255f, 54/255f, 15/255f, 1), //Forrest Green
												new Color(87/255f, 166/255f, 128/255f, 1), //Voyager
												new Color(15/255f, 55/255f, 128/255f, 1),
												new Color(123/255f, 87/255f, 128/255f, 1),
												new Color(82/255f, 2/255f, 128/255f, 1),
												new Color(85/255f, 85/255f, 85/255f, 1),
												new Color(181/255f, 181/255f, 181/255f, 1),
												new Color(108/255f, 5/255f, 0/255f, 1), //Vegas Red
											}),

		new sCarSpec (eCarSoundType.V8Muscle, eWheelDrive.wheeldrive_rear, 3f, 0,
		              new float[] {0, .5f, .65f, .75f},
		              new float[] {.83f, .85f, .9f, 1},
		              new float[] 
		              { 
		                 1.35f, 1.2f, 1.12f, .9f
		              },
		              new float[] 
		              { 
                          1.05f, 1.2f, 1.35f, 1.9f
		              },
                        new Color[] { 		//random color spec
												new Color(222/255f, 92/255f, 8/255f, 1),
												new Color(222/255f, 155/255f, 3/255f, 1),
												new Color(107/255f, 187/255f, 13/255f, 1),
												new Color(89/255f, 151/255f, 254/255f, 1),
												new Color(26/255f, 56/255f, 100/255f, 1),
												new Color(78/255f, 5/255f, 129/255f, 1),
												new Color(236/255f, 107/255f, 206/255f, 1),
												new Color(145/255f, 5/255f, 5/255f, 1),
												new Color(79/255f, 10/255f, 10/255f, 1),
												new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
												new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
											}),

		new sCarSpec (eCarSoundType.V8Muscle, eWheelDrive.wheeldrive_rear, 3f, 0,
		              new float[] {0, .3f, .45f, .55f},
		              new float[] {.83f, .85f, .9f, 1},
		              new float[] 
		              { 
		                 1.35f, 1.20f, 1.12f, .9f
		              },
		              new float[] 
		              { 
                          1.05f, 1.2f, 1.35f, 1.9f
		              },
                        new Color[] { 		//random color spec
												new Color(84/255f, 96/255f, 61/255f, 1), 
												new Color(74/255f, 89/255f, 112/255f, 1), 
												new Color(71/255f, 59/255f, 81/255f, 1), 
												new Color(87/255f, 36/255f, 36/255f, 1), 
												new Color(84/255f, 66/255f, 48/255f, 1), 
												new Color(51/255f, 51/255f, 51/255f, 1), 
												new Color(181/255f, 181/255f, 181/255f, 1),
											}),

		new sCarSpec (eCarSoundType.V8Muscle, eWheelDrive.wheeldrive_rear, 3f, 0,
		              new float[] { 0, .5f, .65f, .75f },
		              new float[] { .83f, .85f, .9f, 1 },
		              new float[] 
		              { 
		                 1.35f, 1.20f, 1.15f, .9f
		              },
		              new float[] 
		              { 
                          1.05f, 1.2f, 1.35f, 1.9f
		              },
                        new Color[] { 		//random color spec
												new Color(123/255f, 199/255f, 31/255f, 1), 
												new Color(27/255f, 59/255f, 33/255f, 1), 
												new Color(46/255f, 104/255f, 188/255f, 1), 
												new Color(53/255f, 38/255f, 75/255f, 1), 
												new Color(214/255f, 77/255f, 189/255f, 1), 
												new Color(196/255f, 7/255f, 7/255f, 1), 
												new Color(63/255f, 18/255f, 18/255f, 1), 
												new Color(235/255f, 136/255f, 10/255f, 1), 
												new Color(205/255f, 167/255f, 1/255f, 1), 
												new Color(28/255f, 27/255f, 28/255f, 1), //Obsidian
												new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
												new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
											}),

		new sCarSpec (eCarSoundType.FourCylTurbo, eWheelDrive.wheeldrive_rear, 1.25f, 0,
		              new float[] {0, .5f, .75f, .85f},
		              new float[] {.75f, .85f, .9f, 1},
		              new float[] 
		              { 
		                 1.4f, 1.2f, 1.07f, .9f
		              },
		              new float[] 
		              { 
                          1.0f, 1.15f, 1.3f, 1.5f
		              },
                        new Color[] { 		//random color spec
												new Color(239/255f, 93/255f, 22/255f, 1), //Tangerine
												new Color(188/255f, 172/255f, 25/255f, 1), // Swan Yellow
												new Color(123/255f, 181/255f, 0, 1), //Limeade
												new Color(40/255f, 63/255f, 40/255f, 1), //Forrest Green
												new Color(15/255f, 180/255f, 131/255f, 1), //Seaweed
												new Color(29/255f, 108/255f, 172/255f, 1), //Bub-b Blue
												new Color(29/255f, 40/255f, 63/255f, 1), //Dark Blue
												new Color(115/255f, 15/255f, 197/255f, 1), //Light Purple
												new Color(224/255f, 83/255f, 190/255f, 1), //Plum
												new Color(28/255f, 27/255f, 28/255f, 1), //Obsidian
												new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
												new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
												new Color(196/255f, 28/255f, 8/255f, 1), //XRed
												new Color(77/255f, 22/255f, 22/255f, 1), //Yazaki Red
											}),

		new sCarSpec (eCarSoundType.FourCylTurbo, eWheelDrive.wheeldrive_rear, 1.25f, 0,
		              new float[] {0, .5f, .75f, .85f},
		              new float[] {.75f, .85f, .9f, 1},
		              new float[] 
		              { 
		                 1.4f, 1.2f, 1.07f, .9f
		              },
		              new float[] 
		              { 
                          1.0f, 1.15f, 1.3f, 1.5f
		              },
                                    new Color[] { 		//random color spec
												new Color(80/255f, 191/255f, 20/255f, 1), //Hot Green
												new Color(26/255f, 63/255f, 18/255f, 1), //Forrest Green
												new Color(2/255f, 148/255f, 200/255f, 1), //Bub-b Blue
												new Color(20/255f, 41/255f, 69/255f, 1), //Dark Blue
												new Color(117/255f, 59/255f, 173/255f, 1), //Light Purple
												new Color(64/255f, 41/255f, 87/255f, 1), //Plum
												new Color(173/255f, 59/255f, 99/255f, 1),
												new Color(148/255f, 1/255f, 1/255f, 1),
												new Color(74/255f, 18/255f, 18/255f, 1),
												new Color(217/255f, 104/255f, 15/255f, 1),
												new Color(201/255f, 177/255f, 10/255f, 1),
												new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
												new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
											}),

		new sCarSpec (eCarSoundType.EuroSport, eWheelDrive.wheeldrive_rear, 3f, 0,
		              new float[] {0, .5f, .75f, .8f},
		              new float[] {.75f, .85f, .93f, 1},
		              new float[] 
		              { 
		                 1.4f, 1.2f, 1.07f, .9f
		              },
		              new float[] 
		              { 
                          1.0f, 1.15f, 1.35f, 1.5f
		              },
                                    new Color[] { 		//random color spec
												new Color(9/255f, 101/255f, 180/255f, 1f), //Blue
												new Color(50/255f, 78/255f, 89/255f, 1), //obscure blue
												new Color(145/255f, 85/255f, 203/255f, 1),
												new Color(62/255f, 36/255f, 89/255f, 1),
												new Color(203/255f, 85/255f, 162/255f, 1),
												new Color(152/255f, 17/255f, 17/255f, 1),
												new Color(69/255f, 15/255f, 15/255f, 1),
												new Color(183/255f, 89/255f, 0/255f, 1),
												new Color(217/255f, 176/255f, 30/255f, 1),
												new Color(114/255f, 158/255f, 10/255f, 1),
												new Color(33/255f, 66/255f, 33/255f, 1),
												new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
												new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
											}),

		new sCarSpec (eCarSoundType.FourCylTurbo, eWheelDrive.wheeldrive_rear, 1.25f, 0,
		              new float[] {0, .5f, .75f, .85f},
		              new float[] {.75f, .85f, .9f, 1},
		              new float[] 
		              { 
		                 1.4f, 1.2f, 1.07f, .9f
		              },
		              new float[] 
		              { 
                          1.0f, 1.15f, 1.3f, 1.5f
		              },
                        new Color[] { 		//random color spec
													new Color(168/255f, 36/255f, 10/255f, 1),
													new Color(87/255f, 18/255f, 18/255f, 1),
													new Color(214/255f, 99/255f, 3/255f, 1),
													new Color(222/255f, 105/255f, 15/255f, 1),
													new Color(28/255f, 150/255f, 20/255f, 1),
													new Color(79/255f, 176/255f, 232/255f, 1),
													new Color(43/255f, 66/255f, 161/255f, 1),
													new Color(23/255f, 41/255f, 79/255f, 1),
													new Color(117/255f, 59/255f, 173/255f, 1),
													new Color(227/255f, 105/255f, 209/255f, 1),
													new Color(85/255f, 85/255f, 85/255f, 1), //Light Gray
													new Color(181/255f, 181/255f, 181/255f, 1), //Dark Gray
												}),
			
	};
	
	/// <summary>
	/// Runs once before CAR_SPECS is first used and fills carDynoSpecs. Dictionary.Add throws on a
	/// duplicate key, so each car type may appear only once here.
	/// </summary>
	static CAR_SPECS()
	{
		
		// The number in each string key follows this insertion order, not arCarOrder:
		// car_vampire_svx is second here and gets the car2_ strings.
		carDynoSpecs.Add(eCarType.car_mizuchi_srz, new sDynoSpec("car1_name", "car1_body_style", "car1_layout", "car1_engine", "car1_transmission", "car1_wheel_base", "car1_length", "car1_width", "car1_height", "car1_curb_weigth", "car1_engine_spec"));
		carDynoSpecs.Add(eCarType.car_vampire_svx, new sDynoSpec("car2_name", "car2_body_style", "car2_layout", "car2_engine", "car2_transmission", "car2_wheel_base", "car2_length", "car2_width", "car2_height", "car2_curb_weigth", "car2_engine_spec"));
		carDynoSpecs.Add(eCarType.car_tomahawk_600gt, new sDynoSpec("car3_name", "car3_body_style", "car3_layout", "car3_engine", "car3_transmission", "car3_wheel_base", "car3_length", "car3_width", "car3_height", "car3_curb_weigth", "car3_engine_spec"));
		carDynoSpecs.Add(eCarType.car_rohr_turbo, new sDynoSpec("car4_name", "car4_body_style", "car4_layout", "car4_engine", "car4_transmission", "car4_wheel_base", "car4_length", "car4_width", "car4_height", "car4_curb_weigth", "car4_engine_spec"));
		carDynoSpecs.Add(eCarType.car_stinger_gts, new sDynoSpec("car5_name", "car5_body_style", "car5_layout", "car5_engine", "car5_transmission", "car5_wheel_base", "car5_length", "car5_width", "car5_height", "car5_curb_weigth", "car5_engine_spec"));
		carDynoSpecs.Add(eCarType.car_wada_r2, new sDynoSpec("car6_name", "car6_body_style", "car6_layout", "car6_engine", "car6_transmission", "car6_wheel_base", "car6_length", "car6_width", "car6_height", "car6_curb_weigth", "car6_engine_spec"));
		carDynoSpecs.Add(eCarType.car_tomahawk_69, new sDynoSpec("car7_name", "car7_body_style", "car7_layout", "car7_engine", "car7_transmission", "car7_wheel_base", "car7_length", "car7_width", "car7_height", "car7_curb_weigth", "car7_engine_spec"));
		carDynoSpecs.Add(eCarType.car_hydra_gsr, new sDynoSpec("car8_name", "car8_body_style", "car8_layout", "car8_engine", "car8_transmission", "car8_wheel_base", "car8_length", "car8_width", "car8_height", "car8_curb_weigth", "car8_engine_spec"));
		carDynoSpecs.Add(eCarType.car_vulture, new sDynoSpec("car9_name", "car9_body_style", "car9_layout", "car9_engine", "car9_transmission", "car9_wheel_base", "car9_length", "car9_width", "car9_height", "car9_curb_weigth", "car9_engine_spec"));
		carDynoSpecs.Add(eCarType.car_tensio_gtx, new sDynoSpec("car10_name", "car10_body_style", "car10_layout", "car10_engine", "car10_transmission", "car10_wheel_base", "car10_length", "car10_width", "car10_height", "car10_curb_weigth", "car10_engine_spec"));
		carDynoSpecs.Add(eCarType.car_intenza_gs, new sDynoSpec("car11_name", "car11_body_style", "car11_layout", "car11_engine", "car11_transmission", "car11_wheel_base", "car11_length", "car11_width", "car11_height", "car11_curb_weigth", "car11_engine_spec"));
		carDynoSpecs.Add(eCarType.car_elixa_m12, new sDynoSpec("car12_name", "car12_body_style", "car12_layout", "car12_engine", "car12_transmission", "car12_wheel_base", "car12_length", "car12_width", "car12_height", "car12_curb_weigth", "car12_engine_spec"));
        // Last of the 13 entries. A car type missing from this list makes GetCarNameByIndex and
        // GetCarDynoSpec throw for it.
        carDynoSpecs.Add(eCarType.car_radia_helix, new sDynoSpec("car13_name", "car13_body_style", "car13_layout", "car13_engine", "car13_transmission", "car13_wheel_base", "car13_length", "car13_width", "car13_height", "car13_curb_weigth", "car13_engine_spec"));
	}


	//////////////////////////////////////////////////////////ACCESSORS
	//Current wheel
	public static string GetWheelName( eCarWheel wheel)
	{
		// Casts the enum straight to an index, so the eCarWheel values must line up with the four
		// names in order; anything past the fourth throws IndexOutOfRangeException.
		return arWheelNames[(int)wheel];
	}
	
	//current skidmark
	public static string GetSkidmarkName( eSkidmark skidmark)
	{
		// Same direct cast, so eSkidmark values must stay in step with the four locator names.
		return arSkidmarkNames[(int)skidmark];
	}
	
	//always current Car
	public static string GetCarNameByIndex(eCarType car)
	{
	        // Returns the Name of the dictionary entry. car_current is not a key, so callers must
	        // pass a concrete car type.
	        return carDynoSpecs[car].Name;
	}
	
	//current carname without stage (save XM filenames)
	public static string GetSaveCarName(eCarType car)
	{
		// Uses (int)car directly and does not resolve car_current.
		return arSaveCarNames[(int)car];
	}
	
	public static string GetShadowName(eCarType car = eCarType.car_current)
	{
		// car_current is the default and is replaced by the stored CONST.CAR_TYPE before indexing.
		eCarType forThis = (car == eCarType.car_current) ? CONST.CAR_TYPE : car;
		// Builds a Resources path of the form Textures/Cars/<quality folder>/<shadow name>; for
		// car index 2 and folder F this is Textures/Cars/F/car06_shadow.
		return "Textures/Cars/"+ QUALITY_SPECS.GetCarTextureQualityFolder(false) +"/" + arShadowNames[(int)forThis];
	}

	//Current car and stage
	public static string GetPrefabName(eCarType car, eCarStage stage)
	{
		// Four prefabs per car in stage order, so the slot is car*4 + stage: (int)car 2 at stage 3
		// gives slot 11, car06_stg03. Unlike GetSpoilerPrefabName, it does not resolve car_current
		// or stage_current.
		return arPrefabNames[(int)car*4 + (int)stage];
	}

	//Check if this car can change color at a specific stage
	public static bool IsCarColorChangeable(eCarType car, eCarStage stage)
	{
		// Uses the same car*4 + stage slot as GetPrefabName; (int)car 3 at stage 0 is slot 12,
		// which holds false.
		return arStageCanChangeColor[(int)car*4 + (int)stage];
	}

	//Current car and stage spoiler
	public static string GetSpoilerPrefabName(eCarType car = eCarType.car_current, eCarStage stage = eCarStage.stage_current)
	{
		// Each argument is resolved on its own, so a caller can pass an explicit car while the
		// stage still follows CONST.CAR_STAGE.
		eCarType forThis = (car == eCarType.car_current) ? CONST.CAR_TYPE : car;
		eCarStage forThisStage = (stage == eCarStage.stage_current)? CONST.CAR_STAGE : stage;
		// Example: resolved car 1 at stage 2 gives slot 6, car04_spoiler_stg02.
		return arSpoilerPrefabNames[(int)forThis *4 + (int)forThisStage];
	}	
	
	//Current car and stage spoiler
	public static string GetSpoilersTextureName(eCarType car , eCarStage stage)
	{
		// Same resolution as GetSpoilerPrefabName, but neither argument has a default; pass the
		// sentinels to get the current car's texture.
		eCarType forThis = (car == eCarType.car_current) ? CONST.CAR_TYPE : car;
		eCarStage forThisStage = (stage == eCarStage.stage_current)? CONST.CAR_STAGE : stage;
		// Example: car 0 at stage 1 gives slot 1, car01_stg01_spoiler.
		return arSpoilerTextureNames[(int)forThis *4 + (int)forThisStage];
	}

	//let us get the current car names in the vector array by order
	public static eCarType GetCarUnlockOrder(int index)
	{
		// Maps a position in arCarOrder to its car type, e.g. 3 gives car_tomahawk_600gt.
		// Positions outside 0 to 12 throw.
		return arCarOrder[index];
	}
	

	// well, current car (for now)
	public static int GetCurrentCarIndex()
	{
		// Reads the stored arCarOrder position under CONST.KEY_CAR_INDEX and falls back to 0,
		// car_mizuchi_srz, when nothing has been saved.
		return PlayerPrefsExt.GetInt(CONST.KEY_CAR_INDEX, 0); 
	}
	
	public static int GetCarIndex(eCarType car)
	{
		// Linear search that inverts GetCarUnlockOrder, e.g. car_hydra_gsr is found at position 9.
		for(int i=0; i < (int)eCarType.total; i++)
			if(car == arCarOrder[i])
				return i;

		// A car not matched inside the loop falls back to position 0, so callers get the first
		// car's data instead of an error.
		return 0;
	}

	//set your current
	public static void SetCurrentCarIndex(int index)
	{
		// Stores a position in arCarOrder, not an (int)eCarType value. It is written as given and
		// read back by GetCurrentCarIndex.
		PlayerPrefsExt.SetInt(CONST.KEY_CAR_INDEX, index);
	}

	public static eCarType GetCurrentCar()
	{
		// Combines the stored position with arCarOrder; a stored 4 yields car_wada_r2.
		return GetCarUnlockOrder(GetCurrentCarIndex());
	}


	public static sDynoSpec GetCarDynoSpec(eCarType type)
	{
		// Dictionary lookup; only the 13 types added in the static constructor are valid keys.
		return carDynoSpecs[type];
	}


	//Max cars
	public static int GetProgressTotal()
	{
		// The car count comes from the enum's total member rather than from any table length.
		return ((int)eCarType.total);	
	}
	
	
	//Exception: cars 11 and 12 was originally a bundle but left in for backwards compatibility
	public static bool IsIAPBundleCar(int index)
	{
		// Each car appears once in arCarOrder, so comparing the car types amounts to testing
		// whether index is 11 or 12, that is car_vampire_svx or car_vulture. An index outside 0 to
		// 12 throws inside GetCarUnlockOrder.
		if(CAR_SPECS.GetCarUnlockOrder(index) == CAR_SPECS.GetCarUnlockOrder(11) ||
			CAR_SPECS.GetCarUnlockOrder(index) == CAR_SPECS.GetCarUnlockOrder(12))
			return true;
		return false;
	}
	


	//Car Attributes
	public static CarStats GetCarMaxStats(eCarType car)
	{
		// arCarMaxStats follows arCarOrder, as its numbered comments show, so the car is first
		// turned into its unlock position: car_wada_r2 is position 4 and gets the fifth CarStats
		// entry.
		return arCarMaxStats[GetCarIndex(car)];
	}

	//////////////////////////////////////////////////////////// END ACCESSORS
	
	

	// initialize properties regardless of car
	public static void initCarProperty()
	{
		// Sets baseline handling and engine values in CONST that do not depend on the chosen car.
		// initCarStats also writes TURN_SPEED and WHEEL_GRIP, so whichever of the two runs last
		// decides those values.
		CONST.TURN_SPEED =	 0.12f;    
		CONST.WHEEL_GRIP = 	0.32f; 
		CONST.DRIVE_RATIO = 			4f;
		CONST.MAX_TORQUE =          160;
		CONST.TORQUE_MULTI_1 =    2f;
		CONST.TORQUE_MULTI_2 =      1f;
		CONST.TORQUE_ADD_1 =        2f;
		CONST.SHIFT_DOWN_RPM =      2500;
		CONST.SHIFT_UP_RPM =        5500;
	}




	public static void initCarStats(CarStats stats)
	{
		// Every stat is used as a blend weight below and must lie in 0..1. If any is outside that
		// range, an error is logged and all four are clamped, so 1.2 becomes 1 and -0.1 becomes 0,
		// before the blend runs.
		if(stats.MaxAcceleration > 1 || stats.MaxBrake > 1 || stats.MaxHandling > 1 || stats.MaxTopSpeed > 1 
			|| stats.MaxAcceleration < 0  || stats.MaxBrake < 0 || stats.MaxHandling < 0 || stats.MaxTopSpeed < 0)
		{
			Debug.LogError ("Car has attributes > 1.0 or attributes < 0.0, something must be wrong with car stats or upgrades!");
			stats.MaxAcceleration = Mathf.Clamp01(stats.MaxAcceleration);
			stats.MaxTopSpeed = Mathf.Clamp01(stats.MaxTopSpeed);
			stats.MaxHandling = Mathf.Clamp01(stats.MaxHandling);
			stats.MaxBrake = Mathf.Clamp01(stats.MaxBrake);
		}
		// Normal path: each CONST value is (1-s)*MIN + s*MAX for its stat s. A handling stat of
		// 0.69 gives WHEEL_GRIP = 0.31*0.9 + 0.69*0.5 = 0.624 and TURN_SPEED = 0.31*0.05 +
		// 0.69*0.1 = 0.0845. A top-speed stat of 0.5 gives (2800 + 5000) / 2 = 3900.
		if(!CHEATS.s_superCar)
		{
			CONST.ACCELERATION = 	(1-(stats.MaxAcceleration)) * MIN_ACCELERATION + (stats.MaxAcceleration) * MAX_ACCELERATION; 
			CONST.TOP_SPEED = 		(1-(stats.MaxTopSpeed)) * MIN_TOPSPEED + (stats.MaxTopSpeed) * MAX_TOPSPEED; 
			CONST.WHEEL_GRIP = 		(1-(stats.MaxHandling)) * MIN_HANDLING + (stats.MaxHandling) * MAX_HANDLING; 
			CONST.TURN_SPEED = 		(1-(stats.MaxHandling)) * MIN_HANDLING_TS + (stats.MaxHandling) * MAX_HANDLING_TS; 
			// The hand brake is blended by the MaxBrake stat.
			CONST.HAND_BRAKE = 		(1-(stats.MaxBrake)) * MIN_BRAKE + (stats.MaxBrake) * MAX_BRAKE; 
		}
		else
		{
			Debug.Log("Super car!");
			// The cheat ignores the stats and goes past the normal ranges: acceleration 0.115, top
			// speed 10000, hand brake 1.2, with grip and turn speed at their MAX values.
			CONST.ACCELERATION =  MAX_ACCELERATION / 2; 
			CONST.TOP_SPEED = 	MAX_TOPSPEED * 2f; 
			CONST.WHEEL_GRIP = 	MAX_HANDLING; 
			CONST.TURN_SPEED = 	MAX_HANDLING_TS; 
			CONST.HAND_BRAKE = 	MAX_BRAKE * 2f; 
		}
		
	}
	
	////////////////////////////////////////////////////UPGRADE ATTRIBUTES
	//Steering (Key=carname+steering_sensitivity, Value = float upgrade amount)
	
	public static float GetSteeringSensitivity(eCarType car)
	{
		// The preference key is the car's enum name followed by the upgrade's enum name, e.g.
		// car_wada_r2steering_senesitivity. An unsaved value reads as 0.5.
		return PlayerPrefsExt.GetFloat(car.ToString()+ eTunningUpgrade.steering_senesitivity.ToString(), 0.5f);
	}
	
	public static void SetSteeringSensitivity(eCarType car, float value)
	{
		// Writes under the same key that the getter reads. Renaming either enum member changes the
		// key, and values saved under the old key are no longer read.
		PlayerPrefsExt.SetFloat(car.ToString()+ eTunningUpgrade.steering_senesitivity.ToString(), value);
	}
	
	//Acceleration(Key=carname+acceleeration, Value = float upgrade amount)
	
	public static float GetAcceleration(eCarType car)
	{
		// Same key scheme with the acceleeration member; default 0.5.
		return PlayerPrefsExt.GetFloat(car.ToString()+eTunningUpgrade.acceleeration.ToString(), 0.5f);	
	}
	
	public static void SetAcceleration(eCarType car, float value)
	{
		PlayerPrefsExt.SetFloat(car.ToString()+ eTunningUpgrade.acceleeration.ToString(), value);
	}
	
	//Suspension(Key=carname+suspension_adjustment, Value = float upgrade amount)
	
	public static float GetSuspensionAdjustment(eCarType car)
	{
		// Same key scheme with suspension_adjustment; default 0.5.
		return PlayerPrefsExt.GetFloat(car.ToString()+eTunningUpgrade.suspension_adjustment.ToString(), 0.5f);
	}
	
	public static void SetSuspensionAdjustment(eCarType car, float value)
	{
		PlayerPrefsExt.SetFloat(car.ToString()+ eTunningUpgrade.suspension_adjustment.ToString(), value);
	}
	
	//Weigth(Key=carname+weigth_distribution, Value = float upgrade amount)
	
	public static float GetWeigthDistribution(eCarType car)
	{
		// CreateCarPrefab reads this at its end to offset the Rigidbody centre of mass along the
		// body's forward axis; 0.5 is used when nothing is stored.
		return PlayerPrefsExt.GetFloat(car.ToString()+eTunningUpgrade.weigth_distribution.ToString(), 0.5f);
	}
	
	public static void SetWeigthDistribution(eCarType car, float value)
	{
		PlayerPrefsExt.SetFloat(car.ToString()+ eTunningUpgrade.weigth_distribution.ToString(), value);
	}
	/////////////////////////////////////////////////END UPGRADE ATTRIBUTES
	

	public static sCarSpec GetCarSpecs( eCarType car = eCarType.car_current)
	{
		// car_current resolves to CONST.CAR_TYPE. Otherwise the enum value indexes arCarSpecs
		// directly, so this table follows (int)eCarType and not arCarOrder.
		if(car == eCarType.car_current)
			return arCarSpecs[(int)CONST.CAR_TYPE];
		else
			return arCarSpecs[(int)car];
	}

	public static bool IsCarLocked(int index)
	{
		// Returns false for every index, so every car reports as unlocked.
		return false;
	}

	public static void UnlockCar(int index)
	{
		// Car item keys are consecutive from Car01_Default, so arCarOrder position n unlocks
		// Car01_Default + n. The car's stock wheel is unlocked with it.
		UNLOCKING.UnlockItem((eItemKeys)((int)eItemKeys.Car01_Default + index));
		//Unlock stock
		UNLOCKING.UnlockItem(GetDefaultWheel(index));

	}

	public static eItemKeys GetDefaultWheel(int carIndex)
	{
		// The argument is an arCarOrder position, resolved to a car type first; 0 gives
		// car_mizuchi_srz and so Wheel06.
		eCarType car = CAR_SPECS.GetCarUnlockOrder(carIndex);
		switch(car)
		{

		case eCarType.car_elixa_m12:
			return eItemKeys.Wheel34;
			
		case eCarType.car_hydra_gsr:
			return eItemKeys.Wheel21;

		case eCarType.car_intenza_gs:
			return eItemKeys.Wheel13;

		case eCarType.car_mizuchi_srz:
			return eItemKeys.Wheel06;

		case eCarType.car_radia_helix:
			return eItemKeys.Wheel47;

		case eCarType.car_rohr_turbo:
			return eItemKeys.Wheel16;

		case eCarType.car_stinger_gts:
			return eItemKeys.Wheel36;

		case eCarType.car_tensio_gtx:
			return eItemKeys.Wheel07;

		case eCarType.car_tomahawk_600gt:
			return eItemKeys.Wheel11;

		case eCarType.car_tomahawk_69:
			return eItemKeys.Wheel37;

		case eCarType.car_vampire_svx:
			return eItemKeys.Wheel18;

		case eCarType.car_vulture:
			return eItemKeys.Wheel41;

		case eCarType.car_wada_r2:
			return eItemKeys.Wheel15;

		default:
			// Every car in arCarOrder has a case, so None comes back only if some other type
			// reaches the switch.
			return eItemKeys.None;
		}


	}


	/// <summary>
	/// Runs step by step as a coroutine. It waits one frame, destroys any car already held in
	/// nextCar, builds a new showroom car and hides it with SetActiveRecursively(false) so it can
	/// be shown later. nextCar is a single static slot, so at most one preloaded next car exists.
	/// </summary>
	public static IEnumerator PreloadNextCar(eCarType car, CarCostume costume)
	{
		yield return 0;
		if(nextCar != null)
		{
			GameObject.Destroy(nextCar);
			nextCar = null;
		}
		nextCar = CreateShowRoomCar(car, costume);
		nextCar.SetActiveRecursively(false);
		yield return 0;
	}

	/// <summary>
	/// Mirror of PreloadNextCar for the prevCar slot. The two slots are separate, so preloading one
	/// never destroys the other.
	/// </summary>
	public static IEnumerator PreloadPrevCar(eCarType car, CarCostume costume)
	{
		yield return 0;
		if(prevCar != null)
		{
			GameObject.Destroy(prevCar);
			prevCar = null;
		}
		prevCar = CreateShowRoomCar(car, costume);
		prevCar.SetActiveRecursively(false);
		yield return 0;
	}

	 /// <summary>
	 /// Static slots shared by the two preload coroutines. Each holds at most one hidden showroom
	 /// car, and the next preload into the same slot destroys it.
	 /// </summary>
	 private static GameObject nextCar = null;
	 private static GameObject prevCar = null;
	public static GameObject CreateShowRoomCar(eCarType car, CarCostume costume)
	{
		// Builds a standalone display car from the costume. bodyKit picks the body stage and
		// spoiler picks the spoiler stage, both counted from stage 0.
		eCarStage bodykit = (eCarStage)(0 + costume.bodyKit);
		eCarStage spoiler= (eCarStage) (0 + costume.spoiler);
		string carPrefab = GetPrefabName(car, bodykit);
		string carPrefabPath = "Prefabs/InGame/Cars/"+carPrefab;
		string spoilerPrefab = GetSpoilerPrefabName(car, spoiler);
		string spoilerPrefabPath = "Prefabs/Spoilers/"+ spoilerPrefab;
		
		// The prefab's shared material is copied before its shader is changed, so other instances
		// of the prefab keep the original. The bumpers later receive this same copy, so body and
		// bumpers stay one colour.
		GameObject showroomCar = GameObject.Instantiate(Resources.Load(carPrefabPath)) as GameObject;
		Material newMaterial = new Material(showroomCar.GetComponent<Renderer>().sharedMaterial);
		showroomCar.GetComponent<Renderer>().sharedMaterial = newMaterial;
		
		Shader showRoomShader = Shader.Find (QUALITY_SPECS.GetShowroomCarShader());
		newMaterial.shader = showRoomShader;
		


		// Showroom window and spoiler shader (argument true). The window mesh must exist; it gets
		// its own material copy, a MeshCollider and layer 11, the same layer the root collider
		// gets below.
		Shader specShader = Shader.Find(QUALITY_SPECS.GetSpoilerAndWindowsShader(true));
		GameObject window = GameUtil.FindChildByName(showroomCar, "windows_mesh");
		Material windowMat = new Material(window.GetComponent<Renderer>().sharedMaterial);
		windowMat.shader = specShader;
		window.GetComponent<Renderer>().sharedMaterial = windowMat;
		window.AddComponent<MeshCollider>();
		window.layer = 11;
		
		
		
		// The alpha and mask textures are named after the body prefab plus _alpha or _mask and
		// come from the showroom quality folders. Each is applied only when the shader has the
		// property and the load succeeded; otherwise the prefab's own texture stays.
		Texture blendTextureUpgrade = Resources.Load("Textures/Cars/" + QUALITY_SPECS.GetCarAlphaTextureQualityFolder(true) + "/"+ GetPrefabName(car, bodykit)+"_alpha", typeof(Texture)) as Texture;
		if(newMaterial.HasProperty("_BlendTex") && blendTextureUpgrade)
		{
			newMaterial.SetTexture("_BlendTex", blendTextureUpgrade);
		}
		if(newMaterial.HasProperty("_ColorMaskTex"))
		{
			Texture maskTexture = Resources.Load("Textures/Cars/"+QUALITY_SPECS.GetCarMaskTextureQualityFolder(true)+ "/"+GetPrefabName(car, bodykit)+"_mask", typeof(Texture)) as Texture;
			if(maskTexture)
			{
				newMaterial.SetTexture("_ColorMaskTex", maskTexture);
			}
		}

		if(newMaterial.HasProperty("_MaskColor"))
		{	
			// Uses the player's saved colour for this car, whereas CreateCarPrefab takes a palette
			// index.
			newMaterial.SetColor("_MaskColor", CAR_CUSTOMIZATION.GetPlayerCarColor(car));
		}
		

		Transform frontBumper = showroomCar.transform.FindChild(arBumperNames[(int)carBumper.BUMPERTYPE.front]);
		if(frontBumper)
		{
			frontBumper.GetComponent<Renderer>().sharedMaterial = newMaterial;
		}
		Transform backBumper = showroomCar.transform.FindChild(arBumperNames[(int)carBumper.BUMPERTYPE.rear]);
		if(backBumper)
		{
			backBumper.GetComponent<Renderer>().sharedMaterial = newMaterial;
		}
		
		// The car_col mesh is hidden, and the showroom puts a MeshCollider on the root instead.
		// car_col, headbeams, headlights and spoiler_position must all exist as direct children,
		// because these lookups are used without a check.
		Transform col = showroomCar.transform.FindChild ("car_col");
		col.GetComponent<Renderer>().enabled = false;
		
		MeshCollider carCollider = showroomCar.gameObject.AddComponent<MeshCollider>();
		carCollider.gameObject.layer = 11;

		GameObject defaultFlares = showroomCar.transform.FindChild("headbeams").gameObject;
		defaultFlares.SetActiveRecursively(false);
	
		
		//////////////////////////////////////////////////////////////////Start spoilers
		if(costume.spoiler > 0)
		{
			// Only spoiler stages above 0 get an extra spoiler instance. It is parented to
			// spoiler_position with zero local rotation and given a copy of its material using the
			// window shader. At stage 0 nothing is added here.
			GameObject newSpoiler = GameObject.Instantiate(Resources.Load(spoilerPrefabPath)) as GameObject;
			GameObject spoilerLocation = (showroomCar.transform.FindChild("spoiler_position")).gameObject;
			Material spoilerMat = new Material(newSpoiler.GetComponent<Renderer>().sharedMaterial);
			spoilerMat.shader = specShader;
			newSpoiler.name = "spoiler";
			newSpoiler.transform.parent = spoilerLocation.transform;
			newSpoiler.transform.localRotation = Quaternion.identity;
			newSpoiler.GetComponent<Renderer>().sharedMaterial = spoilerMat;
		}
		// Runs after the spoiler is attached and passes the carselect_cubemap name and true, so
		// the costume step works on the full hierarchy including the new spoiler.
		CAR_CUSTOMIZATION.CustomizeCarByCostume(ref showroomCar, costume, "carselect_cubemap", true);
		///////////////////////////////////////////////////////////////////// End spoilers
		// FLARES
		GameObject flare = GameUtil.FindChildByName(showroomCar, "headlight_L"); // Note: Found in the "car" prefab xml
		if(flare)
		{
			// A lens flare prefab is placed at each headlight node with that node's world position
			// and rotation. A missing node only logs a message, with the car as context.
			GameObject showroomflare = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/InGame/carLensflare"));
			showroomflare.transform.parent = flare.transform;
			showroomflare.transform.position = flare.transform.position;
			showroomflare.transform.rotation = flare.transform.rotation;
			
		}
		else
		{
			Debug.Log("Cannot find headlight_L",showroomCar);
		}
		
		flare = GameUtil.FindChildByName(showroomCar, "headlight_R"); // Note: Found in the "car" prefab xml
		if(flare)
		{
			GameObject showroomflare = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/InGame/carLensflare"));
			showroomflare.transform.parent = flare.transform;
			showroomflare.transform.position = flare.transform.position;
			showroomflare.transform.rotation = flare.transform.rotation;
			
		}
		else
		{
			Debug.Log("Cannot find headlight_R",showroomCar);
		}
		// headlights is switched off after the flares are placed. Like headbeams, it must exist,
		// or .gameObject throws.
		GameObject headLights = showroomCar.transform.FindChild("headlights").gameObject;
		headLights.SetActiveRecursively(false);
			
		return showroomCar;
	}
	
	public static GameObject CreateRemoteCarPrefab(eCarType carType, CarCostume costume, int colorIdx)
	{
		// Network-driven car: a kinematic Rigidbody root tagged player on layer 28, a carRemote
		// controller, the shared body build with the costume's bodyKit as stage, and finally a
		// Recorder stored in recRef.
		GameObject remote = new GameObject("RemoteCar", typeof(Rigidbody));
		remote.tag = "player";
		remote.layer = 28; //celayer
		remote.GetComponent<Rigidbody>().isKinematic = true;
		// The controller is attached before CreateCarPrefab runs, because that method looks up a
		// carBase on this root when it wires dynamic bumpers.
		carRemote remoteCar = remote.AddComponent<carRemote>();
		CreateCarPrefab(ref remote, eCarDriver.remote, carType, (eCarStage)(0+ costume.bodyKit), costume, colorIdx);
		remoteCar.recRef = remote.AddComponent(typeof(Recorder)) as Recorder;
	
		return remote;
	}
	
	public static GameObject CreateAICarPrefab()
	{
		//////////////////////////////////////////////////AI car prefab
		GameObject aiCar =  new GameObject("Car_AI", typeof(Rigidbody));
		// AI root: tag aiCar and layer 28, the same layer remote cars use.
		aiCar.tag = "aiCar";
		aiCar.layer = 28;

		CarCostume carCostume;
		int colorIdx = 0;
		// The first AI car picks a random costume and a random palette index and caches both in
		// CONST. Random.Range with ints excludes the upper bound, so a 13-colour palette gives 0
		// to 12. While AI_HAS_COSTUME stays true, later AI cars reuse the cached look.
		if(!CONST.AI_HAS_COSTUME)
		{
			carCostume = CAR_CUSTOMIZATION.GetRandomCostume();
			colorIdx = Random.Range(0, GetCarSpecs(CONST.AICAR_TYPE).Colors.Length);
			CONST.AI_CAR_COSTUME = carCostume;
			CONST.AI_CAR_COLORIDX = colorIdx;
			CONST.AI_HAS_COSTUME = true;
		}
		else
		{
			carCostume = CONST.AI_CAR_COSTUME;
			colorIdx = CONST.AI_CAR_COLORIDX;
		}
		AICar aiCarController = aiCar.AddComponent(typeof(AICar)) as AICar;
		aiCarController.CarType = CONST.AICAR_TYPE;

		// Cheat overrides apply after the costume is chosen or taken from the cache. A -1 spoiler
		// or wheel cheat, or a None window cheat, leaves the costume value alone.
		if(CHEATS.s_aiWindow != CAR_SPECS.eWindowColor.None)
		{
			carCostume.windowColor = (int)CHEATS.s_aiWindow;
		}
		if(CHEATS.s_aiSpoiler != -1)
		{
			carCostume.spoiler = CHEATS.s_aiSpoiler;
		}
		if(CHEATS.s_aiWheel != -1)
		{
			// The wheel cheat is one higher than the costume index, so cheat 3 sets wheel 2.
			carCostume.wheel = CHEATS.s_aiWheel-1;
		}
		// If either the cheat car or the cheat stage is not its sentinel, both cheat values are
		// passed on together in place of AICAR_TYPE and the costume's bodyKit.
		if(CHEATS.s_aiCar != eCarType.car_current || CHEATS.s_aiCarStage != eCarStage.stage_current)
		{
			CreateCarPrefab(ref aiCar, eCarDriver.ai, CHEATS.s_aiCar, CHEATS.s_aiCarStage, carCostume, colorIdx);
		}
		else
		{
			CreateCarPrefab(ref aiCar, eCarDriver.ai, CONST.AICAR_TYPE, (eCarStage)(0+ carCostume.bodyKit), carCostume, colorIdx);
		}
		// Two separate Recorder components are added, one stored as recRef and one as m_replayer.
		aiCarController.recRef = aiCar.AddComponent(typeof(Recorder)) as Recorder;
		aiCarController.m_replayer = aiCar.AddComponent(typeof(Recorder)) as Recorder;

		return aiCar;
	}

	public static GameObject CreatePlayerCarPrefab()
	{
		/////////////////////////////////////////////////////////////Player Car prefab
		GameObject playerCar =  new GameObject("Car_Player", typeof(Rigidbody));
		// Player root: tag player, layer 11, with a carController set to the current car from
		// CONST.
		playerCar.tag = "player";
		playerCar.layer = 11;

		carController playerCarController = playerCar.AddComponent(typeof(carController)) as carController;
		playerCarController.CarType = CONST.CAR_TYPE;

		// Costume and colour index come from the saved customisation of CONST.CAR_TYPE, and the
		// car cheats below can override them the same way the AI cheats do.
		CarCostume costume = CAR_CUSTOMIZATION.GetCarCostume(CONST.CAR_TYPE);
		int colorIdx = CAR_CUSTOMIZATION.GetPlayerCarColorIndex(CONST.CAR_TYPE);


		//apply cheats
		if(CHEATS.s_carWindow != CAR_SPECS.eWindowColor.None)
		{
			costume.windowColor = (int)CHEATS.s_carWindow;
		}
		if(CHEATS.s_carSpoiler != -1)
		{
			costume.spoiler = CHEATS.s_carSpoiler;
		}
		if(CHEATS.s_carWheel != -1)
		{
			costume.wheel = CHEATS.s_carWheel-1;
		}
		if(CHEATS.s_car != eCarType.car_current || CHEATS.s_carStage != eCarStage.stage_current)
		{
			CreateCarPrefab(ref playerCar, eCarDriver.player, CHEATS.s_car, CHEATS.s_carStage, costume, colorIdx);

		}
		else
		{
			CreateCarPrefab(ref playerCar, eCarDriver.player, CONST.CAR_TYPE, (eCarStage)(0+costume.bodyKit),costume, colorIdx);
		}


		// Camera anchor at local (0, 9, -10), 9 units up and 10 behind the root, turned to face
		// the car. A scene object named Main Camera must exist, because the lookup is used without
		// a check.
		GameObject camraNodeHolder = new GameObject("cameraNode");
		camraNodeHolder.tag = "cameraNode";
		camraNodeHolder.transform.parent = playerCar.transform;
		camraNodeHolder.transform.localPosition = new Vector3 (0, 9, -10);
		camraNodeHolder.transform.LookAt (playerCar.transform);
		
		GameObject mainCamera = GameObject.Find("Main Camera");
		// CameraFollow is given the player's carController only after CreateCarPrefab has built
		// the body.
		CameraFollow camFollow = mainCamera.AddComponent<CameraFollow>();
		camFollow.setPlayerRef(playerCar.GetComponent(typeof(carController)) as carController);
		playerCarController.recRef = playerCar.AddComponent(typeof(Recorder)) as Recorder;

		return playerCar;
		
	}

	/// <summary>
	/// Shared body builder for player, AI and remote cars. car must already carry a Rigidbody,
	/// which is configured here, and cartype with stage chooses the body prefab.
	/// </summary>
	public static void CreateCarPrefab(ref GameObject car, eCarDriver carDriver, eCarType cartype, eCarStage stage,CarCostume costume, int colorIdx)
	{
		string carPrefab = GetPrefabName(cartype, stage);
		string carPrefabPath = "Prefabs/InGame/Cars/"+carPrefab;

		Rigidbody carRigidbody = car.GetComponent<Rigidbody>();
		carRigidbody.mass = 200;
		carRigidbody.drag =  0.3f;
		carRigidbody.angularDrag = 1.0f;
		carRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		carRigidbody.useGravity = true;
		// Freezing X and Z rotation and Y position keeps the car at a fixed height and lets it
		// turn only about the vertical axis.
		carRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
		
		// The instance is renamed car_body; later steps find windows_mesh and spoiler under it by
		// name.
		GameObject carBody = GameObject.Instantiate(Resources.Load(carPrefabPath)) as GameObject;
		carBody.transform.name = "car_body";

		//////////////////////////////////////////////////////Spoilers and custome
		CAR_CUSTOMIZATION.CustomizeCarSpoiler(ref carBody, cartype, costume.spoiler, false);
		// Spoiler, wheel and window customisation run before the wheels are taken out of the body
		// below, so they see the prefab's original hierarchy.
		CAR_CUSTOMIZATION.CustomizeCarWheel(ref carBody, costume.wheel, false);
		CAR_CUSTOMIZATION.CustomizeCarWindowInit(ref carBody, costume.windowColor, false);
		////Taken care of in car customizer
		CAR_CUSTOMIZATION.CustomizeCarByCostume(ref carBody, costume, string.Empty, false);
		///////////////////////////////////////////////////////Spoilers and custome##
		Transform col = carBody.transform.FindChild ("car_col");
		// car_col's mesh is hidden; the object remains to carry the collider and layer and, after
		// reparenting, the body itself.
		col.GetComponent<Renderer>().enabled = false;

		//Important: we are not going to want to collide with walls in the tunnel, only car bodies (so they don't go underground after a crash)
		if(!ConnectionManager.USE_LOOP_BACK || carDriver != eCarDriver.remote)
		{
			// A convex MeshCollider with the Ice physics material goes on car_col, except for
			// remote cars while ConnectionManager.USE_LOOP_BACK is set; those get no body
			// collider.
			MeshCollider carCollider = col.gameObject.AddComponent<MeshCollider>();
			carCollider.convex = true;
			Collider collider = col.gameObject.GetComponent<Collider>();
			collider.material = (PhysicMaterial) Resources.Load("Physics Materials/Ice");
		}

		if(carDriver != eCarDriver.player)
		{
			// Collider layer is 28 for AI and remote cars, 11 for the player, or 0 for the player
			// when the clip-through-walls cheat is on.
			col.gameObject.layer = 28;
		}
		else if(CHEATS.s_clipThroughWalls)
		{
			col.gameObject.layer = 0;
		}
		else
		{
			col.gameObject.layer = 11;
		}

		// Builds root, then car_col, then car_body. col must move under the root first, because
		// the body is then attached by finding car_col on the root.
		col.parent = car.transform;
		carBody.transform.parent = car.transform.FindChild("car_col");

		//////////////////////////////////////////////////////////////////////Add the car trigger box to car body
		if(carDriver == eCarDriver.player)
		{
			// A trigger BoxCollider goes on the body, with layer 24 for the player and 29 for
			// every other driver.
			BoxCollider carTrigger = carBody.AddComponent<BoxCollider>();
			carTrigger.isTrigger = true;
			carBody.layer = 24;
		}
		else
		{
			BoxCollider carTrigger = carBody.AddComponent<BoxCollider>();
			carTrigger.isTrigger = true;
			carBody.layer = 29;
		}
		////////////////////////////////////Fix for wheel bug: move wheels to Wheels array
		GameObject wheels = new GameObject("Wheels");
		for(eCarWheel wheel = eCarWheel.wheel_fl; wheel < eCarWheel.total; wheel++)
		{
			Transform carWheel = carBody.transform.FindChild(GetWheelName(wheel));
			carWheel.parent = wheels.transform;
		}
		wheels.transform.parent = car.transform;
		///////////////////////////////////////

		Material headLightTexture = null;
		// Each renderer whose main texture name contains lights gets one shared material copy,
		// made on the first match and given the same-named texture from the light quality folder.
		// If that texture is missing, the copy keeps the original texture and a warning is logged.
		foreach( Renderer render in carBody.GetComponentsInChildren<Renderer>())
		{
			if(render.sharedMaterial && render.sharedMaterial.mainTexture.name.Contains("lights"))
			{
				if(headLightTexture == null) //for some reason you have to add it or you will overwite the material and that causes errors
				{
					headLightTexture = new Material(render.sharedMaterial);
					Texture newHeadLightTexture = Resources.Load("Textures/Cars/"+QUALITY_SPECS.GetLightTextureQualityFolder()+"/"+render.sharedMaterial.mainTexture.name) as Texture;
					if(newHeadLightTexture)
					{
						headLightTexture.mainTexture = newHeadLightTexture;
					}
					else
					{
						Debug.LogWarning ("Cannot find headbeam quality texture : Textures/Cars/"+QUALITY_SPECS.GetLightTextureQualityFolder()+"/"+render.sharedMaterial.mainTexture.name);
					}
				}
				render.sharedMaterial = headLightTexture;
			}
		}
		
		// headbeams moves from the body to the root, so it follows the root rather than car_col.
		// The body prefab must contain it.
		carBody.transform.FindChild("headbeams").parent = car.transform;
		
		// From here on carColor is this car's own body material; the shader, textures and colour
		// below are set on it, and the bumper meshes reuse it.
		Material carColor = new Material(carBody.GetComponent<Renderer>().sharedMaterial);
		carBody.GetComponent<Renderer>().sharedMaterial = carColor;

		// Skid marks, tire smoke and dirt are each gated by quality settings; the argument tells
		// them whether this is a non-player car.
		if(QUALITY_SPECS.HasSkidMarks(carDriver != eCarDriver.player))
		{
			//initialize skidmarks and locators
			GameObject skidmarks = new GameObject("Skidmarks");
			// Locators sit at each wheel's x and z at a fixed height of 0.05, under a Skidmarks
			// object on the root; locator i takes wheel (eCarWheel)i.
			for(int i = 0; i < ((int) eSkidmark.skidmark_qty); i++)
			{
				GameObject wheel = GameUtil.FindChildByName(car,GetWheelName((eCarWheel)i));

				GameObject skidmarkLocator = new GameObject(GetSkidmarkName((eSkidmark)i));
				skidmarkLocator.transform.parent = skidmarks.transform;
				skidmarkLocator.transform.position = new Vector3(wheel.transform.position.x, 0.05f, wheel.transform.position.z);
			}
			skidmarks.transform.parent = car.transform;
		}

		
		// Audio holder created with a CarSoundController and parented to the root.
		GameObject soundSources = new GameObject("AudioSources", typeof(CarSoundController));
		soundSources.transform.parent = car.transform;
		
		
		if(QUALITY_SPECS.HasTireSmoke(carDriver != eCarDriver.player))
		{
			//Particle effects
			GameObject tire_smoke_emitter = GameObject.Instantiate(Resources.Load("Prefabs/InGame/" + QUALITY_SPECS.GetTiresmokePrefabName())) as GameObject;
			tire_smoke_emitter.name = "tireSmoke";
			tire_smoke_emitter.transform.parent = car.transform;
		}

		if(QUALITY_SPECS.HasDirtParticles(carDriver != eCarDriver.player))
		{
			GameObject tire_smoke_offtrack = GameObject.Instantiate(Resources.Load("Prefabs/InGame/"+ QUALITY_SPECS.GetTiresmokeOfftrackPrefabName())) as GameObject;
			tire_smoke_offtrack.name = "tireSmoke_offtrack";
			tire_smoke_offtrack.transform.parent = car.transform;
		}
		
		// Sparks do not depend on the driver; both spark prefabs are added, or neither.
		if(QUALITY_SPECS.HasSparks())
		{
			GameObject sparksM1 = GameObject.Instantiate(Resources.Load("Prefabs/InGame/sparks01")) as GameObject; // Note: Found in the "car" prefab xml
			sparksM1.name = "sparks01";
			sparksM1.transform.parent = car.transform;
			
			GameObject sparksM2 = GameObject.Instantiate(Resources.Load("Prefabs/InGame/sparks02")) as GameObject; // Note: Found in the "car" prefab xml
			sparksM2.name = "sparks02";
			sparksM2.transform.parent = car.transform;
		}
		////////////////////////////////////////////////////////////CAR SHADOWS
		
		GameObject carShadow = GameObject.Instantiate(Resources.Load("Prefabs/InGame/CarShadow")) as GameObject;
		// The shadow prefab is always added. Its texture is replaced only when this car's shadow
		// texture loads; otherwise the prefab's default remains and a warning is logged.
		carShadow.name = "car_shadow";
		
		Texture2D shadowTexture = Resources.Load(GetShadowName(cartype) , typeof(Texture2D)) as Texture2D;
		if(shadowTexture)
		{
			SkinnedMeshRenderer mesh = carShadow.GetComponentInChildren<SkinnedMeshRenderer>();
			mesh.GetComponent<Renderer>().material.mainTexture = shadowTexture;
		}
		else
		{
			Debug.LogWarning("Can't find shadow texture : "+GetShadowName(eCarType.car_current), car);
		}
		
		carShadow.transform.parent = car.transform;

		///////////////////////////////////////////LIGHTMAP
		ShaderLightMapProjection carLMScriptClass = null;

		// Reflection maps come from the current track as a cubemap and a sphere map, each with a
		// warning if missing. The alpha texture here uses the race quality folder (argument
		// false), unlike the showroom.
		Shader carShader = Shader.Find (QUALITY_SPECS.GetCarShader());
		Cubemap cubemapTexture = Resources.Load("Textures/Tracks/"+QUALITY_SPECS.GetCarTextureQualityFolder(false)+"/"+ TRACKS.GetCarCubeMapName(eTrack.current), typeof(Cubemap)) as Cubemap;
		if(!cubemapTexture)
		{
			Debug.LogWarning("Invalid cubemapTexture path :" + "Textures/Tracks/"+QUALITY_SPECS.GetCarTextureQualityFolder(false)+"/"+ TRACKS.GetCarCubeMapName(eTrack.current), carBody);
		}
		Texture2D sphereMapTexture = Resources.Load("Textures/Tracks/"+QUALITY_SPECS.GetCarSphereMapTextureQualityFolder()+"/"+ TRACKS.GetCarSphereMapName(eTrack.current), typeof(Texture2D)) as Texture2D;
		if(!sphereMapTexture)
		{
			Debug.LogWarning("Invalid sphereMap path :" + "Textures/Tracks/"+QUALITY_SPECS.GetCarSphereMapTextureQualityFolder()+"/"+ TRACKS.GetCarSphereMapName(eTrack.current), carBody);
		}

		Texture blendTextureUpgrade = Resources.Load("Textures/Cars/"+QUALITY_SPECS.GetCarAlphaTextureQualityFolder(false)+"/" + GetPrefabName(cartype, stage) +"_alpha", typeof(Texture)) as Texture;
		if(!blendTextureUpgrade)
		{
			Debug.LogWarning("Invalid blend texture!");
		}

		// Everything in this block, including the wheel, window and spoiler materials and the
		// bumper setup, runs only when the car shader is found. Otherwise only a warning is
		// logged, and no lightmap component is created.
		if(carShader)
		{
			if(carShader.Equals(carColor.shader) == false)
			{
				carColor.shader = carShader;
			}
			// A _LightTex property means the shader takes a projected lightmap. A
			// ShaderLightMapProjection is added to the body, and each material built below is
			// added to its arMaterials list.
			if(carColor.HasProperty("_LightTex"))
			{	
				carLMScriptClass = carBody.AddComponent(typeof(ShaderLightMapProjection)) as ShaderLightMapProjection;
				carLMScriptClass.arMaterials.Add (carBody.GetComponent<Renderer>().sharedMaterial);
			}
			if(carColor.HasProperty("_BlendTex") && blendTextureUpgrade)
			{
				carColor.SetTexture("_BlendTex", blendTextureUpgrade);
			}
			if(carColor.HasProperty("_ColorMaskTex"))
			{
				Texture maskTexture = Resources.Load("Textures/Cars/"+QUALITY_SPECS.GetCarMaskTextureQualityFolder(false)+"/"+GetPrefabName(cartype, stage)+"_mask", typeof(Texture)) as Texture;
				if(maskTexture)
				{
					carColor.SetTexture("_ColorMaskTex", maskTexture);
				}
			}
			// Ambient colour is the current track's m_ambiantColor; the wheels, windows and
			// spoiler below get the same value.
			if(carColor.HasProperty("_AmbColor"))
			{
				carColor.SetColor("_AmbColor", TRACKS.GetTrackSpec(eTrack.current).m_ambiantColor);
			}
			// Paint colour comes from this car type's palette at colorIdx.
			if(carColor.HasProperty("_MaskColor"))
			{	
				carColor.SetColor("_MaskColor", CAR_CUSTOMIZATION.GetCarColor(cartype, colorIdx));
			}
			if(carColor.HasProperty("_Cube") && cubemapTexture)
			{
				carColor.SetTexture("_Cube", cubemapTexture);
			}
			if(carColor.HasProperty("_EnvMap"))
			{
				carColor.SetTexture("_EnvMap", sphereMapTexture);
			}
			Material tireColor = null;
	

			//get wheel shader if this device has it, otherwise give the same shader as the body
			Shader wheelShader = Shader.Find(QUALITY_SPECS.GetWheelShader());
			// All wheel renderers share one material copied from the first wheel. It uses the
			// wheel shader, or the car shader when this device's wheel shader is not found.
			foreach( Renderer render in wheels.GetComponentsInChildren<Renderer>())
			{
				if(tireColor == null)
				{
					tireColor = new Material(render.sharedMaterial);
					if(wheelShader)
					{
						tireColor.shader = wheelShader;
					}
					else
					{
						tireColor.shader = carShader;
					}

					if(tireColor.HasProperty("_Cube") && cubemapTexture)
					{
						tireColor.SetTexture("_Cube", cubemapTexture);
					}
					if(tireColor.HasProperty("_EnvMap") && sphereMapTexture)
					{
						tireColor.SetTexture("_EnvMap", sphereMapTexture);
					}
					if(tireColor.HasProperty("_BlendTex"))
					{
						tireColor.SetTexture("_BlendTex", blendTextureUpgrade);
					}
					if(tireColor.HasProperty("_AmbColor"))
					{
						tireColor.SetColor("_AmbColor", TRACKS.GetTrackSpec(eTrack.current).m_ambiantColor);
					}
					if(carLMScriptClass)
					{
						carLMScriptClass.arMaterials.Add(tireColor);
					}
				}
				render.sharedMaterial = tireColor;

			}

			///////////////////////////////////////////////////////////////////Material for the windows and spoilers
			Shader specShader = Shader.Find(QUALITY_SPECS.GetSpoilerAndWindowsShader(false));
			// Windows and spoiler each get their own copy of their material with the race
			// window/spoiler shader (argument false), plus the same track maps and ambient colour
			// as the body.
			GameObject window = GameUtil.FindChildByName(carBody, "windows_mesh");
			if(window)
			{
				
				Material windowMat = new Material(window.GetComponent<Renderer>().sharedMaterial);
				windowMat.shader = specShader;
				window.GetComponent<Renderer>().material = windowMat;
				if(windowMat.HasProperty("_Cube") && cubemapTexture)
				{
					windowMat.SetTexture("_Cube", cubemapTexture);
				}
				if(windowMat.HasProperty("_EnvMap") && sphereMapTexture)
				{
					windowMat.SetTexture("_EnvMap", sphereMapTexture);
				}
				if(windowMat.HasProperty("_AmbColor"))
				{
					windowMat.SetColor("_AmbColor", TRACKS.GetTrackSpec(eTrack.current).m_ambiantColor);
				}
				if(carLMScriptClass)
				{
					carLMScriptClass.arMaterials.Add(windowMat);
				}
			}
			else
			{
				Debug.LogWarning ("Cannot find windows in car_body", carBody);
			}
	
	
			
			// The spoiler is found by the name spoiler anywhere under the body; cars without one
			// skip this step.
			GameObject currspoiler = GameUtil.FindChildByName(carBody, "spoiler");
			if(currspoiler)
			{
				Material spoilerMat = new Material(currspoiler.GetComponent<Renderer>().sharedMaterial);
				spoilerMat.shader = specShader;
				currspoiler.GetComponent<Renderer>().material = spoilerMat;
				if(spoilerMat.HasProperty("_Cube") && cubemapTexture)
				{
					spoilerMat.SetTexture("_Cube", cubemapTexture);
				}
				if(spoilerMat.HasProperty("_EnvMap") && sphereMapTexture)
				{
					spoilerMat.SetTexture("_EnvMap", sphereMapTexture);
				}
				if(spoilerMat.HasProperty("_AmbColor"))
				{
					spoilerMat.SetColor("_AmbColor", TRACKS.GetTrackSpec(eTrack.current).m_ambiantColor);
				}
				if(carLMScriptClass)
				{
					carLMScriptClass.arMaterials.Add(spoilerMat);
				}
			
			}
			else
			{
			// not all cars have spoilers!
			}

			// Two empty bumper objects on layer 20 are created under carBumper's names. The bumper
			// meshes, when found, get the body material whether or not dynamic bumpers are on.
			GameObject frontBumper= new GameObject(carBumper.FRONTBUMPERNAME);
			GameObject backBumper = new GameObject(carBumper.REARBUMPERNAME);
			frontBumper.layer = 20;
			backBumper.layer = 20;

			if(frontBumper)
			{
				Transform bumper = carBody.transform.FindChild(arBumperNames[(int)carBumper.BUMPERTYPE.front]);
				if(bumper)
				{
					bumper.GetComponent<Renderer>().sharedMaterial = carColor;
				}
			}
			if(backBumper)
			{
				Transform bumper = carBody.transform.FindChild(arBumperNames[(int)carBumper.BUMPERTYPE.rear]);
				if(bumper)
				{
					bumper.GetComponent<Renderer>().sharedMaterial = carColor;
				}
			}
	
	
			// With dynamic bumpers, each bumper object gets a carBumper tied to the root's carBase
			// and takes its mesh and its left and right node transforms as children, named from
			// arBumperNames and arBumperNodeNames. Both are then placed under the body. Without
			// dynamic bumpers the empty objects stay at the scene root.
			if(QUALITY_SPECS.HasDynamicBumpers())
			{
				
				carBumper _CarFrontBumper = frontBumper.AddComponent(typeof(carBumper)) as carBumper;
				_CarFrontBumper.m_isBackBumper = false;
				_CarFrontBumper.m_car = car.GetComponent<carBase>();
			
				carBumper _CarRearBumper = backBumper.AddComponent(typeof(carBumper)) as carBumper;
				_CarRearBumper.m_isBackBumper = true;
				_CarRearBumper.m_car = car.GetComponent<carBase>();
				
				_CarFrontBumper.BumperMesh = carBody.transform.FindChild (arBumperNames[(int)carBumper.BUMPERTYPE.front]);
				if(_CarFrontBumper.BumperMesh)
				{
					_CarFrontBumper.BumperMesh.parent = frontBumper.transform;
				}
				
				_CarRearBumper.BumperMesh = carBody.transform.FindChild(arBumperNames[(int)carBumper.BUMPERTYPE.rear]);
				if(_CarRearBumper.BumperMesh)
				{
					_CarRearBumper.BumperMesh.parent = backBumper.transform;
				}
				
				_CarFrontBumper.LeftNode = carBody.transform.FindChild(arBumperNodeNames[(int)carBumper.BUMPERNODE.frontLeft]);
				if(_CarFrontBumper.LeftNode)
				{
					_CarFrontBumper.LeftNode.parent = frontBumper.transform;
				}
				
				_CarFrontBumper.RightNode = carBody.transform.FindChild(arBumperNodeNames[(int)carBumper.BUMPERNODE.frontRight]);
				if(_CarFrontBumper.RightNode)
				{
					_CarFrontBumper.RightNode.parent = frontBumper.transform;
				}
				
				_CarRearBumper.LeftNode = carBody.transform.FindChild(arBumperNodeNames[(int)carBumper.BUMPERNODE.rearLeft]);
				if(_CarRearBumper.LeftNode)
				{
					_CarRearBumper.LeftNode.parent = backBumper.transform;
				}
			
				_CarRearBumper.RightNode = carBody.transform.FindChild(arBumperNodeNames[(int)carBumper.BUMPERNODE.rearRight]);
				if(_CarRearBumper.RightNode)
				{
					_CarRearBumper.RightNode.parent = backBumper.transform;
				}
			
				frontBumper.transform.parent = carBody.transform;
				backBumper.transform.parent = carBody.transform;
			}
		}
		else
		{
			Debug.LogWarning("Invalid shader:" + QUALITY_SPECS.GetCarShader(), carBody);
		}

		// Once a projection component exists, it listens for the scene object _Script_LMw, and
		// that object's ShaderLightMapData is told to notify its listeners so this new car takes
		// the lightmap. If the object is absent, only a warning is logged.
		if(carLMScriptClass)
		{
			carLMScriptClass.listenForGameObjectNamed = "_Script_LMw";
			GameObject lightMapDataGO = GameObject.Find(carLMScriptClass.listenForGameObjectNamed);
			if(lightMapDataGO)
			{
				
				ShaderLightMapData LightMap = null;
				LightMap = lightMapDataGO.GetComponent(typeof(ShaderLightMapData)) as ShaderLightMapData;
				LightMap.NotifyGameObjectListeners();
			}
			else
			{
				Debug.LogWarning("MISSING LIGHTMAP DATA NAMED _Script_LMw IN MAP");
			}
		}
		
		//////////////////////////////////////////// END OF LIGHTMAP
		
		carRigidbody.centerOfMass = carBody.transform.position + carBody.transform.forward * GetWeigthDistribution(cartype);
	}
	

	

	
	

	/// <summary>
	/// Returns a new RGB24 texture without mipmaps. Pixels that are black in the mask keep the car
	/// texture's colour, and all others are multiplied channel by channel with color: car (0.8,
	/// 0.6, 0.4) times color (0.5, 0.5, 1) gives (0.4, 0.3, 0.4). GetPixel needs both textures to
	/// be readable.
	/// </summary>
	private static Texture2D GetPatchedTexture(ref Texture2D carTexture, ref Texture2D maskTexture, Color color){
		Texture2D newCarTexture = new Texture2D(carTexture.width, carTexture.height, TextureFormat.RGB24, false);
		for(int x = 0; x < carTexture.width; x++){
			for(int y = 0; y < carTexture.height; y++){
				if(maskTexture.GetPixel(x, y) == Color.black){
					newCarTexture.SetPixel(x, y, carTexture.GetPixel(x, y));
				}else{
					newCarTexture.SetPixel(x, y, carTexture.GetPixel(x, y) * color);
				}
			}
		}
		// Apply uploads the SetPixel changes before Compress converts the texture; Compress(true)
		// requests the higher-quality compression.
		newCarTexture.Apply();
		newCarTexture.Compress(true); //fix for the shadows

		return newCarTexture;
	}
	

}
