/// <summary>
/// How one car looks: body kit (its stage, 0 = stock), spoiler (0 = none), wheel (0-based,
/// Wheel01 is 0) and window tint (a CAR_SPECS.eWindowColor value). CAR_CUSTOMIZATION keeps one
/// per car and applies it to a car object.
/// </summary>
public class CarCostume
{
	public int bodyKit = 0;
	public int spoiler = 0;
	public int wheel = 0;
	public int windowColor = 0;
}
