/*
 * Makes a button step through named child states by tapping, swiping or using optional
 * UILeftButton and UIRightButton children, and shows the HOVER or NORMAL part of the current
 * state. States exist only after AddState registers them, and SetToggleState picks one by its
 * position in the order the dictionary enumerates its keys. Each step reports the new index to
 * methodTocall on scriptTocall through SendMessage. Update keeps the hover or normal look in line
 * with the button's control state every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using eButtonState = UIButtonExtPauseMenu.eButtonState;

public class UIButtonGesture : MonoBehaviour {
	
	public MonoBehaviour scriptTocall;	
	public string 		 methodTocall;
	
	/// <summary>
	/// Pointer travel no longer than this counts as a plain tap and advances to the next item.
	/// </summary>
	private static float        MIN_SWIPE_DELTA = 10f;
	
	private Dictionary<string, GameObject> m_stateList = new Dictionary<string, GameObject>();
	private GameObject m_currentState;
	private UIButton   button;
	private int		   m_currentIndex;	
	private eButtonState state = eButtonState.None;
	
	void Awake (){
	}
	
	void Start  (){
		
		Transform buttonLeft = null;
		Transform buttonRight = null;
		
		UIButton script = null;
		
		button = GetComponent<UIButton> ();
		
		button.AddInputDelegate(OnInputChange);
		
		// Hides this object and all its descendants, then unhides only this object's own
		// components, so every child stays hidden until a state is shown.
		this.gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);		
		this.gameObject.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		
	    buttonLeft = this.gameObject.transform.FindChild("UILeftButton");
		if(buttonLeft != null)
		{
			script = buttonLeft.gameObject.GetComponent<UIButton>();
			// The arrow buttons invoke PrevItem and NextItem by name on this component.
			script.scriptWithMethodToInvoke = this;
			script.methodToInvoke = "PrevItem";
			script.Hide(false);
		}

		buttonRight = this.gameObject.transform.FindChild("UIRightButton");		
		if(buttonRight != null)
		{
			script = buttonRight.gameObject.GetComponent<UIButton>();
			script.scriptWithMethodToInvoke = this;
			script.methodToInvoke = "NextItem";
			script.Hide(false);
		}
		
		SetToggleState(m_currentIndex);
		
		SetNormal();
	}
	
	void OnEnable(){
		SetToggleState(m_currentIndex);	
		SetNormal();
	}
	
	void Update()
	{
		if(button != null)
		{
			if(button.controlState == UIButton.CONTROL_STATE.NORMAL)
			{
				SetNormal();
			}
			else
			{
				SetHover();
			}
		}
	}
	
	public void AddState(string stateName)
	{
		GameObject stateObject = this.gameObject.transform.FindChild(stateName).gameObject;
		
		// The named child must exist, because its gameObject is read before the duplicate check; a
		// name that is already added is ignored.
		if(!m_stateList.ContainsKey(stateName))
		{
			m_stateList.Add(stateName, stateObject);
		}
	}
	
	public void SetToggleState(int index)
	{
		if(m_stateList.Count > 0)
		{
			m_currentIndex = index;
									
			// The index must lie between 0 and Count-1 in key order; with no states nothing
			// changes.
			List<string> keys = new List<string>(m_stateList.Keys);
			string stateName = keys[index];
			
			if(m_currentState != null)
			{
				// The previous state is hidden, but the new one is not unhidden here; SetNormal or
				// SetHover then reveals one of its children.
				m_currentState.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);	
			}
			
			m_currentState = m_stateList[stateName];
			
		}
	}
	
	void SetNormal(){
		
		if(m_currentState != null)
		{
			state = eButtonState.Normal;
			m_currentState.transform.FindChild("HOVER").gameObject.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);
			m_currentState.transform.FindChild("NORMAL").gameObject.BroadcastMessage("Hide",false,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void SetHover(){
		
		if(m_currentState != null)
		{
			state = eButtonState.Hover;	
			m_currentState.transform.FindChild("HOVER").gameObject.BroadcastMessage("Hide",false,SendMessageOptions.DontRequireReceiver);
			m_currentState.transform.FindChild("NORMAL").gameObject.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnInputChange(ref POINTER_INFO ptr){
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			if(state == eButtonState.Normal)
			{
				SetHover();
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//Next
			if(state == eButtonState.Hover)
			{
				// Travel since the press picks the direction: (25, 3) is longer than 10 with
				// positive x, so NextItem runs; (-25, 3) runs PrevItem; travel up to 10 counts as
				// a tap and advances.
				Vector3 devPos = ptr.devicePos - ptr.origPos; 
				
				if(devPos.magnitude > MIN_SWIPE_DELTA)
				{
					if(devPos.x >= 0)
					{
						NextItem();		
					}
					else
					{
						PrevItem();
					}
				}
				else
				{
					NextItem();	
				}
				
				SetNormal();
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			// Drops the hover look only when the pointer leaves this button while it is hovered.
			if (ptr.targetObj.Equals(button) && state == eButtonState.Hover) {
				SetNormal ();	
			}
		}
	}
	
	void PrevItem()
	{
		int count = m_stateList.Count;
		if(count > 0)
		{
			// Adding count before the modulo keeps the result non-negative: index 0 of 3 gives (0
			// - 1 + 3) % 3 = 2.
			m_currentIndex = (m_currentIndex - 1 + count) % count;
		}
		
		// With no states the index is kept and SetToggleState does nothing, but the callback still
		// fires.
		SetToggleState(m_currentIndex);
		
		if(scriptTocall != null && methodTocall != string.Empty)
		{
			scriptTocall.SendMessage(methodTocall, m_currentIndex,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void NextItem()
	{
		int count = m_stateList.Count;
		if(count > 0)
		{
			m_currentIndex = (m_currentIndex + 1)% count;
		}
		
		SetToggleState(m_currentIndex);
		
		if(scriptTocall != null && methodTocall != string.Empty)
		{
			scriptTocall.SendMessage(methodTocall, m_currentIndex,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Only stores the index; the shown state follows on the next SetToggleState call, such as in
	/// OnEnable.
	/// </summary>
	public void SetCurrentIndex(int index)
	{
		m_currentIndex = index;
	}
}
