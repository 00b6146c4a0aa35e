// Stand-in for EZGUI's UISlider: keeps its value (0 to 1) and makes its knob when it starts. Its
// value is set by the scripts (UISliderExtention reads touches for it); a tap only runs its input
// delegates and method.
using UnityEngine;

public class UISlider : AutoSpriteControlBase
{
	public float defaultValue;

	private float m_value;
	private UIScrollKnob m_knob;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}

	private void Start()
	{
		m_value = Mathf.Clamp01(defaultValue);
		m_knob = gameObject.GetComponentInChildren<UIScrollKnob>();
		if (m_knob == null)
		{
			GameObject knob = new GameObject(name + " - Knob");
			knob.transform.parent = transform;
			knob.transform.localPosition = Vector3.zero;
			m_knob = knob.AddComponent<UIScrollKnob>();
		}
	}

	// The knob, once the slider has started (null before).
	public UIScrollKnob GetKnob()
	{
		return m_knob;
	}
}
