using UnityEngine;

/// <summary>
/// A car's engine and gearbox, one per car in CAR_SPECS.arCarSpecs. The four gear tables hold one
/// entry per gear: the speed at which a gear starts and ends, the revs multiplier the engine sound
/// reads, and the multiplier of the time the speed takes to reach its goal (higher is slower).
/// </summary>
public struct sCarSpec
{
	public eCarSoundType CarSoundType;
	public eWheelDrive WheelDrive;
	public float TorqueMultiplier;
	public float GearChangeTime;
	public float[] GearLowThresholds;
	public float[] GearHighThresholds;
	public float[] GearAudioMult;
	public float[] GearAccelMult;
	public Color[] Colors;

	public sCarSpec(eCarSoundType carSoundType, eWheelDrive wheelDrive, float torqueMultiplier, float gearChangeTime,
		float[] gearLowThresholds, float[] gearHighThresholds, float[] gearAudioMult, float[] gearAccelMult, Color[] colors)
	{
		CarSoundType = carSoundType;
		WheelDrive = wheelDrive;
		TorqueMultiplier = torqueMultiplier;
		GearChangeTime = gearChangeTime;
		GearLowThresholds = gearLowThresholds;
		GearHighThresholds = gearHighThresholds;
		GearAudioMult = gearAudioMult;
		GearAccelMult = gearAccelMult;
		Colors = colors;
	}
}

/// <summary>
/// The language keys of a car's data sheet, one per line of the dyno screen.
/// </summary>
public struct sDynoSpec
{
	public string Name;
	public string BodyStyle;
	public string Layout;
	public string Engine;
	public string Transmission;
	public string WheelBase;
	public string Length;
	public string Width;
	public string Height;
	public string CurbWeight;
	public string EngineSpec;

	public sDynoSpec(string name, string bodyStyle, string layout, string engine, string transmission, string wheelBase,
		string length, string width, string height, string curbWeight, string engineSpec)
	{
		Name = name;
		BodyStyle = bodyStyle;
		Layout = layout;
		Engine = engine;
		Transmission = transmission;
		WheelBase = wheelBase;
		Length = length;
		Width = width;
		Height = height;
		CurbWeight = curbWeight;
		EngineSpec = engineSpec;
	}
}
