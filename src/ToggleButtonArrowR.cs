/*
 * Forward arrow for the parent UIStateToggleBtn. It makes itself its UIButton's click target and
 * advances the parent's state on each click.
 */
using UnityEngine;

public class ToggleButtonArrowR: MonoBehaviour {
	
	private UIStateToggleBtn m_ToggleButton;
	
	// Use this for initialization
	void Start ()
	{
		UIButton myButton = GetComponent<UIButton>();
		myButton.scriptWithMethodToInvoke = GetComponent("ToggleButtonArrowR") as MonoBehaviour;
		m_ToggleButton = transform.parent.gameObject.GetComponent<UIStateToggleBtn>();
	}
	
	void onClick()
	{	
		if(m_ToggleButton)
		{	
			m_ToggleButton.ToggleState();
		}
	}
}
