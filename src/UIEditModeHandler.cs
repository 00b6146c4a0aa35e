using UnityEngine;

/// <summary>
/// The HUD's touch-control layout (INSTANCE, on the HUD view): where the hand controls sit, their
/// opacity, the edit mode the pause menu opens to move them (uiEditState), and the reset to the
/// default places. The layout itself comes with the race (HUD) work; until then these keep the
/// HUD as its view places it.
/// </summary>
public class UIEditModeHandler : MonoBehaviour
{
	public static UIEditModeHandler INSTANCE = null;

	/// <summary>
	/// True while the pause menu's change-position panel lets the player drag the controls.
	/// </summary>
	public bool uiEditState = false;

	private void Awake()
	{
		INSTANCE = this;
	}

	private void OnDestroy()
	{
		if( INSTANCE == this )
		{
			INSTANCE = null;
		}
	}

	public void InitializeEditMode()
	{
		uiEditState = false;
	}

	public void InitializeUI()
	{
	}

	public void ChangeHandPosition()
	{
	}

	public void ResetToDefaultHandPosition()
	{
	}

	public void SetFrontUI()
	{
	}

	public void SetBackUI()
	{
	}

	public void SetOpacity( eOpacitySettings opacity )
	{
	}
}
