/*
 * Shows either the HOVER or the NORMAL child, found directly or under BTN_STATE, by broadcasting
 * Hide to each, and fills both children's SpriteText from a localization key. The public state
 * field chooses the look applied in Start, and SetNormal and SetHover keep it current.
 */
using UnityEngine;
using eButtonState = UIButtonExtPauseMenu.eButtonState;

public class UIToggleExtension: MonoBehaviour {
	
	private GameObject hoverGO;
	private GameObject normalGO;
	public eButtonState state = eButtonState.None;
	
	public string localizedText = string.Empty;
	
	void Awake (){
		
		Transform btnState = this.transform.FindChild("BTN_STATE");
		
		if( btnState == null)
		{
			hoverGO = this.transform.FindChild("HOVER").gameObject; 
			normalGO = this.transform.FindChild("NORMAL").gameObject;
		}
		else	
		{
			hoverGO = this.transform.FindChild("BTN_STATE/HOVER").gameObject; 
			normalGO = this.transform.FindChild("BTN_STATE/NORMAL").gameObject;	
		}		
	}
	
	void Start (){
		
		if(localizedText != string.Empty)
		{
			// When a key is set, both children must carry a SpriteText component.
			normalGO.GetComponent<SpriteText>().Text = Language.Get(localizedText);
			hoverGO.GetComponent<SpriteText>().Text  = Language.Get(localizedText);
		}
		
		if(state == eButtonState.Hover)
			SetHover();
		else
			SetNormal();
	}
	
	public void SetNormal(){
		state = eButtonState.Normal;
		hoverGO.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);
		normalGO.BroadcastMessage("Hide",false,SendMessageOptions.DontRequireReceiver);
	}
	
	public void SetHover(){
		state = eButtonState.Hover;
		hoverGO.BroadcastMessage("Hide",false,SendMessageOptions.DontRequireReceiver); 
		normalGO.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);
	}	
	
	/// <summary>
	/// Also stores the key in localizedText; an empty key changes nothing.
	/// </summary>
	void SetLocalizeTextByKey(string textKey)
	{
		if(textKey != string.Empty)
		{		
			localizedText = textKey;
			normalGO.GetComponent<SpriteText>().Text = Language.Get(textKey);
			hoverGO.GetComponent<SpriteText>().Text  = Language.Get(textKey);		
		}
	}	
	
	/// <summary>
	/// Writes the text as given, without localization, and leaves localizedText unchanged.
	/// </summary>
	void SetTextByForce(string text)
	{		 
		normalGO.GetComponent<SpriteText>().Text = text;
		hoverGO.GetComponent<SpriteText>().Text  = text;		
	}
}
