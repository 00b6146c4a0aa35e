/*
 * A button that cycles through named child states, each holding NORMAL and HOVER children.
 * AddState registers states, and SetToggleState hides them all and picks one by index into the
 * dictionary's key list. Update shows NORMAL or HOVER each frame from the UIButton's control
 * state. A release or tap while hovered calls NextItem, which wraps the index and sends it to
 * methodTocall on scriptTocall.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonExtPauseMenu : MonoBehaviour {
	
	public enum eButtonState
	{
		None,
		Normal,
		Hover
	}	
	
	public bool touchEnable = true;
	
	
	public MonoBehaviour scriptTocall;
	public string methodTocall;
	
	/// <summary>
	/// Dictionary.Add throws on a duplicate state name.
	/// </summary>
	private Dictionary<string, GameObject> m_stateList = new Dictionary<string, GameObject>();
	private GameObject m_currentState;
	
	private UIButton button;
	private eButtonState state = eButtonState.None;
	
	private int m_currentIndex;
	
	// Use this for initialization
	void Start () {
			button = GetComponent<UIButton>();
			button.AddInputDelegate(OnInputChange);
			
			//Hide All the text.
			gameObject.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);
			// Unhides only this object itself, so every child stays hidden until SetToggleState
			// shows one.
			gameObject.SendMessage("Hide",false,SendMessageOptions.DontRequireReceiver);
			
			// m_currentIndex is 0 unless SetCurrentIndex ran first.
			SetToggleState(m_currentIndex);
	}
	
	public void AddState(string stateName)
	{
		GameObject textGameObject = transform.FindChild(stateName).gameObject;
		m_stateList.Add(stateName,textGameObject);
	}
	
	public void SetToggleState(int index)
	{
		// With no states this does nothing. An index outside the key list throws.
		if(m_stateList.Count > 0)
		{
			m_currentIndex = index;
			List<string> mKeyList = new List<string>(m_stateList.Keys);
			string key = mKeyList[index];
			foreach(string k in mKeyList)
			{
				m_stateList[k].BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);	
			}
			
			m_currentState = m_stateList[key];
			SetNormal();
		}
	}
	
	/// <summary>
	/// OnEnable can run before Start, so it may do nothing if no states are registered yet.
	/// </summary>
	void OnEnable(){
		SetToggleState(m_currentIndex);
	}
	
	void Update(){
		if(button != null)
		{
			// Because this runs every frame, the shown child and the state field follow the
			// button's control state, which overrides OnInputChange by the next frame.
			if(button.controlState == UIButton.CONTROL_STATE.NORMAL)
			{
				//Normal
				SetNormal();
			}
			else
			{
				//Hover.
				SetHover();
			}
		}
	}
	
	public void SetNormal()
	{
		if(m_currentState != null)
		{
			state = eButtonState.Normal;
			m_currentState.transform.FindChild("HOVER").gameObject.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);
			m_currentState.transform.FindChild("NORMAL").gameObject.BroadcastMessage("Hide",false,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SetHover()
	{
		if(m_currentState != null)
		{
			state = eButtonState.Hover;
			m_currentState.transform.FindChild("HOVER").gameObject.BroadcastMessage("Hide",false,SendMessageOptions.DontRequireReceiver);
			m_currentState.transform.FindChild("NORMAL").gameObject.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void OnInputChange(ref POINTER_INFO ptr)
	{
		
		if (!touchEnable) return;
		
		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG )
		{
			// state is None only until SetNormal or SetHover first runs.
			if ( state == eButtonState.None)
			{
				SetHover();
			}
		}
		else if ( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if ( state == eButtonState.Hover)
			{
				//Execute Action within this state
				NextItem();
			}
			else if ( state == eButtonState.Hover )
			{
				SetNormal();
			}
				
		}
		else if ( ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF
				 || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF
				 )
		{
			// Only leaving this button itself resets it.
			if (ptr.targetObj.Equals(button))
			{
				if ( state == eButtonState.Hover )
				{
					SetNormal();
				}
			}
		}
		
	}
	
	public void NextItem()
	{
		int numItems = m_stateList.Count;
		if(numItems > 0)
		{
			// Example: with 3 states, index 2 wraps to 0.
			m_currentIndex = (m_currentIndex + 1 ) % numItems;
		}
		
		SetToggleState(m_currentIndex);
		
		
		
		if(scriptTocall != null && methodTocall != string.Empty)
		{
			// DontRequireReceiver makes a missing method silent.
			scriptTocall.SendMessage(methodTocall,m_currentIndex,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SetCurrentIndex(int index)
	{
		// The index is stored even with no states registered, so Start or OnEnable applies it
		// later.
		m_currentIndex = index;
		SetToggleState(m_currentIndex);
	}
}
