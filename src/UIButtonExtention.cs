/*
 * Switches a button between a HOVER and a NORMAL child object, found directly or under a BTN_STATE
 * child, and fills their text labels from localization keys. Awake collects the UIButton, the two
 * children and whichever SpriteText or SpriteTextNew each carries, and registers for sprite-resize
 * callbacks, which OnDestroy removes. Each resize maps the button's control state to Normal or
 * Hover and redraws when that differs from the stored state. OnEnable and Start apply the Normal
 * look while no state has been set yet.
 */
using UnityEngine;
using eButtonState = UIButtonExtPauseMenu.eButtonState;

public class UIButtonExtention : MonoBehaviour {
	
	private UIButton button;
	private GameObject hoverGO;
	private GameObject normalGO;
	private SpriteText hoverText;
	private SpriteText normalText;
	private SpriteTextNew hoverTextNew;
	private SpriteTextNew normalTextNew;	
	
	public string localizedText = string.Empty;
	
	private eButtonState state = eButtonState.None;
	
	void Awake (){
		button = GetComponent<UIButton>();
		
		if(button != null)
		{
			button.AddSpriteResizedDelegate(this.OnSpriteResize);	
		}
			
		// When a BTN_STATE child exists, HOVER and NORMAL are looked up beneath it; otherwise they
		// must be direct children.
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
		
		// Each child keeps at most one label reference: SpriteText is taken first, and
		// SpriteTextNew only when no SpriteText is attached.
		if (hoverGO != null) {
			if(hoverGO.GetComponent<SpriteText>() != null)
			{				
				hoverText = hoverGO.GetComponent<SpriteText>();
			}
			else if(hoverGO.GetComponent<SpriteTextNew>() != null)
			{
				hoverTextNew = hoverGO.GetComponent<SpriteTextNew>();
			}
		}
		
		if (normalGO != null) {			
			if(normalGO.GetComponent<SpriteText>() != null)
			{
				normalText = normalGO.GetComponent<SpriteText>();
			}
			else if(normalGO.GetComponent<SpriteTextNew>() != null)
			{
				normalTextNew = normalGO.GetComponent<SpriteTextNew>();
			}
		}
	}
	
	void Start (){
		// An empty key leaves the labels with the text they already have.
		if(localizedText != string.Empty)
		{
			if(normalText != null)
			{
				normalText.Text = Language.Get(localizedText);
			}
			
			if(hoverText != null)
			{
				hoverText.Text = Language.Get(localizedText);
			}
			
			if(normalTextNew != null)
			{
				normalTextNew.Text = Language.Get(localizedText);
			}
			
			if(hoverTextNew != null)
			{
				hoverTextNew.Text = Language.Get(localizedText);
			}
		}
		
		if(state == eButtonState.None)
		{
			SetNormal();
		}
	}
	
	void OnSpriteResize(float newWidth, float newHeight, SpriteRoot sprite)
	{		
		// Only a change in the mapped state triggers a redraw, so repeated resizes in the same
		// control state do nothing.
		if(this.GetButtonControlStateToButtonState() != state)
		{
			if( this.GetButtonControlStateToButtonState() == eButtonState.Normal)
			{
				SetNormal(); 
			}			
			else
			{
				SetHover(); 	
			}			
		}
	}
	
	void OnEnable(){
		
		// OnEnable runs after Awake but before Start, so on first activation this usually applies
		// the Normal look; later enables just reapply the stored state.
		if((hoverGO != null)&&(normalGO != null)&&(state == eButtonState.None))
		{
			SetNormal();
		}
		else
		{
			UpdateGraphics ();
		}
	}
	
	void OnDestroy()
	{
		if(button != null)
		{
			button.RemoveSpriteresizedDelegate(this.OnSpriteResize);	
		}
	}
	
	void SetNormal(){
		state = eButtonState.Normal;
		UpdateGraphics();
	}
	
	void SetHover(){
		state = eButtonState.Hover;
		UpdateGraphics();
	}

	/// <summary>
	/// Exactly one child is active when state is Normal or Hover; with state None both are
	/// deactivated.
	/// </summary>
	void UpdateGraphics(){		
		hoverGO.SetActive (state == eButtonState.Hover);
		normalGO.SetActive (state == eButtonState.Normal);
	}
	
	/// <summary>
	/// NORMAL and DISABLED map to Normal; every other control state maps to Hover.
	/// </summary>
	public eButtonState GetButtonControlStateToButtonState()
	{
		switch( button.controlState)
		{			
			case UIButton.CONTROL_STATE.NORMAL :
			case UIButton.CONTROL_STATE.DISABLED :
				return eButtonState.Normal;
			
			default:
				return eButtonState.Hover;
		}
	}
	
	/// <summary>
	/// Also stores the key in localizedText; an empty key changes nothing.
	/// </summary>
	private void SetLocalizeTextByKey(string textKey)
	{
		if(textKey != string.Empty)
		{		
			localizedText = textKey;
			
			if(normalText != null)
			{
				normalText.Text = Language.Get(textKey);
			}
			
			if(hoverText != null)
			{
				hoverText.Text = Language.Get(textKey);
			}

			if(normalTextNew != null)
			{
				normalTextNew.Text = Language.Get(textKey);
			}
			
			if(hoverTextNew != null)
			{
				hoverTextNew.Text = Language.Get(textKey);
			}
		}
	}	
	
	/// <summary>
	/// Writes the text as given, without localization, to each label that was found, and leaves
	/// localizedText unchanged.
	/// </summary>
	public void SetTextByForce(string text)
	{
		if(normalText != null)
		{
			normalText.Text = text;
		}
		
		if(hoverText != null)
		{
			hoverText.Text = text;
		}

		if(normalTextNew != null)
		{
			normalTextNew.Text = text;
		}
		
		if(hoverTextNew != null)
		{
			hoverTextNew.Text = text;
		}
	}
}
