/*
 * Drives a UISlider directly from touch or mouse position and reports values through SendMessage
 * to a script set via ScriptTocall. The first Update that finds the slider's knob builds a screen
 * rectangle around the slider using the UICamera and registers for the slider's input events.
 * After that, each frame maps a pointer inside the rectangle to a value from 0 to 1, sends the
 * move callback, and sends the release callback when the touch ends or the mouse button comes up.
 * m_hasValue records that a value was set since the last release report.
 */
using UnityEngine;

public class UISliderExtention : MonoBehaviour {

	private MonoBehaviour m_scriptToCall;
	
	private string m_methodToCallOnRelease  = string.Empty;
	
	private string m_methodToCallOnMove  = string.Empty;
	
	private UISlider m_slider;
	
	private bool m_initialized = false;
	
	private bool m_hasValue = false;
	
	private Camera m_uiCamera;
	
	/// <summary>
	/// Until initialization this covers only a 1 by 1 area at the screen origin.
	/// </summary>
	private Rect m_touchRect = new Rect(0,0,1,1);
	void Awake ()
	{
		m_slider = gameObject.GetComponent<UISlider>();
		
		m_uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
	}
	
	void Update(){
		
		if(!m_initialized)
		{
			UIScrollKnob knob = m_slider.GetKnob();
			
			// The knob may not exist yet, so initialization is retried each frame, and pointer
			// handling waits until it succeeds.
			if(knob == null){
				
				return;
			}
			
			Vector3 sliderPos = m_slider.transform.position;			
			// The point passed in lies half the slider width to the right of the slider's
			// transform position.
			Vector3 initialPos = new Vector3(sliderPos.x + (m_slider.width/2), sliderPos.y, sliderPos.z);
			
			m_touchRect = GameUtil.CreateRectAroundUIShape(initialPos,m_slider.width,m_slider.height,1,1,m_uiCamera);			
			
			m_initialized = true;
			
			m_slider.AddInputDelegate(OnInputChange);
		}
		
		if(Input.touchCount > 0)
		{
			Vector2 touchPos = Vector2.zero;
			Touch touch = Input.GetTouch(0);
			
			touchPos = touch.position;
			  
			if(m_touchRect.Contains(touchPos))
			{
				float startX = m_touchRect.xMin;
				
				// The value is the covered fraction of the width: a touch 30 pixels past xMin in a
				// 120-pixel-wide rectangle gives 0.25.
				float valueX  = touchPos.x - m_touchRect.xMin;	
				
				if(valueX >= 0 && valueX <= m_touchRect.width)
				{
					float sliderValue = valueX / m_touchRect.width;						
					m_slider.Value = sliderValue;						
					
					m_hasValue  = true;
				}
				
				if(touch.phase == TouchPhase.Moved)
				{
					if(m_scriptToCall!=null && m_methodToCallOnMove != string.Empty)
					{
						m_scriptToCall.SendMessage(m_methodToCallOnMove, m_slider.Value, SendMessageOptions.DontRequireReceiver);						
					}
				}					
			}				
			
			// Ending a touch anywhere, even outside the rectangle, reports the value if one was
			// set.
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				if(m_hasValue)
				{
					OnSliderValue();					
				}
			}
		}
		else if(Input.anyKey)
		{
			if( Input.GetMouseButton(0))
			{
				Vector3 mousePos = Input.mousePosition;
								
				if(m_touchRect.Contains(mousePos))
				{				
					float startX = m_touchRect.xMin;
				
					float valueX  = mousePos.x - m_touchRect.xMin;	
				
					if(valueX >= 0 && valueX <= m_touchRect.width)
					{
						float sliderValue = valueX / m_touchRect.width;						
						// Unlike the touch path, the mouse path also sets defaultValue.
						m_slider.defaultValue = sliderValue;
						m_slider.Value = sliderValue;						
						
						m_hasValue  = true;
					}
					
					
					if(m_hasValue)
					{
						if( m_scriptToCall != null && m_methodToCallOnMove != string.Empty)
						{
							m_scriptToCall.SendMessage(m_methodToCallOnMove, m_slider.Value, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
		}
		else if(Input.GetMouseButtonUp(0) && m_hasValue)
		{		
			OnSliderValue();
		}
	}
	
	/// <summary>
	/// Clamps to 0.01 to 0.99 rather than 0 to 1, so from 0.95 a step of +0.1 yields 0.99, which is
	/// then sent to the release callback.
	/// </summary>
	private void ChangeSliderValueBy(float valueBy)
	{
		float currentSliderValue = m_slider.Value + valueBy;		
		currentSliderValue = Mathf.Clamp(currentSliderValue,0.01f,0.99f);		
		m_slider.Value = currentSliderValue;
		
		
		if(m_scriptToCall != null && m_methodToCallOnRelease != string.Empty)
		{
			m_scriptToCall.SendMessage(m_methodToCallOnRelease, m_slider.Value, SendMessageOptions.DontRequireReceiver);			
		}
	}
	
	public string CallbackOnRelease
	{
		set { m_methodToCallOnRelease = value; }
	}
	
	public string CallbackOnMove
	{
		set { m_methodToCallOnMove = value; }
	}
	
	public MonoBehaviour ScriptTocall
	{
		set { m_scriptToCall = value; }
	}
	
	public UISlider Slider
	{
		get { return m_slider; }	
	}
	
	void OnInputChange(ref POINTER_INFO ptr){
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			// Clearing m_hasValue here means a later release seen in Update does not report again
			// unless a new value is set first.
			m_hasValue = false;
			if(m_scriptToCall != null && m_methodToCallOnRelease != string.Empty)
			{
				m_scriptToCall.SendMessage(m_methodToCallOnRelease, m_slider.Value, SendMessageOptions.DontRequireReceiver);			
			}
			
			Debug.Log("OnInputChange.Value -> "+m_slider.Value);
		}
	}
	
	void OnSliderValue()
	{	
		m_hasValue = false;
		if(m_scriptToCall != null && m_methodToCallOnRelease != string.Empty)
		{
			m_scriptToCall.SendMessage(m_methodToCallOnRelease, m_slider.Value, SendMessageOptions.DontRequireReceiver);			
		}
		
		Debug.Log("OnSliderValue.Value -> "+m_slider.Value);
	}
	
}
