/*
 * Repeats a scale-and-slide cycle every m_fScaleTime seconds. The ratio climbs from 0 to 1, scale
 * moves from min to max, and local x slides from the camera's orthographic size down to 0.
 */
using UnityEngine;
public class AutoScale : MonoBehaviour {
	public Transform m_ScaledTransform;
	public float m_fScaleTime = 1f;
	public Vector3 m_v3MinScale = new Vector3(1,1,1);
	public Vector3 m_v3MaxScale = new Vector3(1,1,1);
	
	private float m_fTimeSum;
	// Use this for initialization
	void Start () {
		m_fTimeSum = 0;
	}
	
	// Update is called once per frame
	void Update () {
		m_fTimeSum = m_fTimeSum + Time.deltaTime;
		if(m_fTimeSum >= m_fScaleTime){
			// Subtracting keeps the overshoot, so the loop stays smooth: a period of 1 and a sum
			// of 1.2 continue from 0.2.
			m_fTimeSum = m_fTimeSum - m_fScaleTime;
		}
		float fRatio = m_fTimeSum/m_fScaleTime;
		if(m_ScaledTransform)
		{
			m_ScaledTransform.localPosition = new Vector3((1-fRatio)*Camera.main.orthographicSize,0, -2);
			m_ScaledTransform.localScale = m_v3MinScale + (m_v3MaxScale - m_v3MinScale)*fRatio;
		}
	}
}
