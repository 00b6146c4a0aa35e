// Stand-in for the MOGA game pad's Unity wrapper, MOGAController: it reads the pad from the plain
// static fields below, which the host's `pad` lines set (Connected, SetKey, SetAxis by name). Codes
// are Android's: getState(1) is the connection (1 connected, 0 not), getState(4) whether the pad
// reports its sticks (1 yes); getKeyCode(key) gives 0 while the key (Android key code, e.g. 96 = A)
// is held, else 1; getAxisValue(axis) the stick or trigger value (Android axis id: 0 X, 1 Y, 17 LT,
// 18 RT).
using System.Collections.Generic;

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

	// Android's codes by the names of RRControllerMogaAndroid's eMogaKeyCode and eMogaAxisCode.
	private static readonly Dictionary<string, int> s_codes = new Dictionary<string, int>
	{
		{ "KEYCODE_BUTTON_A", 96 }, { "KEYCODE_BUTTON_B", 97 }, { "KEYCODE_BUTTON_X", 99 }, { "KEYCODE_BUTTON_Y", 100 },
		{ "KEYCODE_BUTTON_START", 108 }, { "KEYCODE_BUTTON_SELECT", 109 }, { "KEYCODE_BUTTON_L1", 102 }, { "KEYCODE_BUTTON_R1", 103 },
		{ "KEYCODE_DPAD_UP", 19 }, { "KEYCODE_DPAD_DOWN", 20 }, { "KEYCODE_DPAD_LEFT", 21 }, { "KEYCODE_DPAD_RIGHT", 22 },
		{ "AXIS_X", 0 }, { "AXIS_Y", 1 }, { "AXIS_Z", 11 }, { "AXIS_RZ", 14 }, { "AXIS_LT", 17 }, { "AXIS_RT", 18 }
	};

	public static void SetKey(string name, bool down)
	{
		KeysHeld[s_codes[name]] = down;
	}

	public static void SetAxis(string name, float value)
	{
		AxisValues[s_codes[name]] = value;
	}

	// A new run (Engine.Reset): no pad.
	internal static void Reset()
	{
		Connected = false;
		HasSticks = true;
		KeysHeld = new bool[256];
		AxisValues = new float[64];
	}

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
