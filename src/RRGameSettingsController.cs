/*
 * Drives the options screen's four tabbed panels: game settings, audio, profile and language.
 * Initialize finds the panels under gf, wires every button to a method name on this class,
 * registers controller navigation links, then shows the game tab. Taps reach handlers through
 * those method names, while controller input reaches OnChangeNavigation and OnItemSelect through
 * RRInput bindings. Handlers write straight into GAME_SETTINGS or the player profile and log an
 * analytics event. m_currentState records the visible tab, and SyncSettingsState is the single
 * place that changes it. A static flag carries the language tab across the scene reload that a
 * language switch triggers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RRPlugin;

/// <summary>
/// Everything here depends on the child paths under gf and the panel roots. If a named child is
/// renamed in the prefab, FindChild returns null and the following .gameObject access throws during
/// Initialize.
/// </summary>
public class RRGameSettingsController : UIBase
{
    #region Variables

    /// <summary>
    /// Panel roots found in Initialize. Exactly one of the four is active at a time, as set by the
    /// SwitchTo* methods.
    /// </summary>
    private GameObject m_gameSettings			= null;
    private GameObject m_audioSettings			= null;
    private GameObject m_languageSettings		= null;
    private GameObject m_profileManager			= null;
    /// <summary>
    /// Bottom-bar left arrow. It is the shared Back target, and each Config* method registers it
    /// again with links into its own panel.
    /// </summary>
    private GameObject m_backGO					= null;
    /// <summary>
    /// Set in ConfigAudioSettings. ConfigGameSettings runs before it and puts this field in its nav
    /// lists, so at that point it is still null.
    /// </summary>
    private GameObject m_useOwnMusic			= null;
    /// <summary>
    /// Restore-purchases button, assigned in ConfigProfileManager together with its local alias
    /// restore.
    /// </summary>
    private GameObject m_restore                = null;

    private SpriteText m_titleText				= null;
    /// <summary>
    /// The visible tab. Only SyncSettingsState writes it, after the panel has been switched. The
    /// tab handlers and OnChangeNavigation read it to decide where focus goes.
    /// </summary>
    private eOptionState m_currentState			= eOptionState.GameSettingsState;

    private UIStateToggleBtn m_gameBtn			= null;                                   
    private UIStateToggleBtn m_audioBtn			= null;
    private UIStateToggleBtn m_profileBtn		= null;
    private UIStateToggleBtn m_languageBtn		= null;
    
    private SpriteText m_emailId				= null;
    private SpriteText m_fbStatus				= null;
    private SpriteText m_twStatus				= null;
    private SpriteText m_nameText				= null;

    /// <summary>
    /// Read by OnGamePadOpen to restore focus. Nothing shown here assigns it, so it keeps its null
    /// default unless something else sets it.
    /// </summary>
    private GameObject m_lastSelectedGo         = null;

    /// <summary>
    /// Holds the player's money text in the common header, formatted with "N0" (for example 12345
    /// becomes "12,345" in an English culture).
    /// </summary>
    private SpriteText expText					= null;
    private SpriteText nameText					= null;

    /// <summary>
    /// Components of the use-own-music toggle, captured in ConfigAudioSettings.
    /// </summary>
    private UIStateToggleBtn stateBtn			= null;
    private UIToggleExtension toggleBtn			= null;

    private GameObject _uiFacebookBtn           = null;
    private GameObject _uiTwitterBtn            = null;
    
    /// <summary>
    /// The back arrow starts this many local units to the left and slides to x = 0 over
    /// simulationTime seconds when the screen opens.
    /// </summary>
    private float xOffSet						= 20.0f;
    private float simulationTime				= 1.0f;
    
    private string fbUserId						= string.Empty;
    /// <summary>
    /// Set by OnOurGames just before the confirm popup opens, because OpenURL is called back by
    /// name with no arguments and has to read the target from here.
    /// </summary>
    private string url							= string.Empty;

    /// <summary>
    /// Static so it survives the scene reload in ReloadLanguagePrefabs. The next Initialize reads
    /// it, opens the language tab and clears it.
    /// </summary>
    private static bool m_forceLanguageSelectTab = false;
    
    #endregion
    
    #region Methods

    /// <summary>
    /// prefabName is assigned before base.Awake so that the base class already sees this screen's
    /// prefab name when it runs.
    /// </summary>
    public override void Awake()
    {
		prefabName = "OPTIONS";
        base.Awake();
    }

    /// <summary>
    /// Restarts the menu music through the sound controller once the base Start has run.
    /// </summary>
    public override void Start()
    {
        base.Start();
        
        UISoundController.GetInstance().PlayUIMusic(false);
    }

    /// <summary>
    /// Order matters here. ConfigProfile must set m_titleText and ConfigButtons must set m_backGO
    /// and the tab buttons before the panel configs, which use them in nav links. InitialSimulation
    /// needs every panel wired before it can switch tabs.
    /// </summary>
    protected override void Initialize()
    {
		Debug.Log("override -> Initialize");
        base.Initialize();

        // The four panel roots are looked up once. Every later FindChild for a panel control is
        // relative to these.
        m_gameSettings			= gf.transform.FindChild("GAME_SETTINGS").gameObject;
        m_audioSettings			= gf.transform.FindChild("AUDIO_SETTINGS").gameObject;
        m_profileManager		= gf.transform.FindChild("PROFILE_MANAGER").gameObject;
        m_languageSettings		= gf.transform.FindChild("LANGUAGE_SELECT").gameObject;

        ConfigProfile();
        ConfigButtons();
        
        ConfigGameSettings();
        ConfigAudioSettings();
        ConfigProfileManager();
        ConfigLanguage();

        // Puts the back arrow xOffSet units to the left, here -20, and iTween moves it to local x
        // 0 linearly over 1 second.
        m_backGO.transform.localPosition		= new Vector3(-xOffSet,m_backGO.transform.localPosition.y, m_backGO.transform.localPosition.z);
        iTween.MoveTo(m_backGO, iTween.Hash("x", 0, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
        // InitialSimulation always opens the game tab first. The forced language check below then
        // overrides that after a language reload.
        InitialSimulation();
        
        if(m_forceLanguageSelectTab)
        {
            // The flag is cleared right after use, so only the first Initialize after a language
            // switch opens this tab.
            OnLanguageSelection(); // selecting tab.
            m_forceLanguageSelectTab = false;
        }
        
        // When mediation ads are active, the title text is hidden to make room and a banner is
        // requested. The banner size comes from INSTANCE_getBannerTypeForScene.
        if(RRPlugins.GetInstance().MediationController.IsImplemented())
        {
            m_titleText.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            RRPlugins.GetInstance().MediationController.ShowBannerAd();
        }
        
        // Queues the pending-reward check behind any popups already queued, and NextPopup starts
        // draining the queue.
        m_popupQueue.Enqueue(CheckPendingReward);
        NextPopup();
        
        // controllers.
        if(RRInput.AnyActiveController())
        {
            // Gives controller users an initial focused item straight away.
            FindNextNav();
        }
    }

    /// <summary>
    /// Every subscription here has a matching removal in OnDisableImpl. Add and remove handlers in
    /// pairs, or disabled instances keep receiving plugin and input events.
    /// </summary>
    protected override void OnEnableImpl()
    {
        RRPlugin.RRTwitter.OnLoginSucceededEvent		+= twitterLogin;
        RRPlugin.RRIAP.OnProductPurchasedEvent			+= purchaseSuccessful;
        RRPlugin.RRIAP.OnProductPurchasedFailEvent		+= purchaseFailed;
        RRPlugin.RRIAP.OnProductPurchasedCancelEvent	+= purchaseCancelled;
        RRPlugin.RRIAP.OnProductRestoredEvent			+= onProductRestoredEvent;
        RRPlugin.RRIAP.OnProductRestoreFailedEvent		+= onProductFailedEvent;

		// The cancel and device-back events both go to OnControllerBack, so a pad's cancel button
		// and the system back key behave the same way.
		RRInput.Instance.BindNavigateEvent( OnChangeNavigation );
		RRInput.Instance.BindOkEvent( OnItemSelect );
        RRInput.Instance.BindUpdateEvent( OnControllerUpdate );
		RRInput.Instance.BindCancelEvent( OnControllerBack );
		RRInput.Instance.BindDeviceBackEvent( OnControllerBack );
        
        // The mediation controller asks this screen for its banner size through this delegate
        // while the screen is enabled.
        RRMediation.RRMediationController.INSTANCE.getBannerTypeForScene += INSTANCE_getBannerTypeForScene;
        
		PopUpController.onPopupDone += OnPopupDone;
		PopUpController.onPopupOpen += OnPopupOpen;
		UIInputController.onPopupDone += OnPopupDone;
		UIInputController.onPopupOpen += OnPopupOpen;
    }
    
    protected override void OnDisableImpl()
    {
        RRPlugin.RRTwitter.OnLoginSucceededEvent		-= twitterLogin;
        RRPlugin.RRIAP.OnProductPurchasedEvent			-= purchaseSuccessful;
        RRPlugin.RRIAP.OnProductPurchasedFailEvent		-= purchaseFailed;
        RRPlugin.RRIAP.OnProductPurchasedCancelEvent	-= purchaseCancelled;
        RRPlugin.RRIAP.OnProductRestoredEvent			-= onProductRestoredEvent;
        RRPlugin.RRIAP.OnProductRestoreFailedEvent		-= onProductFailedEvent;
        
        RRInput.Instance.UnbindNavigateEvent( OnChangeNavigation );
        RRInput.Instance.UnbindOkEvent( OnItemSelect );
        RRInput.Instance.UnbindUpdateEvent( OnControllerUpdate );
        RRInput.Instance.UnbindCancelEvent( OnControllerBack );
        RRInput.Instance.UnbindDeviceBackEvent( OnControllerBack );
        
        RRMediation.RRMediationController.INSTANCE.getBannerTypeForScene -= INSTANCE_getBannerTypeForScene;
        
        PopUpController.onPopupDone -= this.OnPopupDone;
        PopUpController.onPopupOpen -= this.OnPopupOpen;
        
        UIInputController.onPopupDone -= this.OnPopupDone;
        UIInputController.onPopupOpen -= this.OnPopupOpen;
    }
    
    /// <summary>
    /// TV builds and the "960" resolution get the larger leaderboard banner. Every other case gets
    /// the standard IAB banner.
    /// </summary>
    private RRMediation.eSceneAdSize INSTANCE_getBannerTypeForScene ()
    {
        if(isTV)
            return RRMediation.eSceneAdSize.IAB_LEADERBOARD;
        else if(CONST.GetResolutionText() == "960") // high res banner
            return RRMediation.eSceneAdSize.IAB_LEADERBOARD;
        else
            return RRMediation.eSceneAdSize.IAB_BANNER;
    }

    /// <summary>
    /// While the text-input popup is initialized, focus is restored to m_lastSelectedGo instead of
    /// using the base behaviour. The second test is simply the negation of the first.
    /// </summary>
    protected override void OnGamePadOpen()
    {
        if(UIInputController.INSTANCE.isInitialized)
        {
            SetNavBy( m_lastSelectedGo );
        }else
        if(!UIInputController.INSTANCE.isInitialized)
        {
            base.OnGamePadOpen();
        }
    }

    /// <summary>
    /// After the base close handling, SyncTabs puts the four tab toggles back to match
    /// m_currentState.
    /// </summary>
    protected override void OnGamePadClose()
    {
        base.OnGamePadClose();
        
        SyncTabs();
    }

    /// <summary>
    /// Events already marked dirty were consumed elsewhere, so only a fresh cancel runs OnBack.
    /// </summary>
    protected override void OnControllerBack( ref eInputEvent evt )
    {
		if( evt.isDirty == false )
		{
            OnBack();
        }
    }
    
    /// <summary>
    /// The OK button does nothing on sliders, which change with left/right instead. Gesture buttons
    /// cycle to their next value through NextItem. Anything else runs its registered callback name.
    /// </summary>
    protected override void OnItemSelect( ref eInputEvent evt )
    {
        if( evt.isDirty == false )
        {
            if( CanUseCaurrentNav && CanBeActiveNav() )
            {
                UISlider slider = currentNav.owner.GetComponent<UISlider>();
                UIButtonGesture gestureButton = currentNav.owner.GetComponent<UIButtonGesture>();

                if( slider == null )
                {    
                    if( gestureButton )
                    {
						// On Amazon or Google TV the steering selector is refused with the locked
						// sound, so the steering type can't be cycled there.
						if( ( RREtcetera.IsAmazonTV() || RREtcetera.IsGoogleTV() ) &&
                            currentNav.owner.gameObject.name.Contains("UISteeringMid") )
						{
                            PlaySoundById( UISound.LOCKED_UPGRADE );
                        }
                        else
                        {
                            // SetHover is sent after NextItem, so the control stays highlighted
                            // for the pad once its value has changed.
                            currentNav.owner.SendMessage("NextItem", SendMessageOptions.DontRequireReceiver);
                            currentNav.owner.SendMessage("SetHover", SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    else
                    {
						Debug.Log("OnItemSelect -->> " + currentNav.callBack);
                        // MonoBehaviour.Invoke calls by name and only reaches parameterless
                        // methods. Callbacks registered for plain buttons therefore need a
                        // no-argument overload, such as OnHowtoPlay or SwitchToEnglish.
                        Invoke( currentNav.callBack, 0.0f );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the controller focus. It runs only while this screen owns navigation, no text-input
    /// popup is initialized and at least one nav button is registered.
    /// </summary>
    protected override void OnChangeNavigation( RRInput.eInputNavigation direction, ref eInputEvent evt )
    {   
        // are you in the right screen type.
        if( CanUseCaurrentNav && CanBeActiveNav() &&
            !UIInputController.INSTANCE.isInitialized &&
            navButtonList.Count > 0 )
        {
                // navObj is the neighbour registered for this direction. It can be null when
                // AddNavButton was given no link that way.
                UIButtonNavigation navObj = GetNavigationObject(currentNav.owner, direction);
                UISlider slider = currentNav.owner.GetComponent<UISlider>();
                
                // if left right is pressed in a slider scenario we want to ignore this 
                // because we graby LEFT RIGHT input in the update.
                
                bool isInMenu = false;
                
                if(navObj != null)
                {
                    // A neighbour whose callback is one of the four tab handlers means the move
                    // would land on the tab row.
                    if( navObj.callBack == "OnGameSettings" ||
                        navObj.callBack == "OnAudioSettings" ||
                        navObj.callBack == "OnProfile" ||
                       navObj.callBack == "OnLanguageSelection" )
                    {
                        isInMenu = true;
                    }
                }

                // Moving down onto the tab row sends focus to the tab of the visible panel, not to
                // whichever tab the link names. For example, on the audio tab it goes to
                // m_audioBtn.
                if(isInMenu && direction == RRInput.eInputNavigation.Down)
                {
                    SetUIControlState(currentNav.owner, false);

                    if(m_currentState == eOptionState.GameSettingsState)
                    {
                        SetNavBy( m_gameBtn.gameObject );
                    }else
                    if(m_currentState == eOptionState.AudioSettingsState)
                    {
                        SetNavBy( m_audioBtn.gameObject );
                    }else
                    if(m_currentState == eOptionState.ProfileState)
                    {
                        SetNavBy( m_profileBtn.gameObject );
                    }else
                    {
                        SetNavBy( m_languageBtn.gameObject );
                    }
                }else
				if( slider != null &&
				    (direction == RRInput.eInputNavigation.Left ||
				    direction == RRInput.eInputNavigation.Right ) )
                {
                    if(direction == RRInput.eInputNavigation.Left)
                    {
                        // Left/right on a focused slider nudges its value by 0.1 and keeps the
                        // focus where it is.
                        slider.gameObject.SendMessage("ChangeSliderValueBy", -0.1f, SendMessageOptions.DontRequireReceiver);
                    }else
                    {
                        slider.gameObject.SendMessage("ChangeSliderValueBy", 0.1f, SendMessageOptions.DontRequireReceiver);
                    }
                }else
                if(navObj != null)
				{
					// First clear the highlight on the item being left. How depends on its type:
					// toggle, slider knob or plain control.
					UIStateToggleBtn state = currentNav.owner.GetComponent<UIStateToggleBtn>();
					UISlider sliderPrevios = currentNav.owner.GetComponent<UISlider>();

                    if( state )
                    {
                        UnityEngine.Debug.Log( currentNav.callBack );
						if( currentNav.callBack.ToLower().Contains("switchto") )
						{
                            state.SetToggleState("OFF");
						}
					}
					else if( sliderPrevios )
					{
						// A slider shows focus on its child knob, which must be named "<slider
						// name> - Knob". A missing knob makes Find return null and throws here.
						GameObject knob = currentNav.owner.transform.Find( currentNav.owner.name + " - Knob" ).gameObject;
						knob.GetComponent<UIScrollKnob>().SetControlState( UIButton.CONTROL_STATE.NORMAL );
					}
					else
                    {
                        SetUIControlState(currentNav.owner, false);
					}
					
					// currentNav is replaced only after the old item's highlight is cleared,
					// because the steps above read the old owner.
					currentNav = navObj;
					
					UIStateToggleBtn stateLatter = currentNav.owner.GetComponent<UIStateToggleBtn>();
					UISlider sliderLatter = currentNav.owner.GetComponent<UISlider>();

                    if( stateLatter )
                    {
						UnityEngine.Debug.Log( currentNav.callBack );
						if( currentNav.callBack.ToLower().Contains("switchto") )
						{
							stateLatter.SetToggleState("ON");
						}
						else if( state )
						{ // there is no "click to toggle" support for mouse!! we need to do this manually.
							// Moving from one toggle onto a toggle that is not a language button,
							// in practice between tabs, selects it at once. Left/right along the
							// tab row therefore changes panels directly.
							OnItemSelect( ref evt );
						}
					}
					else if( sliderLatter )
					{
						GameObject knob = currentNav.owner.transform.Find( currentNav.owner.name + " - Knob" ).gameObject;
						knob.GetComponent<UIScrollKnob>().SetControlState( UIButton.CONTROL_STATE.OVER );
					}
					else
                    {
                        SetUIControlState(currentNav.owner, true);
					}
				}
				else
				{
                    UnityEngine.MonoBehaviour.print("OnChangeNavigation -> " + direction.ToString() + " no Nav!" + currentNav.owner.name);
                }
        }
    }
    
    /// <summary>
    /// Looks up the header's cash and name labels and the title text, and fills the labels from the
    /// current player. m_titleText must be set here before SyncSettingsState writes to it.
    /// </summary>
    public void ConfigProfile()
    {
        GameObject obj = null;

        obj = gf.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
        expText = obj.GetComponent<SpriteText>();
        expText.Text = GameManager.Instance.Player.Money.ToString("N0");

        obj = gf.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
        nameText = obj.GetComponent<SpriteText>();
        nameText.Text = GameManager.Instance.Player.Name;
  
        obj = gf.transform.FindChild("UICommonLayer/UITextLayer/UITitleText").gameObject;
        m_titleText = obj.GetComponent<SpriteText>();
    }

    /// <summary>
    /// Each label is checked for null because this can run before the Config methods have found
    /// them, for example from a deferred Invoke or from a base-class call.
    /// </summary>
    public override void SyncProfileDetails()
    {
        if( expText != null )
        {
            expText.Text = GameManager.Instance.Player.Money.ToString("N0");
        }
        
        if( nameText != null )
        {
            nameText.Text = GameManager.Instance.Player.Name;
        }
        
        if( m_nameText != null )
        {
            m_nameText.Text = GameManager.Instance.Player.Name;
        }
    }

    /// <summary>
    /// Wires the back arrow to OnBack, hides the unused right arrow, and binds the four tab toggles
    /// to their tab handlers by method name.
    /// </summary>
    private void ConfigButtons()
    {
        GameObject obj = null;
        UIButton createButton = null;

        obj = gf.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
        createButton = obj.GetComponent<UIButton>();
        createButton.scriptWithMethodToInvoke = this;
        createButton.methodToInvoke = "OnBack";
        m_backGO = obj;
        
        obj = gf.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
        createButton = obj.GetComponent<UIButton>();
        createButton.Hide(true);
        
        obj = gf.transform.FindChild("UIButtonLayer/UIAudioBtn").gameObject;
        m_audioBtn = obj.GetComponent<UIStateToggleBtn>();
        m_audioBtn.scriptWithMethodToInvoke = this;
        m_audioBtn.methodToInvoke = "OnAudioSettings";
        
        obj = gf.transform.FindChild("UIButtonLayer/UIGameProfilesBtn").gameObject;
        m_profileBtn = obj.GetComponent<UIStateToggleBtn>();
        m_profileBtn.scriptWithMethodToInvoke = this;
        m_profileBtn.methodToInvoke = "OnProfile";

        obj = gf.transform.FindChild("UIButtonLayer/UIGameSettingsBtn").gameObject;
        m_gameBtn = obj.GetComponent<UIStateToggleBtn>();
        m_gameBtn.scriptWithMethodToInvoke = this;
        m_gameBtn.methodToInvoke = "OnGameSettings";
        
		obj = gf.transform.FindChild("UIButtonLayer/UILanguageBtn").gameObject;
		m_languageBtn = obj.GetComponent<UIStateToggleBtn>();
		m_languageBtn.scriptWithMethodToInvoke = this;
		m_languageBtn.methodToInvoke = "OnLanguageSelection";
    }

    /// <summary>
    /// Builds the gesture selectors for the game panel, then registers the controller links for the
    /// back arrow, the tabs and every game option. Each selector's label order must match the
    /// numeric order of the enum its handler casts to, because SetCurrentIndex and the handlers
    /// both use the raw enum value as the index.
    /// </summary>
    private void ConfigGameSettings()
    {
        GameObject obj = null;
        UIButtonGesture doubleState = null;
        UIButton createButton = null;

        obj = m_gameSettings.transform.FindChild("UIOptionsLayer/UICameraMid").gameObject;
        doubleState = obj.GetComponent<UIButtonGesture>();

        // Four camera states are added, indices 0 to 3, which must agree with the % 4 wrap in
        // OnCameraModeChange.
        for (int i = 0 ; i < 4 ; i++)
        {
            eCameraMode mode = (eCameraMode)i;
            doubleState.AddState(mode.ToString().ToUpper());
        }
        doubleState.scriptTocall = this;
        doubleState.methodTocall = "OnCameraModeChange";
        doubleState.SetCurrentIndex((int)GAME_SETTINGS.CameraMode);

        GameObject cameraGO = obj;

        obj = m_gameSettings.transform.FindChild("UIOptionsLayer/UIDifficultyMid").gameObject;
        doubleState = obj.GetComponent<UIButtonGesture>();
        
        // Three difficulty states, matched by the % 3 wrap in OnDifficultyChange.
        for (int i = 0 ; i < 3 ; i++)
        {
            eGameDifficulty difficulty = (eGameDifficulty)i;
            doubleState.AddState(difficulty.ToString().ToUpper());
        }

        doubleState.scriptTocall = this;
        doubleState.methodTocall = "OnDifficultyChange";
        doubleState.SetCurrentIndex( (int)GAME_SETTINGS.GameDifficulty );

        GameObject difficultyGO = obj;

        obj = m_gameSettings.transform.FindChild("UIOptionsLayer/UISensitivityMid").gameObject;
        doubleState = obj.GetComponent<UIButtonGesture>();
        
        // The loop runs up to the enum's qty member, so the label count follows the enum, as does
        // the wrap in OnSensitivityChange.
        for (int i = 0 ; i < (int)eSensitivitySettings.qty ; i++)
        {
            eSensitivitySettings sensitivity = (eSensitivitySettings)i;
            doubleState.AddState(sensitivity.ToString().ToUpper());
        }

        doubleState.scriptTocall = this;
        doubleState.methodTocall = "OnSensitivityChange";
        doubleState.SetCurrentIndex( (int)GAME_SETTINGS.SensitivitySettings );
        
        GameObject sensitivityGO = obj;

        obj = m_gameSettings.transform.FindChild("UIOptionsLayer/UIStabilizationMid").gameObject;
        doubleState = obj.GetComponent<UIButtonGesture>();
        
        // Label 0 is disabled and label 1 is enabled. Index 1 therefore has to be
        // eActiveState.enabled for the shown label and the stored value to agree.
        doubleState.AddState( eActiveState.disabled.ToString().ToUpper() );
        doubleState.AddState( eActiveState.enabled.ToString().ToUpper() );
        doubleState.scriptTocall = this;
        doubleState.methodTocall = "OnStabilizationChange";
        doubleState.SetCurrentIndex( (int)GAME_SETTINGS.StabilityState );
        
        GameObject stabilityGO = obj;

        obj = m_gameSettings.transform.FindChild("UIOptionsLayer/UISteeringMid").gameObject;
        doubleState = obj.GetComponent<UIButtonGesture>();
        
        doubleState.AddState( eSteeringType.accelerometer.ToString().ToUpper() );
        doubleState.AddState( eSteeringType.virtual_wheel.ToString().ToUpper() );

        doubleState.scriptTocall = this;
        doubleState.methodTocall = "OnSteeringChange";
		doubleState.SetCurrentIndex( (int)GAME_SETTINGS.SteeringType );

        GameObject steeringGO = obj;

        obj = m_gameSettings.transform.FindChild("UIOptionsLayer/UIUnitsMid").gameObject;
        doubleState = obj.GetComponent<UIButtonGesture>();
        
        doubleState.AddState( eSpeedUnit.mph.ToString().ToUpper() );
        doubleState.AddState( eSpeedUnit.kph.ToString().ToUpper() );
        
        doubleState.scriptTocall = this;
        doubleState.methodTocall = "OnUnitChange";
        doubleState.SetCurrentIndex( (int)GAME_SETTINGS.UnitType );

        GameObject unitGO = obj;

        obj = m_gameSettings.transform.FindChild("UILeaderboardsLayer/UIAutoSubmitMid").gameObject;
        doubleState = obj.GetComponent<UIButtonGesture>();
        
        doubleState.AddState( eActiveState.disabled.ToString().ToUpper() );
        doubleState.AddState( eActiveState.enabled.ToString().ToUpper() );
        doubleState.scriptTocall = this;
        doubleState.methodTocall = "OnLBAutoModeChange";
        doubleState.SetCurrentIndex( (int)GAME_SETTINGS.LBAutoMode );

        GameObject autoGO = obj;
        
        obj = m_gameSettings.transform.FindChild("UILeaderboardsLayer/UILeaderboardDefaultMid").gameObject;
        doubleState = obj.GetComponent<UIButtonGesture>();
        
        doubleState.AddState( eLBType.local.ToString().ToUpper() );
        doubleState.AddState( eLBType.online.ToString().ToUpper() );
        doubleState.scriptTocall = this;
        doubleState.methodTocall = "OnLBTypeChange";
        doubleState.SetCurrentIndex( (int)GAME_SETTINGS.LBDefaultMode );

        GameObject lbGO = obj;
        GameObject lbLayer = m_gameSettings.transform.FindChild("UILeaderboardsLayer").gameObject;
        // SwitchToGameSettings hides this layer again, because activating the panel recursively
        // would turn it back on.
        lbLayer.SetActive(false);

        obj = m_gameSettings.transform.FindChild("UIHowToPlayBtn").gameObject;
        createButton = obj.GetComponent<UIButton>();
        createButton.scriptWithMethodToInvoke = this;
        createButton.methodToInvoke = "OnHowtoPlay";

        GameObject howToGO = obj;

        obj = m_gameSettings.transform.FindChild("UIOurGamesBtn").gameObject;
        createButton = obj.GetComponent<UIButton>();
        createButton.scriptWithMethodToInvoke = this;
        createButton.methodToInvoke = "OnOurGames";
        
        GameObject ourGamesGO = obj;

		// The external "our games" link is removed on Amazon and Google TV.
		if(RREtcetera.IsAmazonTV() || RREtcetera.IsGoogleTV())
        {
			ourGamesGO.SetActive(false);
		}

        // AUDIO
        
        GameObject crowdGO = m_audioSettings.transform.FindChild("UIAudioLayer/UICrowdOpt").gameObject;
        
        // PROFILE
        
        GameObject resetGO = m_profileManager.transform.FindChild("UIGameProgressLayer/UIResetBtn").gameObject;

        // LANGUAGE

        GameObject langENGO     = m_languageSettings.transform.FindChild("EN").gameObject;
        // Language buttons from the language panel are looked up here only so they can serve as
        // nav targets. ConfigLanguage wires their callbacks.
        GameObject langFRGO     = m_languageSettings.transform.FindChild("FR").gameObject;
		GameObject langZHGO		= m_languageSettings.transform.FindChild("ZH").gameObject;

        GameObject adGO         = m_audioSettings.transform.FindChild("UIAudioLayer/UIBOVSoundOpt").gameObject;
        GameObject soundsGO     = m_audioSettings.transform.FindChild("UIVolumeLayer/UIEngineSoundSlider").gameObject;
		GameObject twitterGO    = m_profileManager.transform.FindChild("UIEditProfileLayer/UITwitterBtn").gameObject;
		GameObject emailGO      = m_profileManager.transform.FindChild("UIEditProfileLayer/UIEmailBtn").gameObject;
        
        // IAP
        
        GameObject restoreGO = m_profileManager.transform.FindChild("UIGameProgressLayer/UIRestoreBtn").gameObject;

        // Judging by the "RIGHT" notes and the tab row, the four arrays are the left, right, up
        // and down neighbours, followed by the callback for OK. Several entries in one direction
        // list alternatives for that move.
        AddNavButton( m_backGO,                                         null,
                     new GameObject[] { m_useOwnMusic, langZHGO, adGO, difficultyGO, twitterGO, restoreGO, resetGO },
                     new GameObject[] { m_useOwnMusic, langZHGO, soundsGO, difficultyGO, twitterGO, emailGO},
                                                     null,  "OnBack" );


        // AUDIO
        
        AddNavButton( m_useOwnMusic,
                                        new GameObject[] { soundsGO },
                                        null,
                     new GameObject[] { adGO },
                                        new GameObject[] { m_backGO },
                                        "OnListenToOwnMusic" );

        // TABS
        // GAME
        AddNavButton( m_gameBtn.gameObject,
                                        null,
                                        new GameObject[] { m_audioBtn.gameObject },
                                        null,
                                        new GameObject[]{ lbGO, howToGO },
                                        "OnGameSettings" );
        // AUDIO
        AddNavButton( m_audioBtn.gameObject,
                                        new GameObject[] { m_gameBtn.gameObject },
                                        new GameObject[] { m_profileBtn.gameObject },
                                        null,
                                        new GameObject[] { crowdGO },
                                        "OnAudioSettings" );
        // PROFILE
        AddNavButton( m_profileBtn.gameObject,
                                        new GameObject[] { m_audioBtn.gameObject },
						                new GameObject[] { m_languageBtn.gameObject },
                                        null,
                                        new GameObject[]{ resetGO },
                                        "OnProfile" );

		// LANGUAGE
		AddNavButton( m_languageBtn.gameObject,
										new GameObject[] { m_profileBtn.gameObject },
										null,
										null,
										new GameObject[]{ langENGO, langFRGO },
										"OnLanguageSelection" );

		// lbGO and autoGO sit in the hidden leaderboard layer. The tabs and options that point
		// down or right to them also list howToGO as a second target.
		AddNavButton( lbGO,
		                                new GameObject[] { steeringGO },
		                                null,
		                                new GameObject[] { m_gameBtn.gameObject },
		                                new GameObject[] { autoGO },
		                                "OnLBTypeChange" );
		AddNavButton( autoGO,
                                        new GameObject[] { sensitivityGO },
                                        null,
                     new GameObject[] { lbGO },
                                        new GameObject[] { howToGO },
                                        "OnLBAutoModeChange" );
        AddNavButton( howToGO,
                                        new GameObject[] { cameraGO },
                                        null,
                     new GameObject[] { autoGO, m_gameBtn.gameObject },
                     new GameObject[] { ourGamesGO, m_backGO },
                                        "OnHowtoPlay" );

		AddNavButton( ourGamesGO,
										new GameObject[] { difficultyGO },
										null,
                     new GameObject[] { howToGO },
                     new GameObject[] { m_backGO },
										"OnOurGames" );

        // GAME OPTIONS
        AddNavButton( steeringGO,
                     new GameObject[] { m_backGO },
                     new GameObject[] { lbGO, howToGO },
                     new GameObject[] { m_gameBtn.gameObject },
                     new GameObject[] { sensitivityGO },
                                        "OnSteeringChange" );

        AddNavButton( sensitivityGO,
                     new GameObject[] { m_backGO },
                     new GameObject[] { autoGO, howToGO },
                     new GameObject[] { steeringGO },
                     new GameObject[] { unitGO },
                                        "OnSensitivityChange" );
        AddNavButton( unitGO,
                     new GameObject[] { m_backGO },
                     new GameObject[] { autoGO, howToGO },
                     new GameObject[] { sensitivityGO },
                     new GameObject[] { cameraGO },
                                        "OnUnitChange" );
        AddNavButton( cameraGO,
                     new GameObject[] { m_backGO },
                     new GameObject[] { howToGO },  // RIGHT
                     new GameObject[] { unitGO },
                     new GameObject[] { stabilityGO },
                                        "OnCameraModeChange" );

        AddNavButton( stabilityGO,
                     new GameObject[] { m_backGO },
                     new GameObject[] { howToGO },   // RIGHT
                     new GameObject[] { cameraGO },
                     new GameObject[] { difficultyGO },
                                        "OnStabilizationChange" );
        AddNavButton( difficultyGO,
                     new GameObject[] { m_backGO },
                     new GameObject[] { ourGamesGO, howToGO },   // RIGHT
                     new GameObject[] { stabilityGO },
                     new GameObject[] { m_backGO },
                                        "OnDifficultyChange" );
    }

    /// <summary>
    /// Builds the two audio toggles, wires the use-own-music button and loads the three volume
    /// sliders from GAME_SETTINGS, then registers their controller links.
    /// </summary>
    private void ConfigAudioSettings()
    {
        GameObject obj = null;
        UIButtonGesture doubleState = null;
        UISliderExtention sliderExt = null;

        obj = m_audioSettings.transform.FindChild("UIAudioLayer/UIBOVSoundOpt").gameObject;
        doubleState = obj.GetComponent<UIButtonGesture>();

        doubleState.AddState( eActiveState.disabled.ToString().ToUpper() );
        doubleState.AddState( eActiveState.enabled.ToString().ToUpper() );
        doubleState.scriptTocall = this;
        doubleState.methodTocall = "OnBOVFxChange";
        // SetCurrentIndex takes the stored eActiveState as an int, so label 0 must stay disabled
        // and label 1 enabled.
        doubleState.SetCurrentIndex( (int)GAME_SETTINGS.BOVSound );

        GameObject adGO = obj;

        obj = m_audioSettings.transform.FindChild("UIAudioLayer/UICrowdOpt").gameObject;
        doubleState = obj.GetComponent<UIButtonGesture>();

        doubleState.AddState( eActiveState.disabled.ToString().ToUpper() );
        doubleState.AddState( eActiveState.enabled.ToString().ToUpper() );
        doubleState.scriptTocall = this;
        doubleState.methodTocall = "OnCrowdChange";
        doubleState.SetCurrentIndex( (int)GAME_SETTINGS.CrowSound );

        GameObject crowdGO = obj;

        obj = m_audioSettings.transform.FindChild("UIAudioLayer/UIUseOwnMusicBtn").gameObject;
        m_useOwnMusic = obj;
        stateBtn = obj.GetComponent<UIStateToggleBtn>();
        toggleBtn = obj.GetComponent<UIToggleExtension>();
        stateBtn.scriptWithMethodToInvoke = this;
        stateBtn.methodToInvoke = "OnListenToOwnMusic";

        // AUDIO SETTINGS
        obj = m_audioSettings.transform.FindChild("UIVolumeLayer/UIEngineSoundSlider").gameObject;
        sliderExt = obj.GetComponent<UISliderExtention>();
        sliderExt.ScriptTocall = this;
        // CallbackOnRelease means the handler runs once, when the slider is let go, rather than on
        // every drag step.
        sliderExt.CallbackOnRelease = "OnEngineFXValueChange";
        // Both defaultValue and Value are set from the saved volume, so the slider opens on the
        // stored level.
        sliderExt.Slider.defaultValue = GAME_SETTINGS.EngineFxValue;
        sliderExt.Slider.Value = GAME_SETTINGS.EngineFxValue;

        GameObject engineGO     = obj;

        obj = m_audioSettings.transform.FindChild("UIVolumeLayer/UIMusicSlider").gameObject;
        sliderExt = obj.GetComponent<UISliderExtention>();
        sliderExt.ScriptTocall = this;
        sliderExt.CallbackOnRelease = "OnMusicValueChange";
        sliderExt.Slider.defaultValue = GAME_SETTINGS.MusicVolume;
        sliderExt.Slider.Value = GAME_SETTINGS.MusicVolume;

        GameObject musicGO      = obj;

        obj = m_audioSettings.transform.FindChild("UIVolumeLayer/UISoundFXSlider").gameObject;
        sliderExt = obj.GetComponent<UISliderExtention>();
        sliderExt.ScriptTocall = this;
        sliderExt.CallbackOnRelease = "OnSoundFXValueChange";
        sliderExt.Slider.defaultValue = GAME_SETTINGS.SoundFxVolume;
        sliderExt.Slider.Value = GAME_SETTINGS.SoundFxVolume;

        GameObject soundFxsGO   = obj;
        
        // The back arrow is registered again with the engine slider above it, which gives it an up
        // link inside the audio panel.
        AddNavButton( m_backGO,
                                        null,
                                        null,
                     new GameObject[] { engineGO },
                     null,
                                        "OnBack" );
        AddNavButton( crowdGO,
                     new GameObject[] { musicGO },
                                        null,
                     new GameObject[] { m_audioBtn.gameObject },
                     new GameObject[] { adGO },
                                        "OnCrowdChange" );
        AddNavButton( adGO,
                     new GameObject[] { soundFxsGO },
                                        null,
                     new GameObject[] { crowdGO },
                     new GameObject[] { m_backGO },
                                        "OnBOVFxChange" );

        AddNavButton( musicGO,
                                        null,
                     new GameObject[] { adGO },
                     new GameObject[] { m_audioBtn.gameObject },
                     new GameObject[] { soundFxsGO },
                                        "OnMusicValueChange" );

        AddNavButton( soundFxsGO,
                                        null,
                     new GameObject[] { adGO },
                     new GameObject[] { musicGO },
                     new GameObject[] { engineGO },
                                        "OnSoundFXValueChange" );

        AddNavButton( engineGO,
                                        null,
                                        null,
                     new GameObject[] { soundFxsGO },
                     new GameObject[] { m_backGO },
                                        "OnEngineFXValueChange" );
    }

    /// <summary>
    /// Wires the profile buttons, hides the social buttons when their plugin is off or on TV,
    /// registers controller links and fills the name, email and connection labels.
    /// </summary>
    private void ConfigProfileManager()
    {
        UIButton createButton = null;

        // PROFILE SETTINGS
        GameObject emailBtn     = m_profileManager.transform.FindChild("UIEditProfileLayer/UIEmailBtn").gameObject;
        
        createButton    = emailBtn.GetComponent<UIButton>();
        createButton.scriptWithMethodToInvoke = this;
        createButton.methodToInvoke = "OnEmail";

        GameObject faceBookBtn  = m_profileManager.transform.FindChild("UIEditProfileLayer/UIFacebookBtn").gameObject;
        createButton   = faceBookBtn.GetComponent<UIButton>();
        createButton.scriptWithMethodToInvoke = this;
        createButton.methodToInvoke = "OnFaceBook";

        _uiFacebookBtn = faceBookBtn;

        if (!PluginDatabase.Instance.FacebookEnabled || isTV)
        {
            _uiFacebookBtn.SetActive(false);
        }

        GameObject nameBtn      = m_profileManager.transform.FindChild("UIEditProfileLayer/UINameBtn").gameObject;
        createButton    = nameBtn.GetComponent<UIButton>();
        createButton.scriptWithMethodToInvoke = this;
        createButton.methodToInvoke = "OnNameChange";
        
        GameObject twitterGO    = m_profileManager.transform.FindChild("UIEditProfileLayer/UITwitterBtn").gameObject;
        createButton    = twitterGO.GetComponent<UIButton>();
        createButton.scriptWithMethodToInvoke = this;
        createButton.methodToInvoke = "OnTwitter";

        if (!PluginDatabase.Instance.TwitterEnabled || isTV)
        {
            createButton.Hide(true);
        }
        
        _uiTwitterBtn = twitterGO;
        
        GameObject restProfile  = m_profileManager.transform.FindChild("UIGameProgressLayer/UIResetBtn").gameObject;
        createButton    = restProfile.GetComponent<UIButton>();
        createButton.scriptWithMethodToInvoke = this;
        createButton.methodToInvoke = "OnRestProfile";

		GameObject restore = m_restore = m_profileManager.transform.FindChild( "UIGameProgressLayer/UIRestoreBtn" ).gameObject;
		createButton = restore.GetComponent<UIButton>();
		createButton.scriptWithMethodToInvoke = this;
		createButton.methodToInvoke = "OnRestorePurchases";

        AddNavButton( m_backGO,
                                        null,
                                        null,
                     new GameObject[] { _uiTwitterBtn, emailBtn },
                                        null,
                                        "OnBack" );

        AddNavButton( emailBtn,
                     new GameObject[] { m_backGO },
                     new GameObject[] { restore, restProfile },
                     new GameObject[] { nameBtn },
                     new GameObject[] { _uiFacebookBtn, _uiTwitterBtn, m_backGO },
                                        "OnEmail" );
        AddNavButton( _uiFacebookBtn,
                     new GameObject[] { m_backGO },
                     new GameObject[] { restore },
                     new GameObject[] { emailBtn },
                     new GameObject[] { _uiTwitterBtn },
                                        "OnFaceBook" );

        AddNavButton( nameBtn,
                     new GameObject[] { m_backGO },
                     new GameObject[] { restore, restProfile },
						new GameObject[] { m_profileBtn.gameObject },
                     new GameObject[] { emailBtn },
                                        "OnNameChange" );

        AddNavButton( _uiTwitterBtn,
                     new GameObject[] { m_backGO },
                     new GameObject[] { restore, restProfile },
                     new GameObject[] { _uiFacebookBtn, emailBtn },
                     new GameObject[] { m_backGO },
                                        "OnTwitter" );

        AddNavButton( restProfile,
                     new GameObject[] { restore },
                                        null,
                     new GameObject[] { m_profileBtn.gameObject },
                     new GameObject[] { m_backGO },
                                        "OnRestProfile" );

        AddNavButton( restore,
                     new GameObject[] { _uiTwitterBtn, m_backGO },
                     new GameObject[] { restProfile },			// --> RIGHT
                     new GameObject[] { m_profileBtn.gameObject },
                     new GameObject[] { m_backGO },
                                        "OnRestorePurchases" );

        m_emailId               = m_profileManager.transform.FindChild("UIEditProfileLayer/UITextLayer/UIEmailAddText").gameObject.GetComponent<SpriteText>();
        m_fbStatus              = m_profileManager.transform.FindChild("UIEditProfileLayer/UITextLayer/UIFBStatusText").gameObject.GetComponent<SpriteText>();
        m_nameText              = m_profileManager.transform.FindChild("UIEditProfileLayer/UITextLayer/UINameText").gameObject.GetComponent<SpriteText>();
        m_twStatus              = m_profileManager.transform.FindChild("UIEditProfileLayer/UITextLayer/UITWStatusText").gameObject.GetComponent<SpriteText>();

        // The name is shown uppercased here. SyncProfileDetails later writes it without ToUpper.
        m_nameText.Text         = GameManager.Instance.Player.Name.ToUpper();
        
        string temp = GameManager.Instance.Player.Email.ToUpper();
        
        // An empty email shows the localized hint. Longer than 26 characters is cut and given
        // "...": a 30-character address becomes 26 characters plus "...", 29 in all.
        if(temp == string.Empty)
        {
            temp = Language.Get("profile_email_info");
        }else
        if(temp.Length > 26)
        {
            temp = temp.Substring(0,26);
            temp += "...";
        }
        
        m_emailId.Text          = temp;
        m_fbStatus.Text         = Language.Get("text_not_connected");
        
        // With a valid Facebook session, the status reads connected and the email lookup starts,
        // and its result arrives in facebookEmailRetrieved.
        if( RRPlugins.GetInstance().Facebook.IsSessionValid() )
        {
            m_fbStatus.Text = Language.Get("text_connected");
            RRPlugins.GetInstance().Facebook.RetrieveFacebookEmail();
        }
        
        m_twStatus.Text         = Language.Get("text_not_connected");
        
        if( RRPlugins.GetInstance().Twitter.IsLoggedIn() )
        {
            m_twStatus.Text = Language.Get("text_connected");
        }
        
        if (!PluginDatabase.Instance.TwitterEnabled || isTV)
        {
            m_twStatus.Hide(true);
        }

        UpdateProfile();
    }

    /// <summary>
    /// Binds each language toggle to its SwitchTo* method and links the language grid for the
    /// controller.
    /// </summary>
    private void ConfigLanguage()
    {
        GameObject langRUGO		= m_languageSettings.transform.FindChild("RU").gameObject;
        UIStateToggleBtn state  = langRUGO.GetComponent<UIStateToggleBtn>();
        state.scriptWithMethodToInvoke = this;
        state.methodToInvoke = "SwitchToRussian";

        GameObject langZHGO = m_languageSettings.transform.FindChild( "ZH" ).gameObject;
        state = langZHGO.GetComponent<UIStateToggleBtn>();
        state.scriptWithMethodToInvoke = this;
        state.methodToInvoke = "SwitchToChinese";
        
        GameObject langDEGO     = m_languageSettings.transform.FindChild("DE").gameObject;
        state   = langDEGO.GetComponent<UIStateToggleBtn>();
        state.scriptWithMethodToInvoke = this;
        state.methodToInvoke = "SwitchToDutch";
        
        GameObject langENGO     = m_languageSettings.transform.FindChild("EN").gameObject;
        state   = langENGO.GetComponent<UIStateToggleBtn>();
        state.scriptWithMethodToInvoke = this;
        state.methodToInvoke = "SwitchToEnglish";
        
        GameObject langESGO     = m_languageSettings.transform.FindChild("ES").gameObject;
        state   = langESGO.GetComponent<UIStateToggleBtn>();
        state.scriptWithMethodToInvoke = this;
        state.methodToInvoke = "SwitchToEspano";
        
        GameObject langFRGO     = m_languageSettings.transform.FindChild("FR").gameObject;
        state   = langFRGO.GetComponent<UIStateToggleBtn>();
        state.scriptWithMethodToInvoke = this;
        state.methodToInvoke = "SwitchToFrench";
        
        GameObject langITGO     = m_languageSettings.transform.FindChild("IT").gameObject;
        state   = langITGO.GetComponent<UIStateToggleBtn>();
        state.scriptWithMethodToInvoke = this;
        state.methodToInvoke = "SwitchToItalian";
        
        GameObject langJAGO     = m_languageSettings.transform.FindChild("JA").gameObject;
        state   = langJAGO.GetComponent<UIStateToggleBtn>();
        state.scriptWithMethodToInvoke = this;
        state.methodToInvoke = "SwitchToJap";
        
        GameObject langKOGO     = m_languageSettings.transform.FindChild("KO").gameObject;
        state   = langKOGO.GetComponent<UIStateToggleBtn>();
        state.scriptWithMethodToInvoke = this;
        state.methodToInvoke = "SwitchToKorean";

        GameObject langPTGO     = m_languageSettings.transform.FindChild("PT").gameObject;
        state   = langPTGO.GetComponent<UIStateToggleBtn>();
        state.scriptWithMethodToInvoke = this;
        state.methodToInvoke = "SwitchToPortugues";

        AddNavButton(   m_backGO,
                                null,
                                null,
                                new GameObject[] { langZHGO },
                                null,
                                        "OnBack" );
        AddNavButton(   langENGO,
                        new GameObject[] { m_backGO },
                        new GameObject[] { langFRGO },
                        new GameObject[] { m_languageBtn.gameObject },
                        new GameObject[] { langDEGO },
                                        "SwitchToEnglish" );

        AddNavButton(   langFRGO,
                        new GameObject[] { langENGO },
                                null,
                        new GameObject[] { m_languageBtn.gameObject },
                        new GameObject[] { langESGO },
                                        "SwitchToFrench" );

        AddNavButton(   langESGO,
                        new GameObject[] { langDEGO },
                                null,
                        new GameObject[] { langFRGO },
                        new GameObject[] { langRUGO },
                                        "SwitchToEspano" );

        AddNavButton(   langDEGO,
                        new GameObject[] { m_backGO },
                        new GameObject[] { langESGO },
                        new GameObject[] { langENGO },
                        new GameObject[] { langITGO },
                                        "SwitchToDutch" );

        AddNavButton(   langRUGO,
                        new GameObject[] { langITGO },
                                        null,
                        new GameObject[] { langESGO },
                        new GameObject[] { langKOGO },
                                        "SwitchToRussian" );

        AddNavButton(   langITGO,
                        new GameObject[] { m_backGO },
                        new GameObject[] { langRUGO },
                        new GameObject[] { langDEGO },
                        new GameObject[] { langPTGO },
                                        "SwitchToItalian" );

        AddNavButton(   langKOGO,
                        new GameObject[] { langPTGO },
                                null,
                        new GameObject[] { langRUGO },
                        new GameObject[] { langJAGO },
                                        "SwitchToKorean" );

        AddNavButton(   langPTGO,
                        new GameObject[] { m_backGO },
                        new GameObject[] { langKOGO },
                        new GameObject[] { langITGO },
                        new GameObject[] { langZHGO },
                                        "SwitchToPortugues" );

        AddNavButton(   langZHGO,
                        new GameObject[] { m_backGO },
                        new GameObject[] { langJAGO },
                        new GameObject[] { langPTGO },
                        new GameObject[] { m_backGO },
                                        "SwitchToChinese" );

        AddNavButton(   langJAGO,
                        new GameObject[] { langZHGO },
                                null,
                        new GameObject[] { langKOGO },
                        new GameObject[] { m_backGO },
                                        "SwitchToJap" );

		// The child name must equal the LanguageCode name of the current language. The toggle ends
		// this method OFF, and SwitchToLanguageSelection turns it ON when the tab opens.
		GameObject curLang = m_languageSettings.transform.FindChild( Language.CurrentLanguage().ToString() ).gameObject;
		UIStateToggleBtn btncurLang = curLang.GetComponent<UIStateToggleBtn>();
		btncurLang.SetToggleState( "ON" );
		btncurLang.SetToggleState( "OFF" );
    }
    
    /// <summary>
    /// An open query popup is closed first, so Back dismisses the dialog instead of leaving. If
    /// navigation is blocked, only the locked sound plays.
    /// </summary>
    private void OnBack()
    {
		if( PopUpController.INSTANCE.IsPopupActive() && PopUpController.INSTANCE.currentPopUp == PopupType.QueryPopUp )
		{
			PopUpController.INSTANCE.OnDone();
		}
		else if( CanBeActiveNav())
		{
	        PlaySoundById( UISound.BACK_SOUND );
	        StartCoroutine( LoadLevelByName( eGameState.gamestate_main_menu ) );
		}
		else
		{
			PlaySoundById( UISound.LOCKED_UPGRADE );
		}
    }

    private void OnContinue()
    {
        PlaySoundById( UISound.SELECTION_SOUND );

        StartCoroutine( LoadLevelByName( eGameState.gamestate_main_menu ) );
    }
    
    /// <summary>
    /// The panel is rebuilt only when the tab actually changes. SyncTabs always runs so all four
    /// tab toggles match m_currentState, even when the pressed tab was already active.
    /// </summary>
    private void OnAudioSettings()
    {
        PlaySoundById( UISound.NAVIGATION_SOUND ); 

        if (m_currentState != eOptionState.AudioSettingsState)
        {
            SyncSettingsState(eOptionState.AudioSettingsState);
        }
        
        SyncTabs();
    }
    
    private void OnProfile()
    {
        PlaySoundById( UISound.NAVIGATION_SOUND );

        if (m_currentState != eOptionState.ProfileState)
        {
            SyncSettingsState(eOptionState.ProfileState);
        }
        
        SyncTabs();
    }

    private void OnGameSettings()
    {
        PlaySoundById( UISound.NAVIGATION_SOUND );
        
        if (m_currentState != eOptionState.GameSettingsState)
        {
            SyncSettingsState(eOptionState.GameSettingsState);
        }
        
        SyncTabs();
    }

    private void OnLanguageSelection()
    {
        PlaySoundById( UISound.NAVIGATION_SOUND );
        
        if (m_currentState != eOptionState.LanguageState)
        {
            SyncSettingsState(eOptionState.LanguageState);
        }

        SyncTabs();
    }
    
    /// <summary>
    /// Each check skips a tab button that is still unset, so this is harmless before ConfigButtons
    /// has run.
    /// </summary>
    private void SyncTabs()
    {
        if (m_audioBtn != null)
        {
            m_audioBtn.SetToggleState(m_currentState == eOptionState.AudioSettingsState ? "ON" : "OFF");
        }
        
        if (m_profileBtn != null)
        {
            m_profileBtn.SetToggleState(m_currentState == eOptionState.ProfileState ? "ON" : "OFF");
        }
        
        if (m_gameBtn != null)
        {
            m_gameBtn.SetToggleState(m_currentState == eOptionState.GameSettingsState ? "ON" : "OFF");
        }
        
        if (m_languageBtn != null)
        {
            m_languageBtn.SetToggleState(m_currentState == eOptionState.LanguageState ? "ON" : "OFF");
        }
    }

    /// <summary>
    /// The parameterless overload runs on a tap or an OK press. It moves to the next camera mode
    /// and wraps: index 3 gives (3 + 1) % 4 = 0.
    /// </summary>
    private void OnCameraModeChange()
    {
        int index = (int)GAME_SETTINGS.CameraMode;
        int resIndex = (index + 1) % 4;

        OnCameraModeChange(resIndex);
    }
    
    /// <summary>
    /// Stores the new mode and logs it under the main settings analytics tag.
    /// </summary>
    private void OnCameraModeChange(int index)
    {
        PlaySoundById( UISound.TOGGLE_SOUND ); 

        GAME_SETTINGS.CameraMode = (eCameraMode) index;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.CameraMode.ToString(), GAME_SETTINGS.CameraMode.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Main.ToString(), attributes );
    }

    /// <summary>
    /// Cycles difficulty through three values: 2 becomes (2 + 1) % 3 = 0, back to the first
    /// difficulty.
    /// </summary>
    private void OnDifficultyChange()
    {
        int index = (int)GAME_SETTINGS.GameDifficulty;
        int resIndex = (index + 1) % 3;

        OnDifficultyChange(resIndex);
    }
    
    private void OnDifficultyChange(int index)
    {
        PlaySoundById( UISound.TOGGLE_SOUND ); 

        GAME_SETTINGS.GameDifficulty = (eGameDifficulty) index;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.DifficultySettings.ToString(), GAME_SETTINGS.GameDifficulty.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Main.ToString(), attributes );
    }

    private void OnSensitivityChange()
    {
        int index = (int)GAME_SETTINGS.SensitivitySettings;
        // The wrap uses the qty member, so a new sensitivity value needs no change here, only a
        // matching label in ConfigGameSettings.
        int resIndex = (index + 1) % (int)eSensitivitySettings.qty;

        OnSensitivityChange(resIndex);
    }
    
    private void OnSensitivityChange(int index)
    {
        PlaySoundById(UISound.TOGGLE_SOUND); 
        GAME_SETTINGS.SensitivitySettings = (eSensitivitySettings)index;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.SteeringSensitivity.ToString(), GAME_SETTINGS.SensitivitySettings.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Main.ToString(), attributes );
    }

    /// <summary>
    /// Flips between the two eActiveState values: 0 becomes 1, and 1 becomes (1 + 1) % 2 = 0.
    /// </summary>
    private void OnStabilizationChange()
    {
        int index = (int)GAME_SETTINGS.StabilityState;
        int resIndex = (index + 1) % 2;

        OnStabilizationChange(resIndex);
    }
    
    private void OnStabilizationChange(int index)
    {
        PlaySoundById( UISound.TOGGLE_SOUND ); 

        GAME_SETTINGS.StabilityState = (eActiveState) index;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.StabilizationSettings.ToString(), GAME_SETTINGS.StabilityState.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Main.ToString(), attributes );
    }

    private void OnSteeringChange()
    {
        int index = (int)GAME_SETTINGS.SteeringType;
        int resIndex = (index + 1) % (int)eSteeringType.qty;

        OnSteeringChange(resIndex);
    }
    
    private void OnSteeringChange(int index)
    {
        PlaySoundById( UISound.TOGGLE_SOUND ); 

        GAME_SETTINGS.SteeringType = (eSteeringType) index;
        // Setting ResetUILayout to 1 marks the driving UI layout to be reset, because the controls
        // change with the steering type.
        GAME_SETTINGS.ResetUILayout = 1;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.SteeringType.ToString(), GAME_SETTINGS.SteeringType.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Main.ToString(), attributes );
    }

    private void OnUnitChange()
    {
        int index = (int)GAME_SETTINGS.UnitType;
        int resIndex = (index + 1) % (int)eSpeedUnit.qty;
        
        OnUnitChange(resIndex);
    }
    
    private void OnUnitChange(int index)
    {
        PlaySoundById( UISound.TOGGLE_SOUND ); 

        GAME_SETTINGS.UnitType = (eSpeedUnit) index;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.UnitType.ToString(), GAME_SETTINGS.UnitType.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Main.ToString(), attributes );
    }

    private void OnLBAutoModeChange()
    {
        int index = (int)GAME_SETTINGS.LBAutoMode;
        int resIndex = (index + 1) % 2;

        OnLBAutoModeChange(resIndex);
    }
    
    private void OnLBAutoModeChange(int index)
    {
        PlaySoundById( UISound.TOGGLE_SOUND ); 

        GAME_SETTINGS.LBAutoMode = (eActiveState) index;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.AutoSubmitState.ToString(), GAME_SETTINGS.LBAutoMode.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Main.ToString(), attributes );
    }

    private void OnLBTypeChange()
    {
        int index = (int)GAME_SETTINGS.LBDefaultMode;
        int resIndex = (index + 1) % (int)eLBType.qty;
        
        OnLBTypeChange(resIndex);
    }
    
    private void OnLBTypeChange(int index)
    {
        PlaySoundById( UISound.TOGGLE_SOUND ); 

        GAME_SETTINGS.LBDefaultMode = (eLBType) index;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.LBDefaultMode.ToString(), GAME_SETTINGS.LBDefaultMode.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Main.ToString(), attributes );
    }

    /// <summary>
    /// Logs the tap, then asks for confirmation. Only "yes" reaches OnOpenTutorial, which loads the
    /// tutorial scene.
    /// </summary>
    private void OnHowtoPlay()
    {
        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.HowToplay.ToString(), "HowToplay" );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Main.ToString(), attributes );

        PlaySoundById(UISound.EXTRA_SOUND);

        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tutorial_title"), Language.Get("text_tutorial_info"), this, "OnOpenTutorial");
    }

    private void OnOpenTutorial()
    {
        PlaySoundById( UISound.SELECTION_SOUND );
        StartCoroutine( LoadLevelByName( eGameState.ganestate_tutorial ) );
    }

	/// <summary>
	/// Logs the tap, keeps the link in url and opens a confirm popup. Confirming calls OpenURL,
	/// which leaves the game for the browser.
	/// </summary>
	private void OnOurGames()
	{
        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.OurGames.ToString(), "OurGames" );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Main.ToString(), attributes );

        PlaySoundById(UISound.EXTRA_SOUND);
    
        url = RRCONST.RRPanelURL;
        
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OpenURL");
	}
    
    private void OpenURL()
    {
        Application.OpenURL( url );
    }

    /// <summary>
    /// Called by the gesture selector with the new index, which is cast straight to eActiveState.
    /// There is no parameterless overload, so the OK path reaches it through NextItem.
    /// </summary>
    private void OnBOVFxChange(int index)
    {
        PlaySoundById( UISound.TOGGLE_SOUND );

        GAME_SETTINGS.BOVSound = (eActiveState) index;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.BOVState.ToString(), GAME_SETTINGS.BOVSound.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Audio.ToString(), attributes );
    }

    private void OnCommmentChange(int index)
    {
        PlaySoundById( UISound.TOGGLE_SOUND );

        GAME_SETTINGS.CommentrySound = (eActiveState) index;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.CommmentState.ToString(), GAME_SETTINGS.CommentrySound.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Audio.ToString(), attributes );
    }
    
    private void OnCrowdChange(int index)
    {
        PlaySoundById( UISound.TOGGLE_SOUND );

        GAME_SETTINGS.CrowSound = (eActiveState)index;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.CrowdState.ToString(), GAME_SETTINGS.CrowSound.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Audio.ToString(), attributes );
    }

    /// <summary>
    /// Values under 0.1 snap to 0, so the lowest slider notch mutes: 0.05 is stored as 0.0, while
    /// 0.1 is kept.
    /// </summary>
    private void OnEngineFXValueChange(float value)
    {
        PlaySoundById(UISound.SLIDER_CHANGE);

        GAME_SETTINGS.EngineFxValue = value < 0.1f ? 0.0f : value;

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.EngineFXState.ToString(), GAME_SETTINGS.EngineFxValue.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Audio.ToString(), attributes );
    }

    /// <summary>
    /// Besides storing the level, with the same snap to 0 below 0.1, this updates the playing menu
    /// music at once. The other sliders only store their value.
    /// </summary>
    private void OnMusicValueChange(float value)
    {
        Debug.Log (value);
        PlaySoundById(UISound.SLIDER_CHANGE);

        GAME_SETTINGS.MusicVolume = value < 0.1f ? 0.0f : value;

        UISoundController.GetInstance().AdjustUIMusicVolume(false);
    }

    private void OnSoundFXValueChange(float value)
    {
        PlaySoundById(UISound.SLIDER_CHANGE);

        GAME_SETTINGS.SoundFxVolume = value < 0.1f ? 0.0f : value;
    }

    /// <summary>
    /// Only logs and plays a sound. The button has no further effect here.
    /// </summary>
    private void OnListenToOwnMusic()
    {
        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.UseOwnMusic.ToString(), "UseOwnMusic_Selected" );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.Settings_Audio.ToString(), attributes );

        PlaySoundById(UISound.EXTRA_SOUND);
    }

    private void mediaPlayerFinished( int count )
	{
	}

	private void mediaPlayerCancelled()
	{
	}

	private void SwitchToRussian()
	{
		SwitchLanguage(LanguageCode.Russian);
	}

	private void SwitchToChinese()
	{
		SwitchLanguage( LanguageCode.Chinese );
	}

	private void SwitchToDutch()
	{
		SwitchLanguage(LanguageCode.Dutch);
	}
	
	private void SwitchToEnglish()
	{
		SwitchLanguage(LanguageCode.English);
	}
	
	private void SwitchToEspano()
	{
		SwitchLanguage(LanguageCode.Espano);
	}
	
	private void SwitchToFrench()
	{
		SwitchLanguage(LanguageCode.French);
	}
	
	private void SwitchToItalian()
	{
		SwitchLanguage(LanguageCode.Italian);
	}
	
	private void SwitchToJap()
	{
		SwitchLanguage(LanguageCode.Japanese);
	}
	
	private void SwitchToKorean()
	{
		SwitchLanguage(LanguageCode.Korean);
	}

	private void SwitchToPortugues()
	{
		SwitchLanguage( LanguageCode.Portugues );
	}

	/// <summary>
	/// Logs the choice and compares it with the active language. A new language is switched, saved
	/// to settings, resets the speed unit to that language's default and reloads the scene. Picking
	/// the current language only sets its toggle back ON.
	/// </summary>
	private void SwitchLanguage(LanguageCode code)
	{
        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.SelectedLanguage.ToString(), code.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.LanguageSettings.ToString(), attributes );

        PlaySoundById(UISound.TOGGLE_SOUND);

        GameObject curLang      = m_languageSettings.transform.FindChild(Language.CurrentLanguage().ToString()).gameObject;
        UIStateToggleBtn btncurLang = curLang.GetComponent<UIStateToggleBtn>();
        
        if(Language.CurrentLanguage() != code)
        {
            btncurLang.SetToggleState("OFF");
            
			Language.SwitchLanguage(code);
			GAME_SETTINGS.Language = code;

            // Changing language overwrites any speed unit the player chose with the one
            // GAME_SETTINGS returns for the new language.
            GAME_SETTINGS.UnitType = GAME_SETTINGS.GetUnitTypeLanguage();

	        ReloadLanguagePrefabs();
		}
		else
		{
		    btncurLang.SetToggleState("ON");
		}
	}
	
	/// <summary>
	/// The static flag is set before the reload so the next Initialize opens the language tab. An
	/// invalid name is replaced by the localized default. The popup and input prefabs are rebuilt,
	/// the options scene loads again, and PlayerPrefsExt.Save persists the settings.
	/// </summary>
	private void ReloadLanguagePrefabs()
	{
        m_forceLanguageSelectTab = true; // we need to go back to language settings after we reload.
        
		if( !Utils.IsValidPlayerName( GameManager.Instance.Player.Name ) )
		{
			GameManager.Instance.Player.Name = Language.Get( "default_player_name" );
		}

        PopUpController.INSTANCE.RemakePrefab();
        UIInputController.INSTANCE.RemakePrefab();
        
        // loads self since its the options.
        StartCoroutine( LoadLevelByName( eGameState.gamestate_game_options ) );
        
        PlayerPrefsExt.Save();
    }

    /// <summary>
    /// With a pad active, focus is dropped while the keyboard is open. The popup calls back
    /// OnNameEditConfirm or OnNameEditCancel by name.
    /// </summary>
    private void OnNameChange()
    {   
        // controllers.
        // item is missing due to the fact that keyboard is open.
        // pressing cancel or enter will shift this input to players
        // into the next state.
        if( RRInput.AnyActiveController() )
        {
            ItemDeselect();
        }

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.ProfileRename.ToString(), "Rename" );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.ProfileSettings.ToString(), attributes );

        PlaySoundById(UISound.EXTRA_SOUND);

        UIInputController.descText          = Language.Get("profile_enter_name");
        UIInputController.titleText         = Language.Get("profile_name_title");
        // The default name "PLAYER" opens an empty field rather than prefilled text.
        UIInputController.defaultText       = GameManager.Instance.Player.Name == "PLAYER" ?
                                                string.Empty: GameManager.Instance.Player.Name;
        UIInputController.scriptToInvoke    = this;
        UIInputController.cancelMethod      = "OnNameEditCancel";
        UIInputController.confirmMethod     = "OnNameEditConfirm";
        // Names are capped at 14 characters. The email field allows 100.
        UIInputController.characterLimit    = 14;
        UIInputController.anchor            = SpriteText.Anchor_Pos.Middle_Center;

        UIInputController.INSTANCE.ShowInputHandler();
    }

    private void OnEmail()
    {
        // controllers.
        // item is missing due to the fact that keyboard is open.
        // pressing cancel or enter will shift this input to players
        // into the next state.
        if( RRInput.AnyActiveController() )
        {
            ItemDeselect();
        }

        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.EmailChanges.ToString(), "Email" );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.ProfileSettings.ToString(), attributes );

        PlaySoundById(UISound.EXTRA_SOUND);
        
        UIInputController.descText          = Language.Get("profile_email_desc");
        UIInputController.titleText         = Language.Get("profile_email_title");
        UIInputController.defaultText       = GameManager.Instance.Player.Email; // this might be empty.
        UIInputController.scriptToInvoke    = this;
        UIInputController.cancelMethod      = "OnEmailEditCancel";
        UIInputController.confirmMethod     = "OnEmailEditConfirm";
        UIInputController.characterLimit    = 100;
        UIInputController.anchor            = SpriteText.Anchor_Pos.Middle_Left;

        UIInputController.INSTANCE.ShowInputHandler();
    }

    /// <summary>
    /// Facebook emails go in the third field of the record, with the plain email field left empty,
    /// and the response is handled by UpdateFBCallback.
    /// </summary>
    private void facebookEmailRetrieved(string aEmail)
    {
        if(!string.IsNullOrEmpty(aEmail))
        {
            // facebook email need to be forced since its a key.
            string data = FormatEmailData( string.Empty, aEmail );
            ServerManager.INSTANCE.UpdateEmail( data, UpdateFBCallback,  CONST.EMAIL_URL_DEV, "<EMAIL_SERVICE_KEY>", "<EMAIL_SERVICE_PASSWORD>" );
        }
    }

    /// <summary>
    /// A null or empty error counts as success, and then fbUserId is stored as the player's
    /// FBemail. Otherwise only the error is logged.
    /// </summary>
    private void UpdateFBCallback(sServerResponse serverResp)
    {
        Debug.Log( serverResp.m_responseTime );

        WWW data = serverResp.m_requestedWWW ;
        
        if(data.error == null || data.error == string.Empty)
        {
            GameManager.Instance.Player.FBemail = fbUserId;
        }else
        {
            Debug.Log("ERROR:\n-------------------------\n" + data.error);
        }
    }

    /// <summary>
    /// The button toggles: with a valid session it logs out and marks the status as not connected,
    /// otherwise it starts a login asking only for the email read permission.
    /// </summary>
    private void OnFaceBook()
    {
        // localytics.
        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.SocialConnection.ToString(), eLocalyticsKey.FacebookConnected.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.ProfileSettings.ToString(), attributes );

        PlaySoundById(UISound.EXTRA_SOUND);

        if( RRPlugins.GetInstance().Facebook.IsSessionValid() )
        {
            m_fbStatus.Text = Language.Get("text_not_connected");
			RRPlugins.GetInstance().Facebook.Logout();
        }
        else
        {
            string[] permissions = {"email"};
            RRPlugins.GetInstance().Facebook.LoginWithReadPermissions( permissions );
        }
    }
    
    private void facebookLogin()
    {
        m_fbStatus.Text = Language.Get("text_connected");

        RRPlugins.GetInstance().Facebook.RetrieveFacebookEmail();
    }

    /// <summary>
    /// When already logged in, this logs out, marks the status not connected and starts a new
    /// login. Otherwise it just logs in, and success arrives through twitterLogin.
    /// </summary>
    private void OnTwitter()
    {
        // localytics.
        Dictionary<string, string> attributes = new Dictionary<string,string>();
        attributes.Add( eLocalyticsKey.SocialConnection.ToString(), eLocalyticsKey.TwitterConnected.ToString() );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.ProfileSettings.ToString(), attributes );

        PlaySoundById(UISound.EXTRA_SOUND);

        if( RRPlugins.GetInstance().Twitter.IsLoggedIn() )
        {
            RRPlugins.GetInstance().Twitter.Logout();
            m_twStatus.Text = Language.Get("text_not_connected");
            RRPlugins.GetInstance().Twitter.Login();
        }
        else
        {
            RRPlugins.GetInstance().Twitter.Login();
        }
    }

    private void twitterLogin(string username)
    {
        m_twStatus.Text = Language.Get("text_connected");
    }

    /// <summary>
    /// Only asks for confirmation. Confirming calls ResetProfile by name.
    /// </summary>
    private void OnRestProfile()
    {
		// localytics.
		Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add( eLocalyticsKey.ResetProfile.ToString(), "ResetProfile" );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.ProfileSettings.ToString(), attributes );

        PlaySoundById(UISound.EXTRA_SOUND);
        
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_reset_data"),
            Language.Get("text_reset_profile").ToUpper(), this, "ResetProfile");
    }

	/// <summary>
	/// Input is locked through StartPurchase before the restore request, and one of the IAP events
	/// or the timeout unlocks it.
	/// </summary>
	private void OnRestorePurchases()
    {
		// localytics.
		Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add( eLocalyticsKey.RestoreIAP.ToString(), "RestoreIAP" );
        RRPlugins.GetInstance().Analytics.LogEventWithParameters( eLocalyticsEventTag.ProfileSettings.ToString(), attributes );

        PlaySoundById(UISound.EXTRA_SOUND);

        StartPurchase();
        RRPlugins.GetInstance().IAP.RestoreIAP();
    }

    /// <summary>
    /// Locks UI input and shows the activity view. CancelInvoke first keeps a single pending
    /// EndPurchase, so repeated taps restart the CONST.IAP_TIME_OUT timeout rather than stacking
    /// unlocks.
    /// </summary>
    private void StartPurchase()
    {
        UIManager.instance.LockInput();

        RRPlugins.GetInstance().ActivityView.SetActivityViewEnabled(true, 10f);

        CancelInvoke("EndPurchase");
        Invoke("EndPurchase", CONST.IAP_TIME_OUT);
    }

    /// <summary>
    /// Every IAP outcome ends here, as does the timeout, so the input lock is always cleared once.
    /// </summary>
    private void EndPurchase()
    {
        UIManager.instance.ClearInputLock();

        RRPlugins.GetInstance().ActivityView.SetActivityViewEnabled(false, 0);
    }

	private void purchaseSuccessful( string productIdentifier, int quantity, ePurchaseSuccessReason aPurchaseSuccessReason )
	{   
        // Profile labels refresh one second later by name. This works because SyncProfileDetails
        // has no parameters.
        Invoke( "SyncProfileDetails", 1.0f );
        
        EndPurchase();
    }

	private void purchaseFailed()
	{   
        EndPurchase();
    }

	private void purchaseCancelled()
	{   
        EndPurchase();
    }

    /// <summary>
    /// The success popup appears only when the store reports that purchases were actually restored.
    /// </summary>
    private void onProductRestoredEvent(bool aWerePurchasesRestored)
    {
        EndPurchase();
        
        SyncProfileDetails();
        
        if (aWerePurchasesRestored)
        {
            PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), Language.Get("popup_inapp_restore_text"));
        }
    }

    private void onProductFailedEvent()
    {
        EndPurchase();
    }

    private void OnNameEditCancel()
	{
        // controllers.
        if( RRInput.AnyActiveController() )
        {
            FindNextNav();
        }

        UISoundController.GetInstance().PlayUIMusic(false);
    }

    /// <summary>
    /// The name is cleaned by GameUtil.ValidateName first. A rejected name shows a warning and
    /// leaves the stored name unchanged. An empty result reopens the name dialog.
    /// </summary>
    private void OnNameEditConfirm(string name)
    {
        name = GameUtil.ValidateName(name);
        
        if (!Utils.IsValidPlayerName(name))
        {
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"), Language.Get("text_not_valid_name"), this, "OnPopupDone");
			return;
        }

        if (name.Length == 0)
        {
            OnNameChange();
        }
        else
        {
            GameManager.Instance.Player.Name = name;

            SyncProfileDetails();

            // controllers.
            if( RRInput.AnyActiveController() )
            {
                FindNextNav();
            }

            UISoundController.GetInstance().PlayUIMusic(false);
        }
    }

    private void OnEmailEditCancel()
    {
        // controllers.
        if( RRInput.AnyActiveController() )
        {
            FindNextNav();
        }

        UISoundController.GetInstance().PlayUIMusic(false);
    }

    /// <summary>
    /// A valid address is stored as typed, sent lowercased, and shown uppercased and cut to 26
    /// characters plus "...". An invalid one opens a yes/no popup whose "yes" calls OnEmail again.
    /// </summary>
    private void OnEmailEditConfirm(string email)
    {
        print("Email: " + email);
        
        bool isValidEmail = GameUtil.IsValidEmail(email);
        
        if(isValidEmail)
        {
            GameManager.Instance.Player.Email = email;
            string emailData = FormatEmailData(email.ToLower(), string.Empty);

            // No callback is passed, so the outcome of this upload is not checked.
            ServerManager.INSTANCE.UpdateEmail( emailData, null, CONST.EMAIL_URL_DEV, "<EMAIL_SERVICE_KEY>", "<EMAIL_SERVICE_PASSWORD>" );

            // if email is too long we are going to trim it.
            if(email.Length > 26)
            {
                email = email.Substring(0,26);
                email += "...";
            }

            m_emailId.Text = email.ToUpper();
            
            // controllers.
            if( RRInput.AnyActiveController() )
            {
                FindNextNav();
            }
    
            UISoundController.GetInstance().PlayUIMusic(false);

        }else
        {
            PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_invalid"),
                Language.Get("text_invalid_email"), this, "OnEmail" );
        }
    }

    /// <summary>
    /// Resets the player, then re-runs the four panel configs so the widgets read the reset
    /// settings. It resets achievements only when the game network is authenticated, and queues
    /// CreateProfile so the new profile is named.
    /// </summary>
    private void ResetProfile()
    {
        PlaySoundById(UISound.EXTRA_SOUND);

        GameManager.Instance.Player.Reset();

        SyncProfileDetails();

        ConfigGameSettings();
        ConfigAudioSettings();
        ConfigProfileManager();
        ConfigLanguage();
        
        UISoundController.GetInstance().AdjustUIMusicVolume(false);

        UpdateProfile();
        
        if(RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
        {
            RRPlugins.GetInstance().GameNetwork.ResetAchievements();
        }
        
        // this resets the language for the new profile.
        GAME_SETTINGS.Language = Language.CurrentLanguage();
        
        // we need to show name again on restart profile.
        UIBase.hasShownNamePopup = false;
        
        m_popupQueue.Enqueue(CreateProfile);
        NextPopup();
    }
    
    /// <summary>
    /// After the base profile creation, the header and profile name labels are refreshed with the
    /// new name.
    /// </summary>
    protected override void CreateProfile()
    {
        base.CreateProfile();
        
        SyncProfileDetails();
    }
    
    /// <summary>
    /// Opens the game tab, and gives the controller a focused item when one is active.
    /// </summary>
    private void InitialSimulation()
    {
        SyncSettingsState(eOptionState.GameSettingsState);
        
        if( RRInput.AnyActiveController() )
        {
            FindNextNav();
        }
    }

    /// <summary>
    /// The only writer of m_currentState. It sets the four tab toggles, shows the matching panel
    /// and sets the localized title, then records the state. An unknown value changes nothing but
    /// is still stored.
    /// </summary>
    private void SyncSettingsState(eOptionState state)
    {
        switch(state)
        {
        case eOptionState.GameSettingsState:
        
            m_gameBtn.SetToggleState("ON");
            m_audioBtn.SetToggleState("OFF");
            m_profileBtn.SetToggleState("OFF");
			m_languageBtn.SetToggleState( "OFF" );

            SwitchToGameSettings();
            
            m_titleText.Text = Language.Get("game_settings");
            break;
            
        case eOptionState.AudioSettingsState:
            
            m_gameBtn.SetToggleState("OFF");
            m_audioBtn.SetToggleState("ON");
            m_profileBtn.SetToggleState("OFF");
			m_languageBtn.SetToggleState( "OFF" );

            SwitchToAudioSettings();
            
            m_titleText.Text = Language.Get("option_audio_settings");
            break;
            
        case eOptionState.ProfileState:

            m_gameBtn.SetToggleState("OFF");
            m_audioBtn.SetToggleState("OFF");
            m_profileBtn.SetToggleState("ON");
			m_languageBtn.SetToggleState( "OFF" );

            SwitchToProfile();
            
            m_titleText.Text = Language.Get("text_profile_manager");
            break;
        
        case eOptionState.LanguageState:
            
            m_gameBtn.SetToggleState("OFF");
            m_audioBtn.SetToggleState("OFF");
            m_profileBtn.SetToggleState("OFF");
			m_languageBtn.SetToggleState( "ON" );

            SwitchToLanguageSelection();
            
            m_titleText.Text = Language.Get("text_language_selection");
            break;
        }

        m_currentState = state;
    }

    /// <summary>
    /// Activating the panel recursively turns on every child. The leaderboard layer and, on TV, the
    /// our-games button are hidden again afterwards.
    /// </summary>
    private void SwitchToGameSettings()
    {
        m_gameSettings.SetActiveRecursively(true);
        m_audioSettings.SetActiveRecursively(false);
        m_profileManager.SetActiveRecursively(false);
        m_languageSettings.SetActiveRecursively(false);

        GameObject temp = m_gameSettings.transform.FindChild("UILeaderboardsLayer").gameObject;
        temp.SetActive(false);

        if( RRInput.AnyActiveController() )
        {
            // Controller focus is pushed to the game tab, so the pad starts on the tab row.
            PushNavBy( m_gameBtn.gameObject );
        }
        
        if(RREtcetera.IsAmazonTV() || RREtcetera.IsGoogleTV())
        {
            GameObject ourGamesGO = m_gameSettings.transform.FindChild("UIOurGamesBtn").gameObject;
            ourGamesGO.SetActive(false);
        }
    }

    private void SwitchToAudioSettings()
    {
        m_gameSettings.SetActiveRecursively(false);
        m_audioSettings.SetActiveRecursively(true);
        m_profileManager.SetActiveRecursively(false);
        m_languageSettings.SetActiveRecursively(false);

        // The use-own-music button is hidden again after the recursive activation. The null check
        // covers calls made before ConfigAudioSettings has set it.
        if( m_useOwnMusic != null )
        {
            m_useOwnMusic.SetActive(false);
        }

        if( RRInput.AnyActiveController() )
        {
            PushNavBy( m_audioBtn.gameObject );
        }
    }

    private void SwitchToProfile()
    {
        m_gameSettings.SetActiveRecursively(false);
        m_audioSettings.SetActiveRecursively(false);
        m_profileManager.SetActiveRecursively(true);
        m_languageSettings.SetActiveRecursively(false);

        // The social buttons and status labels are re-hidden after recursive activation, under the
        // same plugin and TV conditions as in ConfigProfileManager.
        if (!PluginDatabase.Instance.FacebookEnabled || isTV)
        {
            m_fbStatus.Hide(true);
            _uiFacebookBtn.SetActive(false);
        }

        if (!PluginDatabase.Instance.TwitterEnabled || isTV)
        {
            m_twStatus.Hide(true);
            _uiTwitterBtn.SetActive(false);
        }
        
        if( RRInput.AnyActiveController() )
        {
            PushNavBy( m_profileBtn.gameObject );
        }
    }

    private void SwitchToLanguageSelection()
    {
        m_gameSettings.SetActiveRecursively(false);
        m_audioSettings.SetActiveRecursively(false);
        m_profileManager.SetActiveRecursively(false);
        m_languageSettings.SetActiveRecursively(true);
        
        // The current language's toggle is turned ON so the active language is shown as selected
        // when the tab opens.
        GameObject curLang      = m_languageSettings.transform.FindChild(Language.CurrentLanguage().ToString()).gameObject;
        UIStateToggleBtn btncurLang = curLang.GetComponent<UIStateToggleBtn>();
 
        btncurLang.SetToggleState("ON");
        
        if( RRInput.AnyActiveController() )
        {
            PushNavBy( m_languageBtn.gameObject );
        }
    }

    /// <summary>
    /// Writes a label pair under go: the ATTRIB child gets the caption and the VALUE child gets the
    /// value.
    /// </summary>
    private void UpdateTextValue(GameObject go, string attibText, string valueText)
    {
        SpriteText attribute    = go.transform.FindChild("ATTRIB").gameObject.GetComponent<SpriteText>();
        attribute.Text          = attibText;

        attribute               = go.transform.FindChild("VALUE").gameObject.GetComponent<SpriteText>();
        attribute.Text          = valueText;
    }

    /// <summary>
    /// Fills the eight progress rows. The totals are derived from the car and track progress
    /// counts, and lite builds use fixed or smaller totals.
    /// </summary>
    private void UpdateProfile()
    {
        PlayerProfile profile   = GameManager.Instance.Player;
        GameObject goProfile    = m_profileManager.transform.FindChild("UIGameProgressLayer").gameObject;

        // For example, with a track total of 7, totalTrackCount is 6 and totalAchievements is (6 +
        // 1) * 5 = 35. In lite builds tracks are fixed at 2, which gives 15 achievements.
        int totalCarCount       = CAR_SPECS.GetProgressTotal() - 2;
        int totalTrackCount     = TRACKS.GetProgressTotal() - 1;
        
        if( CONST.APP_TYPE == eAppType.lite )
        {
            totalCarCount       = CAR_SPECS.GetProgressTotal() - 3;
            totalTrackCount     = 2;
        }

        int totalAchievements   = (totalTrackCount + 1) * 5; //5 is the number of achievement per track, 36 number of car and upgrade achievement
        int totalUpgrades       = 36;

        UpdateTextValue(goProfile.transform.FindChild("UITextLayer/1_CAREER_TOTAL").gameObject,
            Language.Get("profile_career_total").ToUpper(), profile.CareerTotal + " ");
        UpdateTextValue(goProfile.transform.FindChild("UITextLayer/2_CASH").gameObject,
            Language.Get("profile_cash").ToUpper(), "$" + profile.Money.ToString("N0"));
        UpdateTextValue(goProfile.transform.FindChild("UITextLayer/3_EVENTS_WON").gameObject,
            Language.Get("profile_event_won").ToUpper(), profile.EventWon.ToString());
        UpdateTextValue(goProfile.transform.FindChild("UITextLayer/4_ACHIEVEMENTS").gameObject,
            Language.Get("profile_achiv").ToUpper(), profile.TotalAchievement + "/" + totalAchievements);
        UpdateTextValue(goProfile.transform.FindChild("UITextLayer/5_TRACK_UNLOCKED").gameObject,
            Language.Get("profile_tracks_unlocked").ToUpper(), profile.TotalUnlockedTrack + "/" + totalTrackCount);
        UpdateTextValue(goProfile.transform.FindChild("UITextLayer/6_CAR_UNLOCKED").gameObject,
            Language.Get("profile_car_unlocked").ToUpper(), profile.TotalUnlockedCar + "/" + totalCarCount);
        UpdateTextValue(goProfile.transform.FindChild("UITextLayer/7_UPGRADES").gameObject,
            Language.Get("profile_upgrades").ToUpper(), profile.GetTotalUpgradeCount() + "/" + totalUpgrades);
        UpdateTextValue(goProfile.transform.FindChild("UITextLayer/8_GAME_PROGRESS").gameObject,
            Language.Get("profile_game_progress").ToUpper(), profile.Progress + "%");
    }
    #endregion
    
    #region WEB CALL
    private static string FormatEmailData(string email, string fbemail)
    {
        string udid = GameUtil.GetUUID();
        string mail = email.Replace("#", string.Empty);
        string fb = fbemail.Replace("#", string.Empty);
        string hashKey = Encription.Md5Sum (udid + KEYS.SERVER_HASH_KEY);
        DateTime dateTime = DateTime.Now;
        // ToShortDateString follows the current culture, so the date field's format depends on the
        // device's locale.
        string date = dateTime.ToShortDateString();

        string data = udid + "#" + mail + "#" + fb + "#" + hashKey + "#" + date;

        return data;
    }

    /// <summary>
    /// Logs the response time, then the body on success or the error text otherwise. A null or
    /// empty error counts as success.
    /// </summary>
    private void Callback(sServerResponse serverResp)
    {
        Debug.Log( serverResp.m_responseTime );

        WWW data = serverResp.m_requestedWWW ;
    
        if(data.error == null || data.error == string.Empty)
        {
            string dataStr = data.text;
            Debug.Log(dataStr);
        }else
        {
            Debug.Log("ERROR:\n---------------\n" + data.error);
        }
    }
    #endregion
}
