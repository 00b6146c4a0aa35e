/// <summary>
/// A car's four stats, each from 0 to 1: CAR_SPECS keeps every car's maximum, and
/// PlayerProfile.ApplyCarUpgrades builds the current ones that CAR_SPECS.initCarStats turns into
/// the physics values in CONST.
/// </summary>
public class CarStats
{
	public float MaxAcceleration;
	public float MaxTopSpeed;
	public float MaxHandling;
	public float MaxBrake;

	public CarStats(float acceleration, float topSpeed, float handling, float brake)
	{
		MaxAcceleration = acceleration;
		MaxTopSpeed = topSpeed;
		MaxHandling = handling;
		MaxBrake = brake;
	}

	public float GetStat(eUpgradeType type)
	{
		switch (type)
		{
			case eUpgradeType.Acceleration:
				return MaxAcceleration;
			case eUpgradeType.TopSpeed:
				return MaxTopSpeed;
			case eUpgradeType.Handling:
				return MaxHandling;
			case eUpgradeType.Braking:
				return MaxBrake;
		}
		return 0f;
	}
}
