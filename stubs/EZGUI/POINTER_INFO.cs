// Stand-in for EZGUI's POINTER_INFO: what a control's input delegates are told about a pointer
// event (a tap from the host gives PRESS, then TAP).
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG
	}

	public INPUT_EVENT evt;
	public Vector3 devicePos;
	public Vector3 origPos;
	public AutoSpriteControlBase targetObj;
}
