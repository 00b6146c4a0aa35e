// Stand-in for EZGUI's UIButton: a control with a state (NORMAL, OVER, ACTIVE while pressed,
// DISABLED when the control is off). A state change tells the sprite-resized delegates, as the
// new state's frame is shown. See AutoSpriteControlBase for taps.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	private CONTROL_STATE m_controlState = CONTROL_STATE.NORMAL;

	public Vector3 touchScaleFactor = new Vector3(1f, 1f, 1f);

	public CONTROL_STATE controlState
	{
		get { return m_controlState; }
	}

	public override bool controlIsEnabled
	{
		get { return base.controlIsEnabled; }
		set
		{
			base.controlIsEnabled = value;
			SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED);
		}
	}

	public void SetControlState(CONTROL_STATE s)
	{
		if (m_controlState == s)
			return;
		m_controlState = s;
		SpriteResized();
	}

	protected override void OnInput(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.PRESS)
			SetControlState(CONTROL_STATE.ACTIVE);
		else if (evt == POINTER_INFO.INPUT_EVENT.TAP || evt == POINTER_INFO.INPUT_EVENT.RELEASE)
			SetControlState(CONTROL_STATE.NORMAL);
	}
}
