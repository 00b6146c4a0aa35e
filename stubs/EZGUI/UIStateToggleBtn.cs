// Stand-in for EZGUI's UIStateToggleBtn: a control with named states (the last one is its disabled
// look); a tap moves to the next state, skipping the last, then invokes its method. States are set
// in the view (e.g. "mph kph Disabled"); by default OFF, ON and DISABLED, so state 1 is ON.
using System;

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] states = new string[] { "OFF", "ON", "DISABLED" };

	private int m_stateNum;

	public int StateNum
	{
		get { return m_stateNum; }
	}

	public string StateName
	{
		get { return states[m_stateNum]; }
	}

	public void ToggleState()
	{
		if (states.Length > 1)
			SetToggleState((m_stateNum + 1) % (states.Length - 1));
	}

	public void SetToggleState(int s)
	{
		if (s < 0 || s >= states.Length || s == m_stateNum)
			return;
		m_stateNum = s;
		SpriteResized();
	}

	// An unknown state name changes nothing.
	public void SetToggleState(string stateName)
	{
		SetToggleState(Array.IndexOf(states, stateName));
	}

	// Shows state s (as SetToggleState).
	public void SetState(int s)
	{
		SetToggleState(s);
	}

	protected override void OnInput(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.TAP)
			ToggleState();
	}
}
