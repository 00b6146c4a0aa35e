// Stand-in for EZGUI's UIProgressBar: keeps its value (0 to 1) and draws nothing.
using UnityEngine;

public class UIProgressBar : AutoSpriteControlBase
{
	private float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}
