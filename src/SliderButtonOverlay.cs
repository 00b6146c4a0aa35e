using UnityEngine;

public class SliderButtonOverlay : MonoBehaviour {
	
	private UISlider m_Slider;
	private UIButton m_Button;
	
	// Use this for initialization
	void Start () {
		m_Button = GetComponent<UIButton>();
		m_Slider = transform.parent.GetComponent<UISlider>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void onPress()
	{
		if(m_Slider && m_Button)
		{
			// Maps the press's screen x to a slider value: x = 260 gives 0.5, x up to 60 gives 0,
			// and x of 460 or more gives 1.
			m_Slider.Value = Mathf.Clamp((Input.mousePosition.x - 20.0f)/400.0f - 0.1f,0,1);
		}
	}
}
