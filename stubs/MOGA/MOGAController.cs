// Stand-in for the MOGA game pad's Unity wrapper, MOGAController: it reads the pad from the plain
// static fields below, which a test sets. Codes are Android's: getState(1) is the
// connection (1 connected, 0 not), getState(4) whether the pad reports its sticks (1 yes);
// getKeyCode(key) gives 0 while the key (Android key code, e.g. 96 = A) is held, else 1;
// getAxisValue(axis) the stick or trigger value (Android axis id: 0 X, 1 Y, 17 LT, 18 RT).
public class MOGAController
{
	public static bool Connected;
	public static bool HasSticks = true;
	public static bool[] KeysHeld = new bool[256];
	public static float[] AxisValues = new float[64];

	private const int c_stateConnection = 1;
	private const int c_stateSticks = 4;
	private const int c_keyDown = 0;
	private const int c_keyUp = 1;

	public int getState(int aState)
	{
		if (aState == c_stateConnection)
			return Connected ? 1 : 0;
		if (aState == c_stateSticks)
			return HasSticks ? 1 : 0;
		return 0;
	}

	public int getKeyCode(int aKeyCode)
	{
		return KeysHeld[aKeyCode] ? c_keyDown : c_keyUp;
	}

	public float getAxisValue(int aAxis)
	{
		return AxisValues[aAxis];
	}

	public void onPause()
	{
	}

	public void onResume()
	{
	}

	public void exit()
	{
	}
}
