/*
 * Hooks the close button to a handler that destroys this ad object when pressed.
 */
using UnityEngine;

public class AmazonFullScreenBG : MonoBehaviour 
{
	public UIButton m_closeButton;
	
	// Use this for initialization
	void Start () 
	{
		m_closeButton.scriptWithMethodToInvoke = this;
		m_closeButton.methodToInvoke = "OnCloseAd";
	}
	
	void OnCloseAd()
	{
		Destroy(gameObject);
	}
}
