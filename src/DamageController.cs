/*
 * Finds the HUD damage bar's UIProgressBar once in Start, and on each OnCollision call shows the
 * car damage on it, capped at 100.
 */
using UnityEngine;

public class DamageController : MonoBehaviour
{
	private UIProgressBar m_damageBar;
	
	void Start()
	{
		GameObject go = GameObject.Find("HUD_DAMAGEBAR");
		if(go)
		{
			m_damageBar = go.GetComponent<UIProgressBar>();
		}
		
		if(m_damageBar == null)
		{
			Debug.LogWarning("DamageController - Cannot find HUD_DAMAGEBAR in GameObject", gameObject);
		}
	}
	
	public void OnCollision(float carDamage)
	{
		m_damageBar.Value = Mathf.Min(carDamage, 100);
	}
}
