/*
 * Back arrow for the parent UIStateToggleBtn. It makes itself its UIButton's click target, and
 * each click steps the parent's state down by one.
 */
using UnityEngine;

public class ToggleButtonArrowL: MonoBehaviour {
	
	private UIStateToggleBtn m_ToggleButton;
	
	// Use this for initialization
	void Start ()
	{
		UIButton myButton = GetComponent<UIButton>();
		myButton.scriptWithMethodToInvoke = GetComponent("ToggleButtonArrowL") as MonoBehaviour;
		m_ToggleButton = transform.parent.gameObject.GetComponent<UIStateToggleBtn>();
	}
	
	void onClick()
	{	
		if(m_ToggleButton)
		{	
			int nextIndex = m_ToggleButton.StateNum;
			if((--nextIndex) < 0)
				nextIndex = m_ToggleButton.states.Length - 2;//skip the last state
			m_ToggleButton.SetToggleState(nextIndex);
		}
	}
}
