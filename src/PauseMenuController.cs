/*
 * Runs the in-race pause menu and applies the settings it changes. Start finds a fixed set of
 * child panels and buttons by name, fills each cycling button with enum labels, and sets the
 * starting index from GAME_SETTINGS. It then wires click and controller-navigation callbacks,
 * which are named by method-name strings, and hides the root. Visibility methods switch which of
 * the four panels is active. Each setting handler writes GAME_SETTINGS, re-initialises the systems
 * that depend on it, logs an analytics event, and re-syncs the buttons' displayed index. OnPause
 * and OnResume flip isPaused, which gates the back and cancel handlers bound in OnEnableImpl.
 */
using UnityEngine;
using System.Collections.Generic;
using RRPlugin;
using Ralteza.Localization;
using dfs;

public class PauseMenuController : UIBase {
	/// <summary>
	/// Public, but Start overwrites it with the child named "UIPauseRoot", so any value assigned in
	/// the inspector is replaced.
	/// </summary>
	public GameObject m_pauseRoot;
	
	/// <summary>
	/// The four panels below are mutually exclusive: every visibility method activates one of them
	/// and deactivates the other three.
	/// </summary>
	GameObject m_adjustControlsPanel; // main settings
	GameObject m_changePositionPanel;
	GameObject m_gameOptionsPanel;
	
	GameObject m_mainSettingsPanel;
	
	/// <summary>
	/// Set in Awake with no check, so if two instances exist the one that wakes last wins.
	/// </summary>
	public static PauseMenuController INSTANCE = null; 
	
	private Camera uiCamera;
		
	//mian settings 
	GameObject _sensitivityTypeGO = null;
	/// <summary>
	/// The main-settings-panel buttons. They are distinct from _cameraGo and _sensitivityGo, which
	/// live on the game options panel, so camera and sensitivity changes must update both copies.
	/// </summary>
	GameObject _cameraTypeGO = null;
	GameObject _controlTypeGO = null;
	GameObject _steeringTypeGO = null;
	
	//adjust controller
	GameObject _throttleGO = null;
	GameObject _layoutGO = null;
	GameObject _opacityGO = null;
	
	GameObject _mainMenuGo=null;
	GameObject _exitRaceGo=null;
	GameObject _resumeGo=null;
	GameObject _mianSettingsGo=null;
	GameObject _adjustControlGo=null;
	GameObject _cameraGo=null;
	GameObject _sensitivityGo=null;
	/// <summary>
	/// Kept so that touch input on the control-type and steering buttons can be disabled while a
	/// gamepad menu is open and re-enabled on close or resume.
	/// </summary>
	UIButtonExtPauseMenu m_controlExtBtn;
	UIButtonExtPauseMenu m_steeringTypeBtn;
	/// <summary>
	/// True only while the main settings panel is shown. OnControllerBack uses it to step back to
	/// game options instead of resuming; the adjust-controls panel leaves it false, so back from
	/// there resumes.
	/// </summary>
	private bool mainSettingsVisible = false;
	/// <summary>
	/// Set by OnPause and cleared by OnResume. The back and cancel handlers ignore input unless it
	/// is true.
	/// </summary>
	private bool isPaused = false;
	/// <summary>
	/// One-shot flag set by OnConfirmChangePosition so that the next SetAdjustControlsVisible plays
	/// the selection sound instead of the toggle sound.
	/// </summary>
	private bool playSelectionSound = false;
		
	public override void Awake ()
	{
		INSTANCE = this;
	}
	
	public override void Start () {
		// Uses only the first camera named "UICamera". Every PackedSprite under this object,
		// including inactive ones because of the true argument, is told to render with it. If no
		// such camera exists, uiCamera stays null and the sprites are left unchanged.
		foreach(Camera camera in Camera.allCameras)
		{
			if(camera.name == "UICamera")
			{
				uiCamera = camera;
				
				PackedSprite[] packedSprites = this.gameObject.GetComponentsInChildren<PackedSprite>(true);
				foreach(PackedSprite sprite in packedSprites)
				{
					sprite.RenderCamera = uiCamera;
				}
				break;
			}	
		}
				
		// These name lookups assume the prefab hierarchy is unchanged. A renamed child gives a
		// null panel, and the calls that follow would throw.
		m_pauseRoot = GameUtil.FindChildByName(this.gameObject, "UIPauseRoot");
		m_gameOptionsPanel = GameUtil.FindChildByName(this.gameObject, "UIGameOptionsPanel");
		m_adjustControlsPanel = GameUtil.FindChildByName(this.gameObject, "UIAdjustControlsPanel");
		m_changePositionPanel = GameUtil.FindChildByName(this.gameObject, "UIChangePositionPanel");
		m_mainSettingsPanel = GameUtil.FindChildByName(this.gameObject, "UIMainSettingsPanel");
			
		//Register background		
		GameObject bgPause = m_pauseRoot.transform.FindChild("UIBackground").gameObject;
		// Scales the background 100x in x and y so it covers the view behind the menu panels.
		if(bgPause)
		{
			bgPause.transform.localScale = new Vector3(100.0f, 100.0f, 1.0f);
		}
		//initial state of game options panel
		GameObject goMainCameraBtn = m_gameOptionsPanel.transform.FindChild("UIButtonLayer/UI6CameraBtn").gameObject;
		UIButtonExtPauseMenu ExtMenuScriptCamera = goMainCameraBtn.GetComponent<UIButtonExtPauseMenu>();
		// The loop count of 4 is hard-coded here and in ChangeCameraMode's modulo, unlike the
		// sensitivity loop that uses eSensitivitySettings.qty. State index i must equal the enum
		// value, because SetCurrentIndex and OnCameraModeChange cast between them.
		for(int i=0; i<4;i++)
		{	
			eCameraMode ecamModel = (eCameraMode)i;
			ExtMenuScriptCamera.AddState(ecamModel.ToString().ToUpper());
		}
		// The button calls back by method name, so renaming OnCameraModeChange silently breaks it.
		// The variable is reused below for the sensitivity button despite its name.
		ExtMenuScriptCamera.scriptTocall = this;
		ExtMenuScriptCamera.methodTocall = "OnCameraModeChange";
		//get current camera model
		ExtMenuScriptCamera.SetCurrentIndex((int)GAME_SETTINGS.CameraMode);
		
		GameObject goMainSensitiveBtn = m_gameOptionsPanel.transform.FindChild("UIButtonLayer/UI7SteerSensitivityBtn").gameObject;
		ExtMenuScriptCamera = goMainSensitiveBtn.GetComponent<UIButtonExtPauseMenu>();
		for(int i=0; i<(int)eSensitivitySettings.qty;i++)
		{	
			eSensitivitySettings sensitivity = (eSensitivitySettings)i;
			ExtMenuScriptCamera.AddState(sensitivity.ToString().ToUpper());
		}
		ExtMenuScriptCamera.scriptTocall = this;
		ExtMenuScriptCamera.methodTocall = "OnSensitivityChange";
		//get current sensitive model
		ExtMenuScriptCamera.SetCurrentIndex((int)GAME_SETTINGS.SensitivitySettings);
		
		// Plain UIButton components are bound here. The next group uses the UIBtnChangePanel
		// component, which is assigned to a UIButton variable and so must convert to UIButton.
		RegisterButtonMethod("UI1MainMenuBtn", "OnMainMenu");
		RegisterButtonMethod("UI2ExitRaceBtn", "OnExitRace");
		RegisterButtonMethod("UI5ResumeGameBtn", "OnResume");
		
		RegisterButtonMethod("UI1ResetToDefaultBtn", "OnResetToDefaultPosition");
		
		RegisterPanelButtonMethod("UI1ChangePositionBtn", "OnChangePosition");
		RegisterPanelButtonMethod("UI2CPConfirmBtn", "OnConfirmChangePosition");
		
		// Both confirm buttons, on the adjust-controls and main-settings panels, return to the
		// game options panel.
		RegisterPanelButtonMethod("UI5ACConfirmBtn", "SetGameOptionsVisible");
		RegisterPanelButtonMethod("UI5MSConfirmBtn", "SetGameOptionsVisible");
		
		RegisterPanelButtonMethod("UI3MainSettingsBtn", "SetMainSettingsVisible");
		RegisterPanelButtonMethod("UI4AdjustControlsBtn", "SetAdjustControlsVisible");
		
		//initial navigateion
		_mainMenuGo = GameUtil.FindChildByName(m_gameOptionsPanel, "UI1MainMenuBtn");
		_exitRaceGo = GameUtil.FindChildByName(m_gameOptionsPanel, "UI2ExitRaceBtn");
		_resumeGo = GameUtil.FindChildByName(m_gameOptionsPanel, "UI5ResumeGameBtn");
		_mianSettingsGo = GameUtil.FindChildByName(m_gameOptionsPanel, "UI3MainSettingsBtn");
		_adjustControlGo = GameUtil.FindChildByName(m_gameOptionsPanel, "UI4AdjustControlsBtn");
		_cameraGo = GameUtil.FindChildByName(m_gameOptionsPanel, "UI6CameraBtn");
		_sensitivityGo = GameUtil.FindChildByName(m_gameOptionsPanel, "UI7SteerSensitivityBtn");
		
		// Builds the controller navigation graph for the game options panel, with each button's
		// method-name string run on select. The two arrays link a button to its neighbours in the
		// chain main menu, exit race, main settings or camera, adjust controls or sensitivity,
		// resume. The paired branches match the button sets shown in touch mode and otherwise (see
		// SetGameOptionsVisible), so the chain stays connected in both modes.
		AddNavButton(this._mainMenuGo, null, null, null, new GameObject[]{this._exitRaceGo}, "OnMainMenu", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._exitRaceGo, null, null, new GameObject[]{this._mainMenuGo}, new GameObject[]{this._mianSettingsGo,this._cameraGo}, "OnExitRace", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._mianSettingsGo, null, null, new GameObject[]{this._exitRaceGo}, new GameObject[]{this._adjustControlGo}, "SetMainSettingsVisible", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		// Navigation selects ChangeCameraMode, which cycles to the next mode, rather than
		// OnCameraModeChange, which needs an explicit index from the button.
		AddNavButton(this._cameraGo, null, null, new GameObject[]{this._exitRaceGo}, new GameObject[]{this._sensitivityGo}, "ChangeCameraMode", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._adjustControlGo, null, null, new GameObject[]{this._mianSettingsGo}, new GameObject[]{this._resumeGo}, "SetAdjustControlsVisible", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._sensitivityGo, null, null, new GameObject[]{this._cameraGo}, new GameObject[]{this._resumeGo}, "ChangeSensitivity", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._resumeGo, null, null, new GameObject[]{this._adjustControlGo,this._sensitivityGo}, null, "OnResume", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
		// Run after the game options graph exists and before the root is hidden, so every lookup
		// happens while the hierarchy is active.
		ConfigMainPanel();
		ConfigAdjustPanel();
		
		if (RRInput.AnyActiveController()) {
		    // Selects the first navigable item for a controller user before the menu is hidden.
		    FindNextNav();
		}
		
		m_pauseRoot.SetActiveRecursively(false);
	}
	/// <summary>
	/// Sets up the main settings panel in the same way as the game options panel: states,
	/// callbacks, starting indices and a linear navigation chain ending at its confirm button.
	/// </summary>
	private void ConfigMainPanel()
	{
		//Register Main Settings Panel
		GameObject goMainControsBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI1ControlsBtn").gameObject;
		UIButtonExtPauseMenu ExtMenuScript = goMainControsBtn.GetComponent<UIButtonExtPauseMenu>();
		ExtMenuScript.scriptTocall = this;
		ExtMenuScript.methodTocall = "OnControlTypeChange";
		// Control type has exactly two states, added by name. ChangeControlType's modulo 2 relies
		// on this count.
		ExtMenuScript.AddState(eControlType.throttle.ToString().ToUpper());
		ExtMenuScript.AddState(eControlType.pedal.ToString().ToUpper());
		ExtMenuScript.SetCurrentIndex((int)GAME_SETTINGS.ControlType);
		m_controlExtBtn = ExtMenuScript;
		
		_controlTypeGO = goMainControsBtn;
		
		//Register main camera
		GameObject goMainCameraBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI2CameraBtn").gameObject;
		ExtMenuScript = goMainCameraBtn.GetComponent<UIButtonExtPauseMenu>();
		
		// Repeats the game options camera setup for the second camera button, with the same
		// hard-coded count of 4.
		for(int i=0; i<4;i++)
		{	
			eCameraMode ecamModel = (eCameraMode)i;
			ExtMenuScript.AddState(ecamModel.ToString().ToUpper());
		}
		ExtMenuScript.scriptTocall = this;
		ExtMenuScript.methodTocall = "OnCameraModeChange";
		//get current camera model
		ExtMenuScript.SetCurrentIndex((int)GAME_SETTINGS.CameraMode);
		_cameraTypeGO = goMainCameraBtn;
		
		//Register Steering Type
		GameObject goSteeringBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI3SteeringBtn").gameObject;
		ExtMenuScript = goSteeringBtn.GetComponent<UIButtonExtPauseMenu>();
		ExtMenuScript.scriptTocall = this;
		ExtMenuScript.methodTocall = "OnSteeringChange";
		ExtMenuScript.AddState(eSteeringType.accelerometer.ToString().ToUpper());
		ExtMenuScript.AddState(eSteeringType.virtual_wheel.ToString().ToUpper());
		ExtMenuScript.SetCurrentIndex((int)GAME_SETTINGS.SteeringType);
		m_steeringTypeBtn = ExtMenuScript;
		_steeringTypeGO = goSteeringBtn;
		
		//Register main sensitive
		GameObject goMainSensitiveBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI4SteerSensitivityBtn").gameObject;
		ExtMenuScript = goMainSensitiveBtn.GetComponent<UIButtonExtPauseMenu>();
		for(int i=0; i<(int)eSensitivitySettings.qty;i++)
		{	
			eSensitivitySettings sensitivity = (eSensitivitySettings)i;
			ExtMenuScript.AddState(sensitivity.ToString().ToUpper());
		}
		ExtMenuScript.scriptTocall = this;
		ExtMenuScript.methodTocall = "OnSensitivityChange";
		//get current sensitive model
		ExtMenuScript.SetCurrentIndex((int)GAME_SETTINGS.SensitivitySettings);
		_sensitivityTypeGO = goMainSensitiveBtn;
		
		GameObject goConfirmMSBtn = GameUtil.FindChildByName(m_mainSettingsPanel, "UI5MSConfirmBtn");
		
		// Navigation order here is control type, camera, steering, sensitivity, confirm. Each
		// selection cycles the setting instead of opening anything.
		AddNavButton(this._controlTypeGO, null, null, null, new GameObject[]{this._cameraTypeGO}, "ChangeControlType", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._cameraTypeGO, null, null, new GameObject[]{this._controlTypeGO}, new GameObject[]{this._steeringTypeGO}, "ChangeCameraMode", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._steeringTypeGO, null, null, new GameObject[]{this._cameraTypeGO}, new GameObject[]{this._sensitivityTypeGO}, "ChangeSteering", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._sensitivityTypeGO, null, null, new GameObject[]{this._steeringTypeGO}, new GameObject[]{goConfirmMSBtn}, "ChangeSensitivity", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(goConfirmMSBtn, null, null, new GameObject[]{this._sensitivityTypeGO}, null, "SetGameOptionsVisible", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
	}
	
	/// <summary>
	/// Sets up the adjust-controls panel: throttle style, opacity and layout cyclers, plus the
	/// change-position and confirm buttons in one navigation chain.
	/// </summary>
	private void ConfigAdjustPanel()
	{
		//AdjustPanel
		GameObject goAdjustThrottleBtn = m_adjustControlsPanel.transform.FindChild("UIButtonLayer/UI2ThrottleStyleBtn").gameObject;
		_throttleGO = goAdjustThrottleBtn;
		UIButtonExtPauseMenu ExtMenuScriptThrottle = goAdjustThrottleBtn.GetComponent<UIButtonExtPauseMenu>();
		ExtMenuScriptThrottle.scriptTocall = this;
		ExtMenuScriptThrottle.methodTocall = "OnThrottleStyleChange";
		ExtMenuScriptThrottle.AddState(eThrottleStyle.style_a.ToString().ToUpper());
		ExtMenuScriptThrottle.AddState(eThrottleStyle.style_b.ToString().ToUpper());
		ExtMenuScriptThrottle.SetCurrentIndex((int)GAME_SETTINGS.ThrottleStyle);
		
		GameObject goAdjustOpacity = m_adjustControlsPanel.transform.FindChild("UIButtonLayer/UI3SetOpacityBtn").gameObject;
		_opacityGO = goAdjustOpacity;
		UIButtonExtPauseMenu ExtMenuScriptOpacity = goAdjustOpacity.GetComponent<UIButtonExtPauseMenu>();
		ExtMenuScriptOpacity.scriptTocall = this;
		ExtMenuScriptOpacity.methodTocall = "OnOpacityChange";
		for(int i=0;i<(int)eOpacitySettings.qty;i++)
		{
			eOpacitySettings esetting = (eOpacitySettings)i;
			ExtMenuScriptOpacity.AddState(esetting.ToString().ToUpper());
		}
		ExtMenuScriptOpacity.SetCurrentIndex((int)GAME_SETTINGS.HUDOpcacity);
		
		GameObject goAdjustLayout = m_adjustControlsPanel.transform.FindChild("UIButtonLayer/UI4LayoutBtn").gameObject;
		_layoutGO = goAdjustLayout;
		UIButtonExtPauseMenu ExtMenuScriptLayout = goAdjustLayout.GetComponent<UIButtonExtPauseMenu>();
		ExtMenuScriptLayout.scriptTocall = this;
		ExtMenuScriptLayout.methodTocall = "OnLayoutChange";
		// Layout has exactly two states, right then left, so index 0 is right. ChangeLayout cycles
		// with modulo 2 to match.
		ExtMenuScriptLayout.AddState(eHUDLayout.layout_right.ToString().ToUpper());
		ExtMenuScriptLayout.AddState(eHUDLayout.layout_left.ToString().ToUpper());
		ExtMenuScriptLayout.SetCurrentIndex((int)GAME_SETTINGS.HUDLayout);
		
		// Searched from this object rather than from the panel, so the names must be unique in the
		// whole pause hierarchy.
		GameObject goChangePosBtn = GameUtil.FindChildByName(this.gameObject, "UI1ChangePositionBtn");
		GameObject goConfirmACbtn = GameUtil.FindChildByName(this.gameObject, "UI5ACConfirmBtn");
		AddNavButton(goChangePosBtn, null, null, null, new GameObject[]{this._throttleGO}, "OnChangePosition", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._throttleGO, null, null, new GameObject[]{goChangePosBtn}, new GameObject[]{this._opacityGO}, "ChangeThrottleStyle", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._opacityGO, null, null, new GameObject[]{this._throttleGO}, new GameObject[]{this._layoutGO}, "ChangeOpacity", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(this._layoutGO, null, null, new GameObject[]{this._opacityGO}, new GameObject[]{goConfirmACbtn}, "ChangeLayout", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(goConfirmACbtn, null, null, new GameObject[]{this._layoutGO}, null, "SetGameOptionsVisible", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
	}
	
	// common function
	private void RegisterButtonMethod(string btnName, string methodName)
	{
		// Makes the UIButton invoke methodName on this script by name. A missing button or
		// component throws here.
		GameObject goBtn = GameUtil.FindChildByName(this.gameObject, btnName);
		UIButton btnScript = goBtn.GetComponent<UIButton>();
		btnScript.scriptWithMethodToInvoke = this;
		btnScript.methodToInvoke = methodName;
	}
	// common function
	private void RegisterPanelButtonMethod(string btnName, string methodName)
	{
		GameObject goBtn = GameUtil.FindChildByName(this.gameObject, btnName);
		UIButton btnScript = goBtn.GetComponent<UIBtnChangePanel>();
		btnScript.scriptWithMethodToInvoke = this;
		btnScript.methodToInvoke = methodName;
	}
	
	
	private void SetGameOptionsVisible()
	{
		// Returning to game options clears the flag, so the next controller back press resumes the
		// game.
		mainSettingsVisible = false;
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
		}
		m_adjustControlsPanel.SetActiveRecursively(false);
		m_changePositionPanel.SetActiveRecursively(false);
		m_gameOptionsPanel.SetActiveRecursively(true);
		m_mainSettingsPanel.SetActiveRecursively(false);
		// Touch mode hides the camera and sensitivity cyclers and keeps the main-settings and
		// adjust-controls entries. Other modes do the reverse. These SetActive calls run after the
		// panel was activated recursively, so they win.
		if(CONST.GetInputMode() == eInputMode.TOUCH_MODE)
		{
			_cameraGo.SetActive(false);
			_sensitivityGo.SetActive(false);
		}
		else
		{
			_adjustControlGo.SetActive(false);
			_mianSettingsGo.SetActive(false);
		}
		
		// Re-selects a navigable item because the previously focused button may now be hidden.
		if (RRInput.AnyActiveController()) {
		    this.FindNextNav();
		}
	}
	
	private void SetChangePositionVisible()
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		m_adjustControlsPanel.SetActiveRecursively(false);
		m_changePositionPanel.SetActiveRecursively(true);
		m_gameOptionsPanel.SetActiveRecursively(false);
		m_mainSettingsPanel.SetActiveRecursively(false);

	}
	
	/// <summary>
	/// Only this panel sets mainSettingsVisible, which makes controller back return to game options
	/// instead of resuming.
	/// </summary>
	private void SetMainSettingsVisible()
	{
		mainSettingsVisible = true;
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		m_adjustControlsPanel.SetActiveRecursively(false);
		m_changePositionPanel.SetActiveRecursively(false);
		m_gameOptionsPanel.SetActiveRecursively(false);
		m_mainSettingsPanel.SetActiveRecursively(true);
		
		if (RRInput.AnyActiveController()) {
		    this.FindNextNav();
		}
	}
	
	private void SetAdjustControlsVisible()
	{
		// With a controller active the adjust-controls panel does not open, and the locked sound
		// plays as feedback instead.
		if (RRInput.AnyActiveController()) {
            this.PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }
        // Consumes the flag set by OnConfirmChangePosition: selection sound after confirming a
        // position edit, toggle sound otherwise.
        if (playSelectionSound) {
            playSelectionSound = false;
            if(UISoundController.GetInstance())
            UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
        }else{
		    if(UISoundController.GetInstance())
		    UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }
		m_adjustControlsPanel.SetActiveRecursively(true);
		m_changePositionPanel.SetActiveRecursively(false);
		m_gameOptionsPanel.SetActiveRecursively(false);
		m_mainSettingsPanel.SetActiveRecursively(false);
	}
	
	
	//------------------------------------------------
	//  visibility interface
	//------------------------------------------------
	public void SetVisible(bool isVisible)
	{
		// Shows or hides the whole menu. On show it resets to the game options panel with the same
		// mode-dependent buttons as SetGameOptionsVisible, but plays no sound, does not touch
		// mainSettingsVisible and does not re-select navigation.
		m_pauseRoot.SetActiveRecursively(isVisible);
		  if(isVisible)
		{
			m_adjustControlsPanel.SetActiveRecursively(false);
			m_changePositionPanel.SetActiveRecursively(false);
			m_gameOptionsPanel.SetActiveRecursively(true);
			m_mainSettingsPanel.SetActiveRecursively(false);
			if(CONST.GetInputMode() == eInputMode.TOUCH_MODE)
			{
				_cameraGo.SetActive(false);
				_sensitivityGo.SetActive(false);
			}
			else
			{
				_adjustControlGo.SetActive(false);
				_mianSettingsGo.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Controller-navigation action that cycles control type. For example, current 1 gives (1+1)%2
	/// = 0. OnControlTypeChange still returns early while a controller is active, in which case
	/// only the locked sound plays.
	/// </summary>
	public void ChangeControlType()
	{
	    int currentIndex=(int)GAME_SETTINGS.ControlType;
		int index = (currentIndex+1)%2;
		this.OnControlTypeChange(index);
		// The hover state is reapplied only when the button is visible, because SetCurrentIndex
		// may have reset its look.
		if(_controlTypeGO.activeSelf){
            GameObject ControlExtBtn = this._controlTypeGO;
            UIButtonExtPauseMenu extScript = ControlExtBtn.GetComponent<UIButtonExtPauseMenu>();
            extScript.SetHover();
        }
	}
	public void ChangeSteering()
	{
	    int currentIndex=(int)GAME_SETTINGS.SteeringType;
		// Cycles with the enum's qty value, so it wraps after the last defined steering type.
		int index = (currentIndex+1)%(int)eSteeringType.qty;
		this.OnSteeringChange(index);
		if(_steeringTypeGO.activeSelf){
            GameObject SteerbtnGO = this._steeringTypeGO;
            UIButtonExtPauseMenu extScript = SteerbtnGO.GetComponent<UIButtonExtPauseMenu>();
            extScript.SetHover();
        }
		
	}
	public void ChangeSensitivity()
	{
	    int currentIndex=(int)GAME_SETTINGS.SensitivitySettings;
		// For example, with qty 3 and current 2, (2+1)%3 = 0 wraps back to the first setting.
		int index = (currentIndex+1)%(int)eSensitivitySettings.qty;
		this.OnSensitivityChange(index);
		if(_sensitivityTypeGO.activeSelf){
            GameObject SensibtnGO = this._sensitivityTypeGO;
            UIButtonExtPauseMenu extScript = SensibtnGO.GetComponent<UIButtonExtPauseMenu>();
            extScript.SetHover();
        }
		// The sensitivity button exists on both panels, so whichever one is visible gets its hover
		// restored.
		if(_sensitivityGo.activeSelf){
            GameObject SensibtnGO = this._sensitivityGo;
            UIButtonExtPauseMenu extScript = SensibtnGO.GetComponent<UIButtonExtPauseMenu>();
            extScript.SetHover();
        }
	}
	
	/// <summary>
	/// Called by the cycling button with the chosen index, and by ChangeControlType.
	/// </summary>
	private void OnControlTypeChange(int index)
	{
		if (RRInput.AnyActiveController()) {
            this.PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		// After storing the new type, pedal and throttle UI are rebuilt and hand positions reset
		// before the HUD refresh, so the HUD picks up the new controls.
		GAME_SETTINGS.ControlType = (eControlType)index;
		PedalController.INSTANCE.InitPedal(); 
		ThrottleController.INSTANCE.InitThrottleBar();	
		UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
		HUDController.GetInstance().UpdateUIControllers();
		
		//Localytics
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(eLocalyticsKey.VehicleControlType.ToString(), GAME_SETTINGS.ControlType.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameMainSettings.ToString(), dictionary);
		// Re-syncs the button to the stored value, so its label matches even when the change came
		// from controller navigation.
		this._controlTypeGO.GetComponent<UIButtonExtPauseMenu>().SetCurrentIndex((int)GAME_SETTINGS.ControlType);
	}
	
	void OnCameraModeChange(int index)
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		Debug.Log(index);
		// The mode is stored before CONST.InitCameraProperty and CameraFollow re-initialise, so
		// the camera is rebuilt for the new mode.
		GAME_SETTINGS.CameraMode = (eCameraMode)index;
		CONST.InitCameraProperty((eCameraMode)index);
		CameraFollow.INSTANCE.InitializeCamera();
		
		//Localytics
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(eLocalyticsKey.CameraMode.ToString(), GAME_SETTINGS.CameraMode.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameMainSettings.ToString(), dictionary);
		// Both camera buttons, on the main settings and game options panels, are synced, so
		// neither shows a stale mode.
		this._cameraTypeGO.GetComponent<UIButtonExtPauseMenu>().SetCurrentIndex((int)GAME_SETTINGS.CameraMode);
		this._cameraGo.GetComponent<UIButtonExtPauseMenu>().SetCurrentIndex((int)GAME_SETTINGS.CameraMode);
	}
	
	public void ChangeCameraMode()
	{
	    int currentIndex=(int)GAME_SETTINGS.CameraMode;
		// For example, mode 3 gives (3+1)%4 = 0, wrapping back to the first of the four modes
		// added in Start.
		int index = (currentIndex+1)%4;
		this.OnCameraModeChange(index);
		if(_cameraTypeGO.activeSelf){
            GameObject CambtnGO = this._cameraTypeGO;
            UIButtonExtPauseMenu extScript = CambtnGO.GetComponent<UIButtonExtPauseMenu>();
            extScript.SetHover();
        }
        if(_cameraGo.activeSelf){
            GameObject CambtnGO = this._cameraGo;
            UIButtonExtPauseMenu extScript = CambtnGO.GetComponent<UIButtonExtPauseMenu>();
            extScript.SetHover();
        }
	}
		
	private void OnSteeringChange(int index)
	{
		if (RRInput.AnyActiveController()) {
            this.PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		// Steering affects the player, the wheel UI and the camera, so all three re-initialise
		// before hand positions and the HUD are refreshed.
		GAME_SETTINGS.SteeringType = (eSteeringType)index;
		GameController.GetInstance().GetPlayer().UpdateSteering();
		SteeringWheelController.INSTANCE.InitSteering();
		CameraFollow.INSTANCE.InitializeCamera();
		
		UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
		HUDController.GetInstance().UpdateUIControllers();
		
		//Localytics
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(eLocalyticsKey.SteeringType.ToString(), GAME_SETTINGS.SteeringType.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameMainSettings.ToString(), dictionary);
		this._steeringTypeGO.GetComponent<UIButtonExtPauseMenu>().SetCurrentIndex((int)GAME_SETTINGS.SteeringType);
	}
	
	void OnSensitivityChange(int index)
	{
		Debug.Log("CHANGING SENSITIVITY");
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		// Applied at once to the current player through SetSteerSensitivity.
		GAME_SETTINGS.SensitivitySettings = (eSensitivitySettings)index;
		GameController.GetInstance().GetPlayer().SetSteerSensitivity();
		
		//Localytics
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(eLocalyticsKey.SteeringSensitivity.ToString(), GAME_SETTINGS.SensitivitySettings.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameMainSettings.ToString(), dictionary);
		this._sensitivityTypeGO.GetComponent<UIButtonExtPauseMenu>().SetCurrentIndex((int)GAME_SETTINGS.SensitivitySettings);
		this._sensitivityGo.GetComponent<UIButtonExtPauseMenu>().SetCurrentIndex((int)GAME_SETTINGS.SensitivitySettings);
	}
	
	void ChangeThrottleStyle()
	{
	    // Checks for a controller itself before computing the index, so a blocked press changes
	    // nothing. OnThrottleStyleChange has no such check.
	    if (RRInput.AnyActiveController()) {
            this.PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }
	    int currentIndex=(int)GAME_SETTINGS.ThrottleStyle;
		int index = (currentIndex+1)%(int)eThrottleStyle.qty;
		this.OnThrottleStyleChange(index);
		if(_throttleGO.activeSelf){
            GameObject ThrottlebtnGO = this._throttleGO;
            UIButtonExtPauseMenu extScript = ThrottlebtnGO.GetComponent<UIButtonExtPauseMenu>();
            extScript.SetHover();
        }
	}
	private void OnThrottleStyleChange(int index)
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		GAME_SETTINGS.ThrottleStyle = (eThrottleStyle)index;
		
		// Rebuilds the edit-mode UI, then the throttle bar, so the new style appears immediately.
		// The analytics tag here is the adjust-control one, not the main-settings one.
		UIEditModeHandler.INSTANCE.InitializeUI();
		ThrottleController.INSTANCE.InitThrottleBar();
		//Localytics
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(eLocalyticsKey.ThrottleStyleChange.ToString(), GAME_SETTINGS.ThrottleStyle.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameAdjustControl.ToString(), dictionary);
		this._throttleGO.GetComponent<UIButtonExtPauseMenu>().SetCurrentIndex((int)GAME_SETTINGS.ThrottleStyle);
	}
	
	void ChangeOpacity()
	{
	    // Cycles through all opacity levels and wraps at eOpacitySettings.qty, the same count used
	    // to add states in ConfigAdjustPanel.
	    int currentIndex=(int)GAME_SETTINGS.HUDOpcacity;
		int index = (currentIndex+1)%(int)eOpacitySettings.qty;
		this.OnOpacityChange(index);
		if(_opacityGO.activeSelf){
            GameObject opacitybtnGO = this._opacityGO;
            UIButtonExtPauseMenu extScript = opacitybtnGO.GetComponent<UIButtonExtPauseMenu>();
            extScript.SetHover();
        }
	}
	private void OnOpacityChange(int index)
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		GAME_SETTINGS.HUDOpcacity = (eOpacitySettings) index;
		
		// Passes the stored enum value straight to the edit-mode handler, which applies the
		// opacity.
		UIEditModeHandler.INSTANCE.SetOpacity(GAME_SETTINGS.HUDOpcacity);
		
		//Localytics
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(eLocalyticsKey.OppacityChange.ToString(), GAME_SETTINGS.HUDOpcacity.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameAdjustControl.ToString(), dictionary);
		this._opacityGO.GetComponent<UIButtonExtPauseMenu>().SetCurrentIndex((int)GAME_SETTINGS.HUDOpcacity);
	}
	
	void ChangeLayout()
	{
	    if (RRInput.AnyActiveController()) {
            this.PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }
        int currentIndex=(int)GAME_SETTINGS.HUDLayout;
		// Modulo 2 matches the two layout states added in ConfigAdjustPanel. For example, 0
		// (right) becomes 1 (left).
		int index = (currentIndex+1)%2;
		this.OnLayoutChange(index);
		if(_layoutGO.activeSelf){
            GameObject LayoutbtnGO = this._layoutGO;
            UIButtonExtPauseMenu extScript = LayoutbtnGO.GetComponent<UIButtonExtPauseMenu>();
            extScript.SetHover();
        }
	}
	private void OnLayoutChange(int index)
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		GAME_SETTINGS.HUDLayout = (eHUDLayout) index;
		
		// Moves the hand controls to the new side, then refreshes the HUD.
		UIEditModeHandler.INSTANCE.ChangeHandPosition();
		HUDController.GetInstance().UpdateUIControllers();
		
		//Localytics
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(eLocalyticsKey.LayoutChange.ToString(), GAME_SETTINGS.HUDLayout.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameAdjustControl.ToString(), dictionary);
		this._layoutGO.GetComponent<UIButtonExtPauseMenu>().SetCurrentIndex((int)GAME_SETTINGS.HUDLayout);
	}
	
	void OnMainMenu()
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		// Opens a yes/no popup that calls back OnGoToMainMenu or OnGoToMainMenuNo by name on this
		// script.
		PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"), Language.Get("text_do_you_want_exit").ToUpper(), this, "OnGoToMainMenu", "OnGoToMainMenuNo");
	}
	
	void OnGoToMainMenu()
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
		}
		// Marks the game as ending and cleans up the level before setting the time scale and
		// starting the main-menu load. The "_stop_music" preference is set to 1 before the load
		// begins.
		GameController.GetInstance().GameCurrentState = GameState.GameEnding;
		GameController.GetInstance().CleanUpLevel();
		Time.timeScale = 2;
		
		// stop music
		PlayerPrefsExt.SetInt("_stop_music",1);
		
		StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
	}
	
	void OnGoToMainMenuNo()
	{
	    // On a controller the popup took focus, so navigation is re-selected to put a highlight
	    // back on the menu.
	    if (RRInput.AnyActiveController()) {
            this.FindNextNav();
	    }
	}
	
	void OnExitRace()
	{
		Debug.Log("OnExitRace->");
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		// Uses the same confirmation texts as the main-menu popup, with different callbacks.
		PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"), Language.Get("text_do_you_want_exit").ToUpper(), this, "OnExitRaceYes", "OnExitRaceNo");
	}
	
	void OnExitRaceYes()
	{
		//Localytics
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// Logged first, so the analytics event records the play mode before cleanup runs.
		dictionary.Add(eLocalyticsKey.ExitRaceMode.ToString(), GameManager.Instance.PlayMode.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.ExitRaceEvent.ToString(), dictionary);
		
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
		}
		GameController.GetInstance().GameCurrentState = GameState.GameEnding;
		GameController.GetInstance().CleanUpLevel();
		Time.timeScale = 2;
		
		// Picks where to go by play mode: practice goes to race results after scoring
		// PRACTICE_END; multiplayer and tournament go to their own screens; tutorial loads through
		// LevelLoading and returns early; any other mode goes to course selection.
		eGameState nextGameState = eGameState.gamestate_none;
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
		{
			nextGameState = eGameState.gamestate_race_results;
			GameController.GetInstance().UpdateScore(GameEvent.PRACTICE_END);
		}
		else if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			nextGameState = eGameState.gamestate_multiplayer;
		}
		else if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
		{
			nextGameState = eGameState.gamestate_drift_battle;
		}
		else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
		{
		    StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(CONST.TUTORIAL_LOADED_BY));
		    return;
		}
		else
		{
			nextGameState = eGameState.gamestate_select_course;
		}

		StartCoroutine(LoadLevelByName(nextGameState));
	}
	
	void OnExitRaceNo()
	{
	    if (RRInput.AnyActiveController()) {
            // The local variable shadows the field of the same name. Focus is put back on the exit
            // race button so a controller user lands where they started.
            GameObject _exitRaceGo = GameUtil.FindChildByName(m_gameOptionsPanel, "UI2ExitRaceBtn");
            this.SetNavBy(_exitRaceGo);
	    }
	}
	/// <summary>
	/// Bound to the cancel event. It acts only while paused and only if no earlier handler has
	/// marked the event dirty, and it marks the event dirty itself so later handlers skip it.
	/// </summary>
	private void OnDeviceBack(ref eInputEvent evt) {
        Debug.Log(this.GetType().Name + " OnDeviceBack ---->>>>> ");
        
        if (!evt.isDirty && this.isPaused) {
            evt.isDirty = true;
            this.OnResume();
        }
    }
	/// <summary>
	/// Bound to both the start and device-back events. It first marks the event as handled, then
	/// steps back from main settings to game options, or resumes if any other panel is shown.
	/// </summary>
	protected override void OnControllerBack(ref eInputEvent evt) {
        Debug.Log(this.GetType().Name + " OnControllerBack ---->>>>> ");
        
        if (!evt.isDirty && this.isPaused) {
            evt.isDirty = true;
            
            if(mainSettingsVisible) {
                this.SetGameOptionsVisible();
            }else {
                this.OnResume();
            }
        }
    }
	

	/// <summary>
	/// Order matters: isPaused is set before anything else so back and cancel work at once. The
	/// game is told to pause via SendMessage, then the menu is shown and navigation selected.
	/// </summary>
	public void OnPause()
	{
		isPaused = true;
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		GameController.GetInstance().SendMessage("OnGamePause", new GameEvent(GameEvent.PAUSE_GAME));
		
		this.SetVisible(true);
		
		if (RRInput.AnyActiveController()) {
		    this.FindNextNav();
		}
	}
	
	public void OnResume()
	{
		isPaused = false;
		
		// Re-enables touch on the two buttons that OnGamePadOpen may have disabled.
		m_controlExtBtn.touchEnable = true;
		m_steeringTypeBtn.touchEnable = true;
		
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		// Multiplayer also sends a resume request in addition to the local OnGameResume message.
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			GameController.GetInstance().SendResumeRequest();
		}
		GameController.GetInstance().SendMessage("OnGameResume", new GameEvent(GameEvent.RESUME_GAME));
		
		// Closes any confirmation popup left open, so it does not stay over the running game.
		if(PopUpController.INSTANCE.IsPopupActive())
		{
			PopUpController.INSTANCE.OnCancel();
		}
	}
	
	private void OnChangePosition()
	{
		// Position editing is touch-only: a controller gets the locked sound and nothing changes.
		if (RRInput.AnyActiveController()) {
            this.PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		this.SetChangePositionVisible();
		// Turns edit mode on and brings the HUD controls to the front so they can be dragged.
		// OnConfirmChangePosition undoes both.
		UIEditModeHandler.INSTANCE.uiEditState = true;
		UIEditModeHandler.INSTANCE.SetFrontUI();
		
		Dictionary<string,string> dictionary = new Dictionary<string,string>();
		dictionary.Add(eLocalyticsKey.HUDPositionChange.ToString(), "ChangePosition");
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameAdjustControl.ToString(), dictionary);
	}
	
	private void OnConfirmChangePosition()
	{
	    // Set before SetAdjustControlsVisible runs so that it plays the selection sound on the way
	    // back.
	    playSelectionSound = true;
		UIEditModeHandler.INSTANCE.uiEditState = false;
		// Input is unlocked and the HUD refreshed with the edited positions before the controls
		// are sent back behind the menu.
		UIManager.instance.UnlockInput();
		HUDController.GetInstance().UpdateUIControllers();
		UIEditModeHandler.INSTANCE.SetBackUI();
		
		SetAdjustControlsVisible();
	}
	
	private void OnResetToDefaultPosition()
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		// Unlocks input, then restores the default hand positions. The current panel stays open.
		UIManager.instance.UnlockInput();
		UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
	}
	
	public override void OnScreenResize()
	{
		CONST.RefreshScreenRatio();
		
		if(this.m_pauseRoot != null
		&& this.m_pauseRoot.transform != null)	{
			// The width scale never falls below minWidthRatio. For example, with WIDTH_RATIO 0.8
			// and minWidthRatio 1.0, x is 1.0 and y is HEIGHT_RATIO.
			this.m_pauseRoot.transform.localScale = new Vector3(Mathf.Max(this.minWidthRatio, CONST.WIDTH_RATIO),
																CONST.HEIGHT_RATIO,
																1.0f);
		}
	}

    protected override void OnEnableImpl() {
        // Start and device-back both route to OnControllerBack, while cancel routes to
        // OnDeviceBack. Every binding here has a matching unbind in OnDisableImpl, which must be
        // kept in step.
        RRInput.Instance.BindNavigateEvent(new RRControllerBase.RRControllerNavEvent(OnChangeNavigation));
        RRInput.Instance.BindOkEvent(new RRControllerBase.RRControllerEvent(OnItemSelect));
        RRInput.Instance.BindStartEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        RRInput.Instance.BindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
         RRInput.Instance.BindCancelEvent(new RRControllerBase.RRControllerEvent(OnDeviceBack));
        // The static popup events are removed in OnDisableImpl, so the handlers do not outlive
        // this component's enabled state.
        PopUpController.onPopupDone += OnPopupDone;
        PopUpController.onPopupOpen += OnPopupOpen;
    }

    protected override void OnDisableImpl() {
        RRInput.Instance.UnbindNavigateEvent(new RRControllerBase.RRControllerNavEvent(OnChangeNavigation));
        RRInput.Instance.UnbindOkEvent(new RRControllerBase.RRControllerEvent(OnItemSelect));
        RRInput.Instance.UnbindStartEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        RRInput.Instance.UnbindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        RRInput.Instance.UnbindCancelEvent(new RRControllerBase.RRControllerEvent(OnDeviceBack));
        PopUpController.onPopupDone -= OnPopupDone;
        PopUpController.onPopupOpen -= OnPopupOpen;
    }

    protected override void OnGamePadOpen() {
        base.OnGamePadOpen();
        // Checked because this can run before ConfigMainPanel has assigned the buttons. Touch
        // toggling is turned off while a gamepad menu is open.
        if (this.m_controlExtBtn && this.m_steeringTypeBtn) {
            this.m_controlExtBtn.touchEnable = false;
            this.m_steeringTypeBtn.touchEnable = false;
        }
    }

    protected override void OnGamePadClose() {
        base.OnGamePadClose();
        if (this.m_controlExtBtn && this.m_steeringTypeBtn) {
            this.m_controlExtBtn.touchEnable = true;
            this.m_steeringTypeBtn.touchEnable = true;
        }
    }
    /// <summary>
    /// Controller navigation is active only when no popup is shown and the game state is
    /// GamePaused.
    /// </summary>
    protected override bool CanBeActiveNav() {
        return !PopUpController.INSTANCE.IsPopupActive() &&
            GameController.GetInstance().GameCurrentState == GameState.GamePaused;
    }
}
