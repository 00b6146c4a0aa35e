/*
 * Turns a button into a cycling selector over LocalizedStrings. Taps on the button or on its
 * UIRightButton child step forward, and taps on UILeftButton step back, both wrapping around. The
 * chosen localized string is shown on both the HOVER and NORMAL labels, and pointer events on the
 * main button decide which label is visible.
 */
using UnityEngine;

public class UIButtonExtentionMulti : MonoBehaviour {
	
	public string[] LocalizedStrings;
	
	private UIButton button;
	
	private UIButton leftButton;
	
	private UIButton rightButton;
	
	private SpriteText hoverText;
	
	private SpriteText normalText;
	
	private int currentIndex;
	
	void Awake (){
		button = GetComponent<UIButton>();
		
		hoverText = this.transform.FindChild("HOVER").gameObject.GetComponent<SpriteText>();
		
		normalText = this.transform.FindChild("NORMAL").gameObject.GetComponent<SpriteText>();
		
		leftButton = this.transform.FindChild("UILeftButton").gameObject.GetComponent<UIButton>();
		
		rightButton = this.transform.FindChild("UIRightButton").gameObject.GetComponent<UIButton>();
		
		SetNormal();
	}
	
	void Start (){
		if(LocalizedStrings.Length > 0)
			SetText(0);
		
		button.AddInputDelegate(OnInputChange);
		leftButton.AddInputDelegate(OnLeft);
		rightButton.AddInputDelegate(OnRight);
	}
	
	void SetNormal(){
		hoverText.Hide(true);
		normalText.Hide(false);		
	}
	
	void SetHover(){
		hoverText.Hide(false);
		normalText.Hide(true);
	}
	
	/// <summary>
	/// A tap both advances the selection and, below, shows the hover label.
	/// </summary>
	void OnInputChange(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			OnRight(ref ptr);
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
			SetHover();
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE && (UIButton) ptr.targetObj == button )
		{
			SetHover();
		}
		else
			SetNormal();
	}

	void OnLeft(ref POINTER_INFO ptr){
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;	
		
		// Wraps around: from index 0 with three strings, currentIndex becomes -1 and is reset to
		// 2.
		if((currentIndex -= 1) < 0)
		{
			currentIndex = LocalizedStrings.Length - 1;
		}
		
		SetText(currentIndex);
	}
	
	void OnRight(ref POINTER_INFO ptr){
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
	
		// From the last index 2 with three strings, the increment gives 3, which resets to 0.
		if((currentIndex += 1) >= LocalizedStrings.Length)
		{
			currentIndex = 0;
		}
		
		SetText(currentIndex);
	}
	
	void SetText(int index){
		hoverText.Text = Language.Get(LocalizedStrings[index]);
		normalText.Text = Language.Get(LocalizedStrings[index]);
	}
}
