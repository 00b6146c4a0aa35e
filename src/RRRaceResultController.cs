/*
 * Runs the race results screen. Initialize reads the current car and track, shifts four UI groups
 * off to the sides, fills the records and stats panels from SESSION, and queues two popups
 * (pending reward, then daily reward) before InitialSimulation starts. For a valid session, input
 * is locked while the time bonus and damage penalty count up. Three seconds later UpdateProfile
 * credits cash and starts the per-mode flow: medals and unlocks in career, win or loss popups in
 * multiplayer and tournament, then score submission, a name prompt, leaderboard uploads and an ad
 * offer. Continue, car, track and main menu read SESSION.VALID, so a press while it is set only
 * settles the profile instead of leaving.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Prime31;


public class RRRaceResultController : UIBase
{
    /// <summary>
    /// Root of the screen's own result popup, which holds the title, body texts, medal buttons,
    /// close button and background panel. Initialize hides all of it, and UserCareerCongrats or
    /// UpdateUserRecord reveals the parts each mode needs.
    /// </summary>
    private GameObject m_popupLayer;

    private SpriteText m_titleText;
    /// <summary>
    /// Shows a "+amount" cash gain next to the profile. It starts hidden and is shown only by
    /// CalculateTotal or UpdateCashGain when there is something to add.
    /// </summary>
    private SpriteText m_addonText;

    //user career
    private eMedal    m_currentMedal;
    private int   m_carIndex;
    private eCarType  m_currentCar;
    private int   m_trackIndex;

    /// <summary>
    /// Track used for medals, unlocks, retries and social messages. In tournament it is
    /// CONST.TRACK_TYPE; in other modes it is the current track from TRACKS.
    /// </summary>
    private eTrack m_currentTrack;

    /// <summary>
    /// Read from SCORE in the career branch of UpdateUserRecord before this race's medal is
    /// written, so it holds the track's medal from earlier runs.
    /// </summary>
    private eMedal m_prevMedal;

    /// <summary>
    /// True while the local popup layer is up. OnControllerBack then calls OnPopupClose, and
    /// OnGamePadOpen focuses the popup close button. OnQueuedPopupDone and UnlockCareerItem clear
    /// it.
    /// </summary>
    private bool localPopupIsActive = false;

    /// <summary>
    /// Initialize moves the left arrow and stats panel to x = -20 and the right arrow and records
    /// panel to x = +20 in local space. InitialSimulation tweens all four back to x = 0.
    /// </summary>
    float xOffSet = 20.0f;

    /// <summary>
    /// Duration in seconds of each linear slide-in tween started by InitialSimulation.
    /// </summary>
    float simulationTime = 1.0f;

    private string m_resultStr = string.Empty;

    /// <summary>
    /// Cleared by the first OnFBMessagePosted call, whether the post failed or not. After that,
    /// OnFacebook plays the locked sound and returns without posting.
    /// </summary>
    private bool facebookRewardSession = true;

    // daily reward bonus
    protected int bonusDailyRewardEXP = 0;

    /// <summary>
    /// Third condition of the CalculateTotal counting loop; the loop runs only while this is true.
    /// </summary>
    private bool    keepRolling = true;
    /// <summary>
    /// Seconds between counting steps in CalculateTotal. Each step adds 10, so counting to 200
    /// takes about 20 steps, roughly two seconds.
    /// </summary>
    private float   rollingIntervel = 0.1f;

    private GameObject m_lastSelectedGo;

    /// <summary>
    /// The popup's close button, stored by ConfigButtons. It is the navigation target pushed or
    /// focused whenever the local popup is shown with a controller active.
    /// </summary>
    private GameObject _popupCloseSerachGO;


    /// <summary>
    /// Despite its name, this label shows the player's Money formatted with N0; 12345 becomes
    /// 12,345 under an English culture.
    /// </summary>
    private SpriteText expText;
    private SpriteText nameText;

    /// <summary>
    /// Object returned by PlayRollingSound for the counting loop. It is destroyed and nulled as
    /// soon as counting ends.
    /// </summary>
    private GameObject rollongFX;

    /// <summary>
    /// Share reward waiting to be paid. UpdateCashGain stores it, and HideCashGain adds whatever
    /// value it holds to Money three seconds later.
    /// </summary>
    private int m_cashGainAmount = 0;

    #region Override from UIBase

    public override void Awake()
    {
        // prefabName must be set before base.Awake runs so the base setup sees this screen's
        // prefab name.
        prefabName = "RACE_RESULTS";
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        UISoundController.GetInstance().PlayUIMusic(false);
    }

    protected override void Initialize()
    {
        Debug.Log("override -> Initialize");
        base.Initialize();

        // Setup member variables
        m_carIndex      	= CAR_SPECS.GetCurrentCarIndex();
        m_currentCar    	= CAR_SPECS.GetCarUnlockOrder(m_carIndex);

        // Tournament results use the fixed CONST.TRACK_TYPE and look up its order index from it.
        // Other modes read both index and track from TRACKS' current selection.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
        {
            m_currentTrack  = CONST.TRACK_TYPE;
            m_trackIndex    = TRACKS.GetTrackOrderIndex(m_currentTrack);         
        }
        else
        {
            m_trackIndex    = TRACKS.GetCurrentTrackIndex();
            m_currentTrack  = TRACKS.GetCurrentTrack();       
        }
        
        // Setup components
        m_popupLayer    = gf.transform.FindChild("UIPopupLayer").gameObject;        
        // Hides every child of the popup layer. It stays hidden until a result popup is built for
        // the current mode.
        m_popupLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        
        GameObject ui = null;

        // Shifts the left-side items to -xOffSet and the right-side items to +xOffSet, keeping y
        // and z, so InitialSimulation has a start point to slide them back from.
        ui  = gf.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
        ui.transform.localPosition  = new Vector3(-xOffSet, ui.transform.localPosition.y, ui.transform.localPosition.z);

        ui  = gf.transform.FindChild("UIStatsPanel").gameObject;
        ui.transform.localPosition  = new Vector3(-xOffSet, ui.transform.localPosition.y, ui.transform.localPosition.z);

        ui  = gf.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
        ui.transform.localPosition  = new Vector3(xOffSet, ui.transform.localPosition.y, ui.transform.localPosition.z);

        ui  = gf.transform.FindChild("UIRecordsPanel").gameObject;
        ui.transform.localPosition  = new Vector3(xOffSet, ui.transform.localPosition.y, ui.transform.localPosition.z);

        // ConfigButtons reads m_popupLayer, so the popup layer lookup above must come first. All
        // labels and buttons are set up before any queued popup appears.
        ConfigProfile();
        ConfigButtons();
        ConfigPanels();        
                        
        // The popups run in order: CheckPendingReward, then CheckDailyReward. NextPopup starts the
        // queue, and OnQueueComplete, overridden below, starts InitialSimulation.
        m_popupQueue.Enqueue(new System.Action(CheckPendingReward));
        m_popupQueue.Enqueue(new System.Action(CheckDailyReward));

        NextPopup();        
    }    

    /// <summary>
    /// Every subscription here has a matching removal in OnDisableImpl. When adding a handler, add
    /// its removal too, or it stays attached to the shared plugin and input events after this
    /// screen is disabled.
    /// </summary>
    protected override void OnEnableImpl()
    {
        // social
        RRPlugin.RRTwitter.OnLoginSucceededEvent += twitterLogin;
        RRPlugin.RRTwitter.OnLoginFailedEvent += twitterLoginFailed;
        RRPlugin.RRTwitter.OnRequestDidFinishEvent += requestSucceededEvent;
        RRPlugin.RRTwitter.OnRequestDidFailEvent += twitterPostFailed;
        
        RRPlugin.RRMail.OnEmailSharedSucceededEvent += mailComposerFinished;
        
        RRPlugin.RRGameNetwork.OnNotAuthenticatedEvent += playerFailedToAuthenticate; 

        // Ad events are hooked only when the mediation controller reports an implementation.
        // OnDisableImpl checks the same condition before unhooking them.
        if(RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
        {
            RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd();
            RRPlugin.RRPlugins.GetInstance().MediationController.rewardReceivedEvent += HandleUserReward;
            
            // Hooking event handlers for reward ad
            RRPlugin.RRPlugins.GetInstance().MediationController.videoAdRequestFailedEevent += HandleVideoAdFailed;
            RRPlugin.RRPlugins.GetInstance().MediationController.videoAdRequestCancelledEvent += MediationController_videoAdRequestCancelledEvent;
            RRPlugin.RRPlugins.GetInstance().MediationController.fullscreenAdClosedEvent += MediationController_fullscreenAdClosedEvent;
        }

        //Register controller events 
        RRInput.Instance.BindNavigateEvent(new RRControllerBase.RRControllerNavEvent(OnChangeNavigation));
        RRInput.Instance.BindOkEvent(new RRControllerBase.RRControllerEvent(OnItemSelect));
        RRInput.Instance.BindUpdateEvent(new RRControllerBase.RRControllerBaiscEvent(OnControllerUpdate));
        // Both the cancel input and the device back key go to OnControllerBack.
        RRInput.Instance.BindCancelEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        RRInput.Instance.BindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        
        // Popup open and close notices from PopUpController and from the name input dialog feed
        // the same two handlers.
        PopUpController.onPopupDone += OnPopupDone;
        PopUpController.onPopupOpen += OnPopupOpen;
        UIInputController.onPopupDone += OnPopupDone;
        UIInputController.onPopupOpen += OnPopupOpen;
    }   
       
    /// <summary>
    /// Besides unhooking, the mediation branch restarts the UI music, closes any fullscreen ad and
    /// shows the banner again when the screen is disabled.
    /// </summary>
    protected override void OnDisableImpl()
    {
        // social
    	RRPlugin.RRTwitter.OnLoginSucceededEvent -= twitterLogin;
    	RRPlugin.RRTwitter.OnLoginFailedEvent -= twitterLoginFailed;
        RRPlugin.RRTwitter.OnRequestDidFinishEvent -= requestSucceededEvent;
    	RRPlugin.RRTwitter.OnRequestDidFailEvent -= twitterPostFailed;
    	
        RRPlugin.RRMail.OnEmailSharedSucceededEvent -= mailComposerFinished;
        
        RRPlugin.RRGameNetwork.OnNotAuthenticatedEvent -= playerFailedToAuthenticate;        

        if(RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
        {
            UISoundController.GetInstance().PlayUIMusic(false);          
            RRPlugin.RRPlugins.GetInstance().MediationController.CloseFullScreenAd();
            RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd();
            RRPlugin.RRPlugins.GetInstance().MediationController.rewardReceivedEvent -= HandleUserReward;
            
            // Unhooking event handlers for reward ad
            RRPlugin.RRPlugins.GetInstance().MediationController.videoAdRequestFailedEevent -= HandleVideoAdFailed;
            RRPlugin.RRPlugins.GetInstance().MediationController.videoAdRequestCancelledEvent -= MediationController_videoAdRequestCancelledEvent;
            RRPlugin.RRPlugins.GetInstance().MediationController.fullscreenAdClosedEvent -= MediationController_fullscreenAdClosedEvent;
        }
        
        // Unregister receiver
        RRInput.Instance.UnbindNavigateEvent(new RRControllerBase.RRControllerNavEvent(OnChangeNavigation));
        RRInput.Instance.UnbindOkEvent(new RRControllerBase.RRControllerEvent(OnItemSelect));
        RRInput.Instance.UnbindUpdateEvent(new RRControllerBase.RRControllerBaiscEvent(OnControllerUpdate));
        RRInput.Instance.UnbindCancelEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        RRInput.Instance.UnbindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        
        PopUpController.onPopupDone -= OnPopupDone;
        PopUpController.onPopupOpen -= OnPopupOpen;
        UIInputController.onPopupDone -= OnPopupDone;
        UIInputController.onPopupOpen -= OnPopupOpen;
    }
    
    protected override void OnQueueComplete()
    {
        // Starts the slide-in and the result flow once the opening popups are done.
        InitialSimulation();                
    }

    protected void CheckDailyReward()
    {
        // The reward value is cast to int. A positive bonus is kept for CalculateTotal and
        // UpdateProfile, and the queue is not advanced here; this object and the name "NextPopup"
        // go to TryConsumeReward instead. A zero or negative value advances the queue at once.
        int bonus = (int)DriftDailyReward.TryConsumeReward(this, "NextPopup");
        if (bonus > 0)
            bonusDailyRewardEXP = bonus;
        else
            NextPopup();
    }

    protected override void OnControllerBack (ref eInputEvent evt)
    {
        // An event already marked dirty is ignored, and marking it dirty here consumes it. With
        // the local popup open, Back closes it. Otherwise tournament asks for confirmation, with
        // OnMainMenu as the yes method, and other modes go straight to OnMainMenu.
        if (!evt.isDirty)
        {
            evt.isDirty = true;

            if(localPopupIsActive)
            {
                OnPopupClose();
            }
            else
            {
                if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
                    PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tournament"), Language.Get("text_quit_tournament"), this, "OnMainMenu", null);
                else
                    this.OnMainMenu();
            }
        }
    }
    
    protected override void OnGamePadOpen()
    {
        // While the local popup is open, gamepad focus goes to its close button instead of the
        // base class's default selection.
        if(localPopupIsActive)
        {
            SetNavBy(_popupCloseSerachGO);            
        }
        else
        {
            base.OnGamePadOpen();
        }
    }
    
    //Controls from Arrow Key inputs
    protected override void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
    {   
        // Moves only when the current navigation entry is usable and buttons are registered.
        // Otherwise, and only if no PopUpController popup is showing, FindNextNav picks a starting
        // button.
        if(CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0)
        {            
            UIButtonNavigation nav = GetNavigationObject(currentNav.owner, direction);
            
            if (nav != null)
             {
                 // deselect
                 UIStateToggleBtn toggle = currentNav.owner.GetComponent<UIStateToggleBtn>();
                 // A toggle button keeps its own visual state, so only non-toggle buttons are
                 // unhighlighted when focus leaves them.
                 if(toggle)
                 {
                     // ignore state toggle button
                 }
                 else
                     SetUIControlState(currentNav.owner, false);
                 
                 // select
                 currentNav = nav;
                 // Moving from one toggle button onto another calls OnItemSelect for the new one,
                 // so it acts on focus. Any non-toggle button that gains focus is highlighted
                 // instead.
                 UIStateToggleBtn toggle2 = currentNav.owner.GetComponent<UIStateToggleBtn>();
                 if(toggle2)
                 {
                     if(toggle) // if last toggled
                     {
                         OnItemSelect(ref evt);
                     }
                 }
                 else
                     SetUIControlState(currentNav.owner, true);
             }
             else
                 print("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
            
        }
        else if(!PopUpController.INSTANCE.IsPopupActive())
        {
            FindNextNav();
        }
    }   
    #endregion   
   
    //============Setup contents=================================================
    public void ConfigProfile()
    {       
        //get profile
        GameObject txtGO    = null;
        SpriteText txt      = null;
        
        // The money and name labels are cached so SyncProfileDetails can refresh them after later
        // changes to the player.
        txtGO               = gf.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
        expText             = txtGO.GetComponent<SpriteText>();
        expText.Text        = GameManager.Instance.Player.Money.ToString("N0");
        
        txtGO               = gf.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
        nameText            = txtGO.GetComponent<SpriteText>();
        nameText.Text       = GameManager.Instance.Player.Name;
        
        m_titleText         = gf.transform.FindChild("UICommonLayer/UITextLayer/UITitleText").gameObject.GetComponent<SpriteText>();        
        // Practice shows the summary title; every other mode shows the race result title.
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
            m_titleText.Text = Language.Get("text_summary");
        else
            m_titleText.Text = Language.Get("raceresult");

        //sharing info: support fb, twitter, mail
        txt                 = gf.transform.FindChild("UIRecordsPanel/UITextShareInfo").gameObject.GetComponent<SpriteText>();
        txt.Text            = Language.Get("record_share_info");
        
        // The share hint is hidden in practice. It is also hidden on TV, or when Facebook, Twitter
        // and mail sharing are all disabled in the plugin database.
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
            txt.Hide(true);
             
        if(txt)
        {        
            if(this.isTV ||
                (!RRPlugin.PluginDatabase.Instance.FacebookEnabled 
                && !RRPlugin.PluginDatabase.Instance.TwitterEnabled
                && !RRPlugin.PluginDatabase.Instance.MailEnabled))
            {
                txt.Hide(true);
            }
        }
        
        m_addonText                 = gf.transform.FindChild("UICommonLayer/UITextLayer/UITextAddup").gameObject.GetComponent<SpriteText>();
        // The cash-gain label stays hidden until a positive gain is counted or a share reward is
        // paid.
        this.m_addonText.Hide(true);
        
        // When an ad mediation layer is implemented, the title text is hidden as well.
        if(RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
        {
            m_titleText.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public override void SyncProfileDetails()
    {
        // The null checks cover calls made before ConfigProfile has cached the labels. Values are
        // read fresh from the player each time, so call this after any change to Money or Name.
        if (expText != null)
        {
            expText.Text = GameManager.Instance.Player.Money.ToString("N0");
        }

        if (nameText != null)
        {
            nameText.Text = GameManager.Instance.Player.Name;
        }
    }
    
    /// <summary>
    /// Binds each button's click to a method name on this object, hides buttons by mode and
    /// platform, and builds the gamepad navigation graph. Tournament hides car, main menu and track
    /// selection; practice hides mail, Facebook and Twitter; the back arrow is always hidden.
    /// </summary>
    private void ConfigButtons()
    {
        UIButton            _btn    = null;
        
        // CAR BUTTON
        GameObject carSelectBtn     = gf.transform.FindChild("UIButtonLayer/UICarSelectBtn").gameObject;
        _btn                        = carSelectBtn.GetComponent<UIButton>();
        _btn.scriptWithMethodToInvoke  = this;
        _btn.methodToInvoke            = "OnCarSelection";
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
            _btn.Hide(true);

        // MAIL BUTTON
        GameObject mailBtn          = gf.transform.FindChild("UIRecordsPanel/UIEmailBtn").gameObject;
        _btn                        = mailBtn.GetComponent<UIButton>();
        _btn.scriptWithMethodToInvoke  = this;
        _btn.methodToInvoke            = "OnEmail";
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
            _btn.Hide(true);
        
        // Mail is also hidden when mail sharing is disabled in the plugin database or the device
        // is a TV.
        if(!RRPlugin.PluginDatabase.Instance.MailEnabled || this.isTV)
            _btn.Hide(true);
        
        // FACEBOOK BUTTON
        GameObject facebookBtn      = gf.transform.FindChild("UIRecordsPanel/UIFacebookBtn").gameObject;
        _btn                        = facebookBtn.GetComponent<UIButton>();
        _btn.scriptWithMethodToInvoke  = this;
        _btn.methodToInvoke            = "OnFacebook";
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
            _btn.Hide(true);

        //amazon   
        if(RREtcetera.IsAmazonTV())
        {
            // On a device where the IsAmazonTV check passes, the Facebook button moves to local
            // (2.5, 0), keeping its z.
            facebookBtn.transform.localPosition  = new Vector3(2.5f, 0,  facebookBtn.transform.localPosition.z);
        }
        
        // MAIN BUTTON
        facebookBtn.SetActive(false);
        GameObject mainMenuBtn      = gf.transform.FindChild("UIButtonLayer/UIMainMenuBtn").gameObject;
        _btn                        = mainMenuBtn.GetComponent<UIButton>();
        _btn.scriptWithMethodToInvoke  = this;
        _btn.methodToInvoke            = "OnMainMenu";
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
            _btn.Hide(true);
        
        // TRACK BUTTON
        GameObject trackSelectBtn   = gf.transform.FindChild("UIButtonLayer/UITrackSelectBtn").gameObject;
        _btn                        = trackSelectBtn.GetComponent<UIButton>();
        _btn.scriptWithMethodToInvoke  = this;
        _btn.methodToInvoke            = "OnTrackSelection";
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
            _btn.Hide(true);
        
        // TWITTER BUTTON 
        GameObject twitterBtn       = gf.transform.FindChild("UIRecordsPanel/UITwitterBtn").gameObject;
        _btn                        = twitterBtn.GetComponent<UIButton>();
        _btn.scriptWithMethodToInvoke  = this;
        _btn.methodToInvoke            = "OnTwitter";
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
            _btn.Hide(true);

        //amazon     
        if(RREtcetera.IsAmazonTV())
        {
            // Same repositioning for the Twitter button under the IsAmazonTV check.
            twitterBtn.transform.localPosition  = new Vector3(2.5f, 0,  twitterBtn.transform.localPosition.z);
        }

        // Twitter is also hidden when disabled in the plugin database or on TV.
        if(!RRPlugin.PluginDatabase.Instance.TwitterEnabled || this.isTV )
             _btn.Hide(true);
                
        // BACK BUTTON
        GameObject backBtn          = gf.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
        _btn                        = backBtn.GetComponent<UIButton>();
        _btn.scriptWithMethodToInvoke  = this;
        _btn.methodToInvoke            = "OnBack";
        _btn.Hide(true);
        
        // CONTINUE BUTTON
        GameObject continueBtn      = gf.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
        _btn                        = continueBtn.GetComponent<UIButton>();
        _btn.scriptWithMethodToInvoke  = this;
        _btn.methodToInvoke            = "OnContinue";
        
        //Popup Layer
        GameObject popupCloseBtn    = m_popupLayer.transform.FindChild("UICloseBtn").gameObject;

        // Stored for OnGamePadOpen and for the PushNavBy calls made whenever the local popup
        // opens.
        _popupCloseSerachGO = popupCloseBtn;
        
        // Navigation
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
        {
            //Normal macro track race result scene (with no opponent)
            AddNavButton(continueBtn, null, null, new GameObject[]{ mainMenuBtn }, null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
                    
            // Each AddNavButton call passes a button, four lists of other buttons (null where
            // there are none), the method name to run on OK, and two NavigationAction values. In
            // practice the mail, Facebook and Twitter buttons are not registered as entries of
            // their own.
            AddNavButton(mainMenuBtn, null, new GameObject[]{ carSelectBtn }, null, 
                         new GameObject[]{ mailBtn, facebookBtn, twitterBtn, continueBtn }, "OnMainMenu", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
                    
            AddNavButton(carSelectBtn, new GameObject[]{ mainMenuBtn }, new GameObject[]{ trackSelectBtn }, null, 
                         new GameObject[]{ mailBtn, facebookBtn, twitterBtn, continueBtn }, "OnCarSelection", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
                    
            AddNavButton(trackSelectBtn, new GameObject[]{ carSelectBtn }, null, null, 
                         new GameObject[]{ mailBtn, facebookBtn, twitterBtn, continueBtn }, "OnTrackSelection", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
      
            // The popup close button has no linked buttons, so focus stays on it while the popup
            // holds navigation. OK runs OnPopupClose.
            AddNavButton(popupCloseBtn, null, null, null, null, "OnPopupClose", NavigationAction.HighLightItem, NavigationAction.HighLightItem);            
        }
        else
        {
            //other modes
            AddNavButton(continueBtn, null, null, new GameObject[]{ mailBtn, facebookBtn, twitterBtn, mainMenuBtn }, null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        
            // Outside practice, the three share buttons are registered too. They are linked to
            // each other, to the main menu and to continue.
            AddNavButton(mailBtn, new GameObject[]{ facebookBtn, twitterBtn }, null, new GameObject[]{ mainMenuBtn }, 
                         new GameObject[]{ continueBtn }, "OnEmail", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        
            AddNavButton(facebookBtn, new GameObject[]{ twitterBtn }, new GameObject[]{ mailBtn }, new GameObject[]{ mainMenuBtn }, 
                         new GameObject[]{ continueBtn }, "OnFacebook", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
            
            AddNavButton(twitterBtn, null, new GameObject[]{ facebookBtn, mailBtn }, new GameObject[]{ mainMenuBtn }, 
                         new GameObject[]{ continueBtn }, "OnTwitter", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        
            AddNavButton(mainMenuBtn, null, new GameObject[]{ carSelectBtn }, null, 
                         new GameObject[]{ mailBtn, facebookBtn, twitterBtn, continueBtn }, "OnMainMenu", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
                    
            AddNavButton(carSelectBtn, new GameObject[]{ mainMenuBtn }, new GameObject[]{ trackSelectBtn }, null, 
                         new GameObject[]{ mailBtn, facebookBtn, twitterBtn, continueBtn }, "OnCarSelection", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
                    
            AddNavButton(trackSelectBtn, new GameObject[]{ carSelectBtn }, null, null, 
                         new GameObject[]{ mailBtn, facebookBtn, twitterBtn, continueBtn }, "OnTrackSelection", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        
            AddNavButton(popupCloseBtn, null, null, null, null, "OnPopupClose", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        }
    }
    
    /// <summary>
    /// Fills the fixed labels of the records and stats panels. Outside practice, the bonus,
    /// penalty, total, gain and career values start empty and are filled later by CalculateTotal
    /// and UpdateRecord. Practice shows N/A for those at once, along with the career total.
    /// </summary>
    private void ConfigPanels()
    {      
        // Setup all sub-components
        SpriteText _stext           = null;
        
        //Update Record
        GameObject recordGO         = gf.transform.FindChild("UIRecordsPanel").gameObject;
        
        //Update stats
        GameObject statsGO          = gf.transform.FindChild("UIStatsPanel").gameObject;        
        GameObject nTransform       = statsGO.transform.FindChild("NORMAL_ROOT").gameObject;
        GameObject oTransform       = statsGO.transform.FindChild("OPPT_ROOT").gameObject;                          
        
        string str_race_result              = SESSION.RECORD.RACE_RESULT.ToString();
        string str_time_bonus               = string.Empty;
        string str_dmg_penalty              = string.Empty;
        string str_gain                     = string.Empty;
        string str_total_score              = string.Empty;
        string str_career                   = string.Empty;
        string txt_raceresult               = Language.Get("text_pts");
        string txt_time_bonus               = Language.Get("text_pts");
        string txt_dmg_penalty              = Language.Get("text_pts");
        string txt_total_score              = Language.Get("text_pts");
        string txt_career                   = Language.Get("text_pts");
        
        string str_bestCombo                = SESSION.STAT.BEST_COMBO.ToString();
        string str_timeLeft                 = string.Empty;
        
        // Practice reports the elapsed race time, while the other modes report the time left, both
        // through the same time formatter.
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
            str_timeLeft = GameUtil.getFormattedTime(SESSION.STAT.RACE_TIME, true);
        else
            str_timeLeft = GameUtil.getFormattedTime(SESSION.STAT.TIME_LEFT, true);

        string txt_bestCombo                = Language.Get("text_pts");
        

        string str_unit 		            = string.Empty;
        // The unit label follows the speed unit setting; any other enum value leaves it empty.
        switch(GAME_SETTINGS.UnitType)
        {
            case eSpeedUnit.kph:   
                str_unit		= Language.Get("raceresultd_id_kmh");
                break;
            case eSpeedUnit.mph:
                str_unit		= Language.Get("raceresultd_id_mph");
                break;
        }        
           
        string str_unit_sec     = string.Empty;
        string str_unit_offtrack = string.Empty;
        
        string str_Damage       = SESSION.STAT.VEHCLE_DMG + "%";
        
        // The top speed is kept in miles, as the speedo shows it; under kph it goes through MileToKm.
        string str_topSpeed     = (GAME_SETTINGS.UnitType == eSpeedUnit.kph ? (GameUtil.MileToKm(SESSION.STAT.TOP_SPEED)) : (SESSION.STAT.TOP_SPEED)).ToString();
        
        // Drift time is rounded to whole seconds. The singular label is used when the rounded
        // value is at most 1: 0.3 shows 0 and 1.4 shows 1 with raceresultd_id_sec, while 1.6 shows
        // 2 with raceresultd_id_secs.
        string str_driftTime    = (Mathf.RoundToInt(SESSION.STAT.LONGEST_DRIFT)).ToString();

        if(Mathf.Round(SESSION.STAT.LONGEST_DRIFT) <= 1.0f)
        {
            str_unit_sec	= Language.Get("raceresultd_id_sec");
        }else 
        {
            str_unit_sec	= Language.Get("raceresultd_id_secs");
        }

        string  str_offTrack    = SESSION.STAT.OFF_TRACK.ToString();

        // Zero off-track counts show only the uppercased "none" label with an empty value (see the
        // row below). A count of 1 uses the singular key, and larger counts use the plural.
        if (SESSION.STAT.OFF_TRACK == 0)
        {
            str_unit_offtrack	= Language.Get("raceresultd_id_none").ToUpper();
        }
        else if(SESSION.STAT.OFF_TRACK == 1)
        {
            str_unit_offtrack	= Language.Get("raceresultd_id_time");
        }else
        {
            str_unit_offtrack	= Language.Get("raceresultd_id_times");
        }
        
        string str_opponentScore    = SESSION.STAT.OPPONENT_SCORE.ToString();
        string txt_opponentRsult    = Language.Get("text_pts");

        if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
        {
            str_time_bonus  = "N/A";
            str_dmg_penalty = "N/A";
            str_total_score = "N/A";          
            str_gain        = "N/A";
            txt_time_bonus  = string.Empty;
            txt_dmg_penalty = string.Empty;
            txt_total_score = string.Empty;            
            txt_career      = Language.Get("text_pts");
            
            str_career = SCORE.CareerTotal.ToString();

            // Practice passes the empty unit strings with no leading space, so the N/A rows show
            // no unit. Other modes put a space before each points label.
            UpdateTextValue(recordGO.transform.FindChild("1_RACE_RESULT").gameObject, Language.Get("record_raceresult"), str_race_result, " " + txt_raceresult);
            UpdateTextValue(recordGO.transform.FindChild("2_TIME_BONUS").gameObject, Language.Get("record_time_bonus"), str_time_bonus, string.Empty + txt_time_bonus);
            UpdateTextValue(recordGO.transform.FindChild("3_DMG_PENALTY").gameObject, Language.Get("record_dmg_penalty"), str_dmg_penalty, string.Empty + txt_dmg_penalty);
            UpdateTextValue(recordGO.transform.FindChild("4_TOTAL_SCORE").gameObject, Language.Get("record_total_score"), str_total_score, string.Empty + txt_total_score);
            UpdateTextValue(recordGO.transform.FindChild("5_GAIN").gameObject, Language.Get("record_gain"), str_gain, string.Empty);
            UpdateTextValue(recordGO.transform.FindChild("6_CAREER").gameObject, Language.Get("record_career_total"), str_career, " " + txt_career);            
        }
        else
        {
            UpdateTextValue(recordGO.transform.FindChild("1_RACE_RESULT").gameObject, Language.Get("record_raceresult"), str_race_result, " " + txt_raceresult);
            UpdateTextValue(recordGO.transform.FindChild("2_TIME_BONUS").gameObject, Language.Get("record_time_bonus"), str_time_bonus, " " + txt_time_bonus);
            UpdateTextValue(recordGO.transform.FindChild("3_DMG_PENALTY").gameObject, Language.Get("record_dmg_penalty"), str_dmg_penalty, " " + txt_dmg_penalty);
            UpdateTextValue(recordGO.transform.FindChild("4_TOTAL_SCORE").gameObject, Language.Get("record_total_score"), str_total_score, " " + txt_total_score);
            UpdateTextValue(recordGO.transform.FindChild("5_GAIN").gameObject, Language.Get("record_gain"), str_gain, string.Empty);
            UpdateTextValue(recordGO.transform.FindChild("6_CAREER").gameObject, Language.Get("record_career_total"), str_career, " " + txt_career);            
        }
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)         
        {
            UpdateTextValue(nTransform.transform.FindChild("1_TIME_LEFT").gameObject, Language.Get("stats_practice_time"), str_timeLeft, string.Empty);
        }
        else
        {
            UpdateTextValue(nTransform.transform.FindChild("1_TIME_LEFT").gameObject, Language.Get("stats_time_left"), str_timeLeft, string.Empty);
        }
        UpdateTextValue(nTransform.transform.FindChild("2_VECH_DMG").gameObject, Language.Get("stats_vehicle_dmg"), str_Damage, string.Empty);
        UpdateTextValue(nTransform.transform.FindChild("3_BEST_COMBO").gameObject, Language.Get("stats_best_combo"), str_bestCombo, " " + txt_bestCombo);
        UpdateTextValue(nTransform.transform.FindChild("4_TOP_SPEED").gameObject, Language.Get("stats_top_speed"), str_topSpeed, " " + str_unit);
        UpdateTextValue(nTransform.transform.FindChild("5_LONGEST_DRIFT").gameObject, Language.Get("stats_long_drift"), str_driftTime, " " + str_unit_sec);
        if (SESSION.STAT.OFF_TRACK == 0)
        {
            UpdateTextValue(nTransform.transform.FindChild("6_OFF_TRACK").gameObject, Language.Get("stats_off_track"), string.Empty, str_unit_offtrack);
        }
        else
        {
            UpdateTextValue(nTransform.transform.FindChild("6_OFF_TRACK").gameObject, Language.Get("stats_off_track"), str_offTrack, " " + str_unit_offtrack);    
        }       

        // Multiplayer and tournament show the opponent's score. The player's NORMAL_ROOT block is
        // moved under OPPT_ROOT/HOLDER so both sit in the opponent layout. Other modes hide the
        // opponent block entirely.
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer || GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
        {
            //update opponent info
            UpdateTextValue(oTransform.transform.FindChild("1_OPT_RESULT").gameObject, Language.Get("stats_opponent"), str_opponentScore, " " + txt_opponentRsult);

            GameObject nHolder = oTransform.transform.FindChild("HOLDER").gameObject;
            GameObject another = statsGO.transform.FindChild("NORMAL_ROOT").gameObject;
            
            // Setting transform.parent keeps the world position, so the local position is reset
            // afterwards to line the block up with the holder.
            another.transform.parent = nHolder.transform;
            another.transform.localPosition = Vector3.zero;
        }
        else
        {
            oTransform.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        }   
        
        _stext = recordGO.transform.FindChild("UITextRecordTitle").gameObject.GetComponent<SpriteText>();
        _stext.Text = Language.Get("raceresult_record");
        
        _stext = statsGO.transform.FindChild("UITextStateTitle").gameObject.GetComponent<SpriteText>();
        _stext.Text = Language.Get("raceresult_stats");
    }  
    
    //Common methods called from button
    private void OnBack()
    {
        // Bound to the back arrow, which ConfigButtons always hides; it returns to course
        // selection.
        this.PlaySoundById(UISound.BACK_SOUND);
        StartCoroutine(LoadLevelByName(eGameState.gamestate_select_course));
    }
    
    private void OnContinue()
    {
        // While SESSION.VALID is set, the pending delayed UpdateProfile is cancelled and run at
        // once, and the screen does not leave. On the next press, with VALID cleared, the
        // destination is chosen by mode.
        this.PlaySoundById(UISound.SELECTION_SOUND);
        // return back to tour results or check career results
        if(SESSION.VALID)
        {
            // cancel all Invoke
            CancelInvoke("UpdateProfile");
            UpdateProfile();
        }
        else if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
        {
            // When the tournament stage counter has reached qty, a tournament congratulation is
            // logged, the stage is reset to quater_final, and the congratulations scene loads. Any
            // other stage loads the next drift battle.
            if(GAME_SETTINGS.TOURNAMENT_STAGE == eTournamentStage.qty) // finished qty
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add(eLocalyticsKey.DifficultySettings.ToString(), GAME_SETTINGS.GameDifficulty.ToString());
                RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Congrats_Tournament.ToString(), parameters);                
                GAME_SETTINGS.TOURNAMENT_STAGE = eTournamentStage.quater_final;
                StartCoroutine(LoadLevelByName(eGameState.gamestate_congratulations));
            }
            else
                StartCoroutine(LoadLevelByName(eGameState.gamestate_drift_battle));
        }
        else if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            StartCoroutine(LoadLevelByName(eGameState.gamestate_multiplayer));
        }
        else if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
        {
            StartCoroutine(LoadLevelByName(eGameState.gamestate_select_course));
        }
        else if(GameManager.Instance.Player.Progress == 100 &&
                 GAME_SETTINGS.CongratsScreen == 0) // career complete
        {
            // Career complete at progress 100 shows the congratulations scene only once.
            // CongratsScreen is set to 1, so later results go to course selection.
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add(eLocalyticsKey.DifficultySettings.ToString(), GAME_SETTINGS.GameDifficulty.ToString());
            RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Congrats_Career.ToString(), parameters);      
            GAME_SETTINGS.CongratsScreen = 1;
            StartCoroutine(LoadLevelByName(eGameState.gamestate_congratulations));
        }
        else
            StartCoroutine(LoadLevelByName(eGameState.gamestate_select_course));
    }
    
    private void OnCarSelection()
    {
        this.PlaySoundById(UISound.NAVIGATION_SOUND);
        // Same pattern as OnContinue: while the session is valid, the press only settles the
        // profile; afterwards it opens vehicle selection.
        if(SESSION.VALID)
        {
            CancelInvoke("UpdateProfile");
            UpdateProfile();
        }
        else
        {
            StartCoroutine(LoadLevelByName(eGameState.gamestate_select_vehicle));
        }
    }

    private void OnEmail()
    {
        this.PlaySoundById(UISound.EXTRA_SOUND);
        // The track name is split on commas and only the first part goes into messages. A name
        // without commas is used whole.
        string[] names      = TRACKS.GetTrackName(m_currentTrack).Split(',');

        string message      = String.Empty;
        
        // The default email formats the player name, RACE_RESULT and the track. Multiplayer
        // replaces it with a won or lost text naming the remote player.
        message    = String.Format(Language.Get("social_em_post_msg_android"), GameManager.Instance.Player.Name, SESSION.RECORD.RACE_RESULT, names[0]);

        if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            if(SESSION.STAT.PLAYER_WON)
                message    = String.Format(Language.Get("social_em_post_msgwon_mm_android"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName);
            else
                message    = String.Format(Language.Get("social_em_post_msglost_mm_android"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName);
        }
        
       // Send email

        string subject      = string.Empty;
        subject             = Language.Get("social_email_subject_android");
        RRPlugin.RRPlugins.GetInstance().Mail.SharePost(subject, message);        
    }
    
    private void mailComposerFinished()
    {
        // Runs on the mail plugin's success event. It logs two analytics events and shows a
        // success popup; unlike Facebook and Twitter, mail pays no reward.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add(eLocalyticsKey.SocialShare.ToString(), eLocalyticsKey.EmailShare.ToString());
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Social_Share.ToString(), parameters);
        
        Dictionary<string, string> parameters2 = new Dictionary<string, string>();
        parameters2.Add(eLocalyticsKey.EmailShare.ToString(), "EmailShare_Count");
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Race_Results.ToString(), parameters2);
        
        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), Language.Get("EMAIL_SENT"));
    }
    
    private void OnFacebook()
    {
        // After the first post callback this plays the locked sound and returns. Otherwise it
        // posts straight away when a Facebook session exists.
        if(!facebookRewardSession)
        {
            this.PlaySoundById(UISound.LOCKED_UPGRADE);            
            return;
        }
        else
        {
            this.PlaySoundById(UISound.EXTRA_SOUND);
        }
        
        // Logged in and ready to receipe feed
        if (RRPlugin.RRPlugins.GetInstance().Facebook.IsSessionValid())
        {
            postFacebookMSG();
        }
        else
        {
            // Without a session, this only requests login with the email read permission. No post
            // is made from this branch.
            string[] readPermissions = new string[]{ "email"};
            RRPlugin.RRPlugins.GetInstance().Facebook.LoginWithReadPermissions(readPermissions);
        }
    }
    
    private void facebookPost(string url)
    {
    }
    
    private void facebookPostFailed(P31Error error)
    {
        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_problem"), Language.Get("text_problem_sharing_post"), this, "OnPopupDone");
    }

    private void OnFBMessagePosted(string error, object result)
    {
        // The Facebook reward session ends on any callback, error or not, so the button cannot
        // post twice.
        facebookRewardSession = false;
        
        if(error != null)
        {
         PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_problem"), Language.Get("text_problem_sharing_post"), this, "OnPopupDone");
        }
        else
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add(eLocalyticsKey.SocialShare.ToString(), eLocalyticsKey.FacebookShare.ToString());
            RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Social_Share.ToString(), parameters);
            
            Dictionary<string, string> parameters2 = new Dictionary<string, string>();
            parameters2.Add(eLocalyticsKey.FacebookShare.ToString(), "FacebookShare_Count");
            RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Race_Results.ToString(), parameters2);
            
            // The reward is paid while the running SharePostReward total is below
            // MAX_SCORE_REWARD_AMOUNT. Each payment adds EXPMultiplier(MAX_SCORE_REWARD_AMOUNT) to
            // that total, so a multiplied amount at or above the max reaches the cap in one
            // payment.
            if(GAME_SETTINGS.SharePostReward < GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT)
            {
                int amount = GameManager.Instance.Player.EXPMultiplier(GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT);
                GAME_SETTINGS.SharePostReward += amount;
                // UpdateCashGain shows +amount now and adds it to Money three seconds later in
                // HideCashGain. This SyncProfileDetails therefore still shows the old balance.
                UpdateCashGain(amount);
                SyncProfileDetails();

                PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_reward"), string.Format(Language.Get("record_share_reward_earn") , amount), this, "OnPopupDone");

                Dictionary<string, string> parameters3 = new Dictionary<string, string>();
                parameters3.Add(eLocalyticsKey.Rewards.ToString(), amount.ToString());
                RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Race_Results.ToString(), parameters3);
            }
            else
            {
                 PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), Language.Get("FB_POST_DONE"), this, "OnPopupDone");
            }
        }
    }
    
    private void OnMainMenu()
    {
        this.PlaySoundById(UISound.NAVIGATION_SOUND);
        
        // While the session is valid, the press only settles the profile; afterwards it loads the
        // main menu.
        if(SESSION.VALID)
        {
            // cancel all Invoke
            CancelInvoke("UpdateProfile");
            UpdateProfile();
        }else
        {
            StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
        }
    }
    
    private void OnTrackSelection()
    {
        this.PlaySoundById(UISound.NAVIGATION_SOUND);
        // After the profile is settled, multiplayer returns to the multiplayer state and every
        // other mode to course selection.
        if(SESSION.VALID)
        {
            CancelInvoke("UpdateProfile");
            UpdateProfile();
        }
        else
        {
            // go back to multiplayer when you are in multiplayer
            if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
                StartCoroutine(LoadLevelByName(eGameState.gamestate_multiplayer));
            else
                StartCoroutine(LoadLevelByName(eGameState.gamestate_select_course));
        }
    }
    
    private void OnTwitter()
    {
        this.PlaySoundById(UISound.EXTRA_SOUND);
        // When logged in, the tweet is posted at once with the name, TOTAL_SCORE (the email uses
        // RACE_RESULT instead) and the track. Otherwise only login starts, and twitterLogin posts
        // the same message on success.
        if (RRPlugin.RRPlugins.GetInstance().Twitter.IsLoggedIn())
        {                
            string[] names      = TRACKS.GetTrackName(m_currentTrack).Split(',');
                            
            string message      = String.Format(Language.Get("social_tw_post_msg_android"), GameManager.Instance.Player.Name, SESSION.RECORD.TOTAL_SCORE, names[0]);

            if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
            {
                if(SESSION.STAT.PLAYER_WON)
                    message    = String.Format(Language.Get("social_tw_post_msgwon_mm_android"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName);
                else
                    message    = String.Format(Language.Get("social_tw_post_msglost_mm_android"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName);
            }
            
            RRPlugin.RRPlugins.GetInstance().Twitter.PostStatusUpdate(message);
        }
        else
        {
            RRPlugin.RRPlugins.GetInstance().Twitter.Login();
        }
    }

    private void facebookLogin()
    {
        Debug.Log("Successfully logged in to Facebook");
    }

    private void facebookLoginFailed()
    {
        // The yes button runs OnFacebook again, retrying the login or post.
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_problem"), Language.Get("text_login_fail"), this, "OnFacebook", null);
    }

    private void reauthorizationSucceededEvent()
    {
	    Debug.Log("reauthorizationSucceededEvent");
        postFacebookMSG();
    }   
    
    private void postFacebookMSG()
    {
        string[] names      = TRACKS.GetTrackName(m_currentTrack).Split(',');
        // The message keys are chosen by Android target: the Amazon target uses the _amazon keys
        // and every other target the _android keys. Both share the same image and app URLs.
        if(CONST.ANDROID_TARGET == CONST.AndroidTarget.Amazon) // amazon
        {
            string message      = String.Format(Language.Get("social_fb_post_msg_amazon"), GameManager.Instance.Player.Name, SESSION.RECORD.TOTAL_SCORE, names[0]);
            
            if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
            {
                if(SESSION.STAT.PLAYER_WON)
                    message    = String.Format(Language.Get("social_fb_post_msgwon_mm_amazon"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName);
                else
                    message    = String.Format(Language.Get("social_fb_post_msglost_mm_amazon"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName);
            }
            
            RRPlugin.RRPlugins.GetInstance().Facebook.ShareImagePost(message, CONST.FB_IMAGE_URL, CONST.FB_APP_URL);
        }
        else
        {
            string message      = String.Format(Language.Get("social_fb_post_msg_android"), GameManager.Instance.Player.Name, SESSION.RECORD.TOTAL_SCORE, names[0]);
            
            if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
            {
                if(SESSION.STAT.PLAYER_WON)
                    message    = String.Format(Language.Get("social_fb_post_msgwon_mm_android"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName);
                else
                    message    = String.Format(Language.Get("social_fb_post_msglost_mm_android"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName);
            }
            
            RRPlugin.RRPlugins.GetInstance().Facebook.ShareImagePost(message, CONST.FB_IMAGE_URL, CONST.FB_APP_URL);
        }
    }

    private void twitterLogin(string username)
    {
        // Hooked to the login success event. It builds the same message as OnTwitter and posts
        // without a second tap.
        Debug.Log("Successfully logged in to Twitter");
        
        string[] names      = TRACKS.GetTrackName(m_currentTrack).Split(',');
        
        string message      = String.Format(Language.Get("social_tw_post_msg_android"), GameManager.Instance.Player.Name, SESSION.RECORD.TOTAL_SCORE, names[0]);

        if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            if(SESSION.STAT.PLAYER_WON)
                message    = String.Format(Language.Get("social_tw_post_msgwon_mm_android"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName);
            else
                message    = String.Format(Language.Get("social_tw_post_msglost_mm_android"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName);
        }
        
        RRPlugin.RRPlugins.GetInstance().Twitter.PostStatusUpdate(message);
    }

    private void twitterLoginFailed(string error)
    {
        Debug.Log("Twitter login failed: " + error);
        // The yes button reruns OnTwitter, which retries login because the player is still not
        // logged in.
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_problem"), Language.Get("text_login_fail"), this, "OnTwitter", null);
    }
    
    private void twitterPost()
    {
        // Reached through requestSucceededEvent. It logs share analytics, then pays
        // EXPMultiplier(MAX_SCORE_REWARD_AMOUNT) once per player, guarded by
        // TwitterShareScoreBonus; later posts show only the done popup. The cash lands through
        // UpdateCashGain's delayed HideCashGain.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(eLocalyticsKey.SocialShare.ToString(), eLocalyticsKey.TwitterShare.ToString());
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Social_Share.ToString(), parameters);
	
		Dictionary<string, string> parameters2 = new Dictionary<string, string>();
		parameters2.Add(eLocalyticsKey.TwitterShare.ToString(), "TwitterShare_Count");
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Race_Results.ToString(), parameters2);
		
		Debug.Log("Successfully posted to Twitter");

		int amount = GameManager.Instance.Player.EXPMultiplier(GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT);
		  
		if(!GameManager.Instance.Player.TwitterShareScoreBonus)
		{
			GameManager.Instance.Player.TwitterShareScoreBonus = true;
			UpdateCashGain(amount);
			SyncProfileDetails();
			
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_reward"), string.Format(Language.Get("record_share_reward_earn") , amount), this, "OnPopupDone");

				Dictionary<string, string> parameters3 = new Dictionary<string, string>();
				parameters3.Add(eLocalyticsKey.Rewards.ToString(), amount.ToString());
				RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Race_Results.ToString(), parameters3);
		}
		else
		{
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), Language.Get("TW_POST_DONE"), this, "OnPopupDone");
		}     
    }
    
    private void twitterPostFailed(string error)
    {
        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_problem"), Language.Get("text_problem_sharing_post"), this, "OnPopupDone");
    }

	private void requestSucceededEvent(object response)
	{
        // Bound to OnRequestDidFinishEvent, so each finished Twitter request runs twitterPost.
        twitterPost();
	}
    //================SOME TWEAKS============================================
  
  	private void InitialSimulation()
    {
        // Each group tweens from its ±xOffSet start to local x = 0, linear, over simulationTime
        // seconds.
        GameObject ui = null;
        
        ui  = gf.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
        iTween.MoveTo(ui, iTween.Hash("x", 0, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
        ui  = gf.transform.FindChild("UIStatsPanel").gameObject;
        iTween.MoveTo(ui, iTween.Hash("x", 0, "islocal", true, "time", simulationTime, "easeType", "linear"));

        ui  = gf.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
        iTween.MoveTo(ui, iTween.Hash("x", 0, "islocal", true, "time", simulationTime, "easeType", "linear"));

        ui  = gf.transform.FindChild("UIRecordsPanel").gameObject;
        iTween.MoveTo(ui, iTween.Hash("x", 0, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
        // Non-practice valid sessions lock input, update career achievements and count the totals.
        // Non-practice sessions no longer valid only refresh the record rows. Practice clears
        // VALID first, so its buttons leave the screen at once while counting and the delayed
        // UpdateProfile still run.
        if(GameManager.Instance.PlayMode != ePlayMode.playmode_practice)
        {
            if(SESSION.VALID)
            {
                // Input stays locked until UpdateProfile unlocks it, or until OnApplicationPause
                // clears the lock when the app resumes.
                UIManager.instance.LockInput();
                
                // only for career
                if(GameManager.Instance.PlayMode == ePlayMode.playmode_career)
                    ACHIEVEMENT.UpdateAchievement(m_currentTrack, TRACKS.GetTrackAchievement(m_currentTrack));
                
                StartCoroutine(CalculateTotal());
            }else
            {
                // Update record
                UpdateRecord();
            }
        }
        else
        {
            SESSION.VALID = false;
            StartCoroutine(CalculateTotal());
        }

        // With a controller connected, a button is focused at once so the screen can be driven
        // without touch.
        if(RRInput.AnyActiveController())
        {
            FindNextNav();
        }
    }
    
    // calculate timebonus and dmgpenalty
    private	IEnumerator CalculateTotal()
    {
        int     timeBonus   = 0;
        int     dmgPenalty  = 0;

        // The bonus and penalty values are written straight into the VALUE children of their rows,
        // bypassing UpdateTextValue.
        GameObject recordGO         = gf.transform.FindChild("UIRecordsPanel").gameObject;
        SpriteText  timeText        = recordGO.transform.FindChild("2_TIME_BONUS/VALUE").gameObject.GetComponent<SpriteText>();
        SpriteText  dmgText         = recordGO.transform.FindChild("3_DMG_PENALTY/VALUE").gameObject.GetComponent<SpriteText>();
        
        rollongFX = UISoundController.GetInstance().PlayRollingSound();
        
        // Both counters rise by 10 per step while both are within their targets. With TIME_BONUS
        // 35 and DMG_PENALTY -20, steps show 10/-10, 20/-20, then 30 and the stored -20. The next
        // check sees 30 > 20 and stops, and the lines after the loop write the exact 35 and -20.
        while((timeBonus <= SESSION.RECORD.TIME_BONUS) && (dmgPenalty <= Mathf.Abs(SESSION.RECORD.DMG_PENALTY)) && keepRolling)
        {
            timeBonus   += 10;
            dmgPenalty  += 10;
            
            if(timeBonus <= SESSION.RECORD.TIME_BONUS)
                timeText.Text   = timeBonus.ToString();
            else
                timeText.Text   = SESSION.RECORD.TIME_BONUS.ToString();
            
            // The penalty is compared by absolute value and shown with a leading minus. Once the
            // counter passes it, the stored value is printed as it is.
            if(dmgPenalty <= Mathf.Abs((SESSION.RECORD.DMG_PENALTY)))
                dmgText.Text    = "-" + dmgPenalty;
            else
                dmgText.Text    = SESSION.RECORD.DMG_PENALTY.ToString();
            
            yield return new WaitForSeconds(rollingIntervel);
        }
        
        UnityEngine.Object.Destroy(rollongFX);
        rollongFX = null;
        
        timeText.Text	= SESSION.RECORD.TIME_BONUS.ToString();
        dmgText.Text	= SESSION.RECORD.DMG_PENALTY.ToString();
        
        // Outside multiplayer with a positive GAIN, the label shows EXPMultiplier(GAIN) plus the
        // daily bonus. Otherwise it shows only a positive daily bonus. Money is not changed here;
        // UpdateProfile pays it.
        if(GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer && SESSION.RECORD.GAIN > 0)
        {
            PlaySoundById(UISound.CASH_GAIN);
            
            this.m_addonText.Hide(false);
            this.m_addonText.Text = "+" + ((GameManager.Instance.Player.EXPMultiplier(SESSION.RECORD.GAIN) + bonusDailyRewardEXP).ToString("N0"));
        }
        else if(bonusDailyRewardEXP > 0)
        {
            PlaySoundById(UISound.CASH_GAIN);
            this.m_addonText.Hide(false);
            this.m_addonText.Text = "+" + (bonusDailyRewardEXP).ToString("N0");
        }
        
        // Update records UI
        UpdateRecord();
        
        //update profile after 3 seconds
        Invoke("UpdateProfile", 3.0f);
    }

    /// <summary>
    /// Clearing VALID first stops the navigation buttons from rerunning this and lets them leave on
    /// the next press. Money gains EXPMultiplier of GAIN clamped to 0..2000, plus the daily bonus;
    /// GAIN 2500 with no bonus adds EXPMultiplier(2000). Multiplayer and practice add only the
    /// daily bonus.
    /// </summary>
    private void UpdateProfile()
    {
        // wait for popup
        SESSION.VALID = false;
        UIManager.instance.UnlockInput(false);
        
        if(GameManager.Instance.PlayMode != ePlayMode.playmode_practice)
        {
            this.m_addonText.Hide(true);
            
            // update gain
            if(GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer)
            {
                GameManager.Instance.Player.Money   += 
                        GameManager.Instance.Player.EXPMultiplier(Mathf.Clamp(SESSION.RECORD.GAIN, 0, 2000)) + bonusDailyRewardEXP;
            }
            else
            {
                GameManager.Instance.Player.Money   += bonusDailyRewardEXP;
            }
            SyncProfileDetails();            
        }
        else
        {
            this.m_addonText.Hide(true);

            GameManager.Instance.Player.Money   += bonusDailyRewardEXP;
            SyncProfileDetails();
        }
        
        // Non-practice modes continue to the medal and result popups. Practice goes straight to
        // the ad offer.
        if(GameManager.Instance.PlayMode != ePlayMode.playmode_practice)
        {
            UpdateUserRecord();
        }else
        {
            ShowAd();
        }
    }

    /// <summary>
    /// Shows +amount and schedules HideCashGain three seconds on, which pays whatever
    /// m_cashGainAmount holds when it runs.
    /// </summary>
    private void UpdateCashGain(int amount)
    {
        PlaySoundById(UISound.CASH_GAIN);
        
        m_cashGainAmount = amount;
        
        this.m_addonText.Hide(false);
        this.m_addonText.Text = "+" + (m_cashGainAmount.ToString("N0"));
        
        Invoke("HideCashGain", 3.0f);
    }
    
    private void HideCashGain()
    {
        this.m_addonText.Hide(true);
        // Share rewards are shown in multiplayer but added to Money only in other modes.
        if(GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer)
        {
            GameManager.Instance.Player.Money   += m_cashGainAmount;
        }
        
        SyncProfileDetails();
    }
    
    private void UpdateRecord()
    {
        // Fills the total, gain and career rows. Multiplayer shows N/A for gain; other modes show
        // $ followed by the multiplied GAIN with N0 separators. The career total is read from
        // SCORE as it stands at this call.
        GameObject recordGO         = gf.transform.FindChild("UIRecordsPanel").gameObject;

        UpdateTextValue(recordGO.transform.FindChild("4_TOTAL_SCORE").gameObject, Language.Get("record_total_score"), SESSION.RECORD.TOTAL_SCORE.ToString(), " " + Language.Get("text_pts"));
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
            UpdateTextValue(recordGO.transform.FindChild("5_GAIN").gameObject, Language.Get("record_gain"), "N/A", string.Empty);
        else
            UpdateTextValue(recordGO.transform.FindChild("5_GAIN").gameObject, Language.Get("record_gain"), "$" + GameManager.Instance.Player.EXPMultiplier(SESSION.RECORD.GAIN).ToString("N0"), Language.Get("raceresultd_id_cash"));
        UpdateTextValue(recordGO.transform.FindChild("6_CAREER").gameObject, Language.Get("record_career_total"), SCORE.CareerTotal.ToString(), " " + Language.Get("text_pts"));
    }
    
    private void UpdateTextValue(GameObject go, string attibText, string valueText, string text)
    {
        SpriteText _stext           = null;
        // ATTRIB and VALUE children must exist under go. VALUE_TEXT is optional, and the unit text
        // is dropped when it is missing.
        _stext                      = go.transform.FindChild("ATTRIB").gameObject.GetComponent<SpriteText>();
        _stext.Text                 = attibText;
        _stext                      = go.transform.FindChild("VALUE").gameObject.GetComponent<SpriteText>();
        _stext.Text                 = valueText;
        
        Transform textValue  = (go.transform.FindChild("VALUE_TEXT"));
        
        if(textValue != null)
        {
            _stext                      = textValue.gameObject.GetComponent<SpriteText>();
            _stext.Text                 = text;
        }
    }

    // userrecord methods
    private void UpdateUserRecord()
    {
        // Sets up the shared popup layer for the current mode. The close button and background
        // panel are pointed at this object, the close button gets a 2x touch scale, and each
        // branch chooses which method they call.
        UIButton            _ui     = null;
        
        //Update career, multiplayer, tournament medals
        GameObject medalsButtons    = m_popupLayer.transform.FindChild("UIMedals").gameObject;
        
        // Get the popup panel to handle any clicks
        UIButton popupPanel         = m_popupLayer.transform.FindChild("UIPopupPanel").gameObject.GetComponent<UIButton>();
        
        SpriteText title            = m_popupLayer.transform.FindChild("UITextTitle").gameObject.GetComponent<SpriteText>();

        //Update popup body
        SpriteText bodyText         = m_popupLayer.transform.FindChild("UITextBodyWinGold").gameObject.GetComponent<SpriteText>();
                                    
        SpriteText warningText       = m_popupLayer.transform.FindChild("UITextBodyWinLost").gameObject.GetComponent<SpriteText>();

        // Set up popup

        UIButton popupCloseBtn     = m_popupLayer.transform.FindChild("UICloseBtn").gameObject.GetComponent<UIButton>(); 
        popupCloseBtn.scriptWithMethodToInvoke = this;
        popupCloseBtn.touchScaleFactor = new Vector3(2,2,1);

        popupPanel.scriptWithMethodToInvoke = this;
      
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_career)
        {                      
      
            m_prevMedal = SCORE.GetMedalByTrack(m_currentTrack);
            
            // Career medals come from TOTAL_SCORE thresholds, checked only at or above bronze and
            // gold first; a score between SILVER_CUP_PTS and GOLDEN_CUP_PTS gives silver. Below
            // bronze no medal is assigned here and m_currentMedal keeps its earlier value. Only
            // gold increments EventWon.
            if(SESSION.RECORD.TOTAL_SCORE >= CONST.BRONZE_CUP_PTS)
            {
                if(SESSION.RECORD.TOTAL_SCORE >= CONST.GOLDEN_CUP_PTS)
                {
                    m_currentMedal  = eMedal.gold;
                    SCORE.SetMedalByTrack(m_currentTrack, eMedal.gold);
                    SCORE.EventWon += 1;
                }
                else if(SESSION.RECORD.TOTAL_SCORE >= CONST.SILVER_CUP_PTS)
                {
                    m_currentMedal  = eMedal.silver;
                    SCORE.SetMedalByTrack(m_currentTrack, eMedal.silver);
                }else
                {
                    m_currentMedal  = eMedal.bronze;
                    SCORE.SetMedalByTrack(m_currentTrack, eMedal.bronze);
                }
            }
            
            // The race score goes to SCORE as the track's best score whatever medal was earned.
            SCORE.SetBestScoreByTrack(m_currentTrack, SESSION.RECORD.TOTAL_SCORE);

            UserCareerCongrats();
        }
        else if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            PlaySoundById(UISound.POPUP_APPEAR);
            
            // Shows the whole layer, then hides the gold body text and all medal buttons, and
            // reveals only WON or LOST. The close button, the panel and the medal all lead to
            // OnQueuedPopupDone.
            m_popupLayer.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
            bodyText.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            medalsButtons.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            
            if(SESSION.STAT.PLAYER_WON)
            {
                m_resultStr = Language.Get("text_won");
                warningText.Text = Language.Get("text_you_won");
                title.Text      = Language.Get("popup_congratulation_title");
                _ui             = medalsButtons.transform.FindChild("WON").gameObject.GetComponent<UIButton>();	
  
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add(eLocalyticsKey.MultiplayerResult.ToString(), "Won");
                RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Multiplayer.ToString(), parameters);
            }
            else
            {
                m_resultStr = Language.Get("text_lost");
                warningText.Text = Language.Get("text_you_lost");
                title.Text      = Language.Get("popup_try_title");
                _ui             = medalsButtons.transform.FindChild("LOST").gameObject.GetComponent<UIButton>();
                
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add(eLocalyticsKey.MultiplayerResult.ToString(), "Lost");
                RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Multiplayer.ToString(), parameters);
            }
            
            _ui.Hide(false);
            _ui.scriptWithMethodToInvoke       = this;
            
            popupCloseBtn.methodToInvoke       = "OnQueuedPopupDone";
            popupPanel.methodToInvoke          = "OnQueuedPopupDone";
            _ui.methodToInvoke                 = "OnQueuedPopupDone";
            
            localPopupIsActive = true;
            
            if(RRInput.AnyActiveController())
            {
                // With a controller, navigation is pushed onto the popup close button until PopNav
                // releases it.
                PushNavBy(_popupCloseSerachGO);
            }
        }
        else if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
        {
            PlaySoundById(UISound.POPUP_APPEAR);
            
            // A tie counts as a win. Before the final stage a standard info popup reports the win
            // with the stage number. At the final, the local popup layer shows WON instead.
            if(SESSION.RECORD.TOTAL_SCORE >= SESSION.STAT.OPPONENT_SCORE) // win
            {   
                CONST.AI_HAS_COSTUME = false;
                

                m_resultStr = Language.Get("text_won");
                
                if(GAME_SETTINGS.TOURNAMENT_STAGE < eTournamentStage.final) // not final
                {
                    PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_you_won"), string.Format(Language.Get("text_torunament_win"), (int)GAME_SETTINGS.TOURNAMENT_STAGE).ToUpper(), this, "OnQueuedPopupDone");
                }
                else // final
                {      
                    m_popupLayer.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
                    bodyText.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
                    medalsButtons.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);      
                   
                    title.Text      = Language.Get("popup_congratulation_title");
                    
                    warningText.Text   = Language.Get("text_you_won");
                                   
                    _ui             = medalsButtons.transform.FindChild("WON").gameObject.GetComponent<UIButton>();
                    _ui.Hide(false);
                    _ui.scriptWithMethodToInvoke       = this;
                    
                    popupCloseBtn.methodToInvoke       = "OnQueuedPopupDone";
                    popupPanel.methodToInvoke          = "OnQueuedPopupDone";
                    _ui.methodToInvoke                 = "OnQueuedPopupDone";

                    localPopupIsActive = true;
                    
                    if(RRInput.AnyActiveController())
                    {
                        PushNavBy(_popupCloseSerachGO);
                    }
                }
                
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add(eLocalyticsKey.TournamentResult.ToString(), "Won");
                RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Tournament.ToString(), parameters);
                
                // Every win advances the stage by one enum step; OnContinue reads the result when
                // choosing the next scene.
                GAME_SETTINGS.TOURNAMENT_STAGE  = (eTournamentStage)((int)GAME_SETTINGS.TOURNAMENT_STAGE + 1);
            }
            else // lose
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add(eLocalyticsKey.TournamentResult.ToString(), "Lost");
                RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Tournament.ToString(), parameters);
                
                m_resultStr = Language.Get("text_lost");

                // A loss offers a retry of the same track through OnTryAgain, or leaving to the
                // main menu through OnExitTournamnet.
                PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_you_lost"), Language.Get("text_tournament_lost"), this, "OnTryAgain", "OnExitTournamnet");                
            }
        }
    }  

    private void OnPopupClose()
    {
        // Back with the local popup open goes where the popup's own buttons go: career continues
        // to unlocks, and other modes to OnQueuedPopupDone.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_career)
        {   
            UnlockCareerItem();
        }
        else
        {
            OnQueuedPopupDone();
        }        
    }

    private void OnTryAgain()
    {
        this.PlaySoundById(UISound.SELECTION_SOUND);
        // The session is reset and marked valid again, so the next results screen runs the full
        // counting and reward flow. Career reloads its own track's scene; other modes load the
        // CONST.TRACK_TYPE scene.
        SESSION.Reset();
        SESSION.VALID = true;
        
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_career)
        {
            StartCoroutine(LoadLevelByName(TRACKS.GetSceneNameFromTrack(m_currentTrack)));
        }
        else
            StartCoroutine(LoadLevelByName(TRACKS.GetSceneNameFromTrack(CONST.TRACK_TYPE)));
    }
    
    private void OnExitTournamnet()
    {
        StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
    }
       
    private void UserCareerCongrats()
    {                
        // With no medal there is nothing to celebrate, so the flow goes straight to the unlock
        // step.
        if(m_currentMedal == eMedal.none)
        {
            UnlockCareerItem();
        }
        else
        {      
            // Shows the popup with the congrats title and the body text for the medal, and hides
            // every medal button but the one named by the uppercased enum name (gold looks up
            // GOLD). All three click targets lead to UnlockCareerItem.
            m_popupLayer.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
            UIButton            _ui     = null;
            
            //Update career, multiplayer, tournament medals
            SpriteText title            = m_popupLayer.transform.FindChild("UITextTitle").gameObject.GetComponent<SpriteText>();
            
            //Update popup body
            SpriteText bodyText         = m_popupLayer.transform.FindChild("UITextBodyWinGold").gameObject.GetComponent<SpriteText>();
                                        
            SpriteText warningText       = m_popupLayer.transform.FindChild("UITextBodyWinLost").gameObject.GetComponent<SpriteText>();
            UIButton popupCloseBtn     = m_popupLayer.transform.FindChild("UICloseBtn").gameObject.GetComponent<UIButton>();    
            popupCloseBtn.touchScaleFactor = new Vector3(2,2,1);
            popupCloseBtn.scriptWithMethodToInvoke = this;
            
            // Get the popup panel to handle any clicks
            UIButton popupPanel         = m_popupLayer.transform.FindChild("UIPopupPanel").gameObject.GetComponent<UIButton>();
            popupPanel.scriptWithMethodToInvoke = this;
            warningText.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            title.Text                    = Language.Get("text_congrats");
            GameObject medalButtons              = m_popupLayer.transform.FindChild("UIMedals").gameObject;
            medalButtons.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            
            switch(m_currentMedal)
            {
                case eMedal.gold:
                    bodyText.Text                 = Language.Get("text_you_won_gold");
                    _ui                           = medalButtons.transform.FindChild(m_currentMedal.ToString().ToUpper()).gameObject.GetComponent<UIButton>();
                    break;
                case eMedal.silver:
                    bodyText.Text                 = Language.Get("text_you_won_silver");
                    _ui                           = medalButtons.transform.FindChild(m_currentMedal.ToString().ToUpper()).gameObject.GetComponent<UIButton>();
                    break;
                case eMedal.bronze:
                    bodyText.Text                 = Language.Get("text_you_won_bronze");
                    _ui                           = medalButtons.transform.FindChild(m_currentMedal.ToString().ToUpper()).gameObject.GetComponent<UIButton>();
                    break;
            }
            
            _ui.Hide(false);
            _ui.scriptWithMethodToInvoke = this;
            
            popupCloseBtn.methodToInvoke = "UnlockCareerItem";
            popupPanel.methodToInvoke    = "UnlockCareerItem";
            _ui.methodToInvoke           = "UnlockCareerItem";
            
            localPopupIsActive = true;
            
            if(RRInput.AnyActiveController())
            {
                PushNavBy(_popupCloseSerachGO);
            }            
        }
    }

    private void UpgradeUnlock(eUpgrade upgrade)
    {
        // Takes the first locked stage, checked in order Stage2, Stage3, Stage4, and does nothing
        // if none is locked. It unlocks that stage and queues a popup for its category. If
        // GetUnlockAllCount returns exactly 39, or MaxAllStats is set, nothing is unlocked or
        // queued.
        eUpgradeStage   stage       = eUpgradeStage.None;
        eUpgradeCategory category       = UPGRADES.GetUpgradeCategory(upgrade);
        bool        isLocked    = false;
        
        if(UNLOCKING.IsLokced(upgrade, eUpgradeStage.Stage2))
        {
            isLocked = true;
            stage = eUpgradeStage.Stage2;
        }
        else if(UNLOCKING.IsLokced(upgrade, eUpgradeStage.Stage3))
        {
            isLocked = true;
            stage = eUpgradeStage.Stage3;
        }
        else if(UNLOCKING.IsLokced(upgrade, eUpgradeStage.Stage4))
        {
            isLocked = true;
            stage = eUpgradeStage.Stage4;
        }
        
        //unlock all check for bugging case
        int unlockAllCount = GameManager.Instance.Player.GetUnlockAllCount(category);
        bool unlockonly = false;
        if(unlockAllCount == 39 || GameManager.Instance.Player.MaxAllStats)
        {
            unlockonly = true;
            Debug.Log("All Car's upgrade Unlocked by purchase!!");
        }
        
        if(isLocked && !unlockonly)
        {
            UNLOCKING.UnlockUpgrade(upgrade, stage);
            // Only the Performance, DriveTrain and Handling categories queue a popup. The popups
            // are shown later, when UnlockCareerItem calls ShowQueuedPopup.
            switch(category)
            {
                case eUpgradeCategory.Performance:
                    PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), Language.Get("text_congrats_performance"));
                    break;
                case eUpgradeCategory.DriveTrain:
                    PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), Language.Get("text_congrats_drivetrain"));
                    break;
                case eUpgradeCategory.Handling:
                    PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), Language.Get("text_congrats_handling"));
                    break;
            }
        }
    }
    
    private void UnlockCareerItem()
    {
        bool    isTrackUnlocked     = false;
        int     currTrackIndex      = m_trackIndex;
        int     nextTrackIndex      = currTrackIndex;
        int     achievementCount    = ACHIEVEMENT.GetAchievementCount(m_currentTrack);
        
        // Closes the local popup, then runs upgrade, track and secret-car unlocks in that order,
        // queueing a popup for each. It ends by showing the queue, with OnQueuedPopupDone as the
        // follow-up.
        PlaySoundById(UISound.OVERLAY_CLOSE);
        m_popupLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        localPopupIsActive = false;
               
        // Operations for upgrades (3 upgrades per car)
        switch(m_currentMedal)
        {
            // A medal unlocks the track's upgrade slot for itself and every lower medal: gold gets
            // slots 0, 1 and 2, silver 1 and 2, bronze 2. A per-track flag in SCORE guards each
            // slot, so a bronze run followed by a gold run unlocks only slots 0 and 1 the second
            // time.
            case eMedal.gold:
                // Medal value for the current track
                if(SCORE.GetUpgradeUnlockByTrack( m_currentTrack, eMedal.gold ) == 0)
                {
                    UpgradeUnlock(UNLOCKING.UPGRADE_UNLOCK[currTrackIndex][0]);
                    SCORE.SetUpgradeUnlockByTrack( m_currentTrack, eMedal.gold );
                }
                if(SCORE.GetUpgradeUnlockByTrack( m_currentTrack, eMedal.silver ) == 0)
                {
                    UpgradeUnlock(UNLOCKING.UPGRADE_UNLOCK[currTrackIndex][1]);
                    SCORE.SetUpgradeUnlockByTrack( m_currentTrack, eMedal.silver );
                }
                if(SCORE.GetUpgradeUnlockByTrack( m_currentTrack, eMedal.bronze ) == 0)
                {
                    UpgradeUnlock(UNLOCKING.UPGRADE_UNLOCK[currTrackIndex][2]);
                    SCORE.SetUpgradeUnlockByTrack( m_currentTrack, eMedal.bronze );
                }
                break;
                
            case eMedal.silver:
                if(SCORE.GetUpgradeUnlockByTrack( m_currentTrack, eMedal.silver ) == 0)
                {
                    UpgradeUnlock(UNLOCKING.UPGRADE_UNLOCK[currTrackIndex][1]);
                    SCORE.SetUpgradeUnlockByTrack( m_currentTrack, eMedal.silver );
                }
                if(SCORE.GetUpgradeUnlockByTrack( m_currentTrack, eMedal.bronze ) == 0)
                {
                    UpgradeUnlock(UNLOCKING.UPGRADE_UNLOCK[currTrackIndex][2]);
                    SCORE.SetUpgradeUnlockByTrack( m_currentTrack, eMedal.bronze );
                }
                break;
                
            case eMedal.bronze:
                if(SCORE.GetUpgradeUnlockByTrack( m_currentTrack, eMedal.bronze ) == 0)
                {
                    UpgradeUnlock(UNLOCKING.UPGRADE_UNLOCK[currTrackIndex][2]);
                    SCORE.SetUpgradeUnlockByTrack( m_currentTrack, eMedal.bronze );
                }
                break;
        }
        
        //operations for track
        if( (currTrackIndex < TRACKS.GetNbTracks()-1) && 
            TRACKS.IsUnlockable(currTrackIndex+1) && 
            (achievementCount >= 4) &&  
            TRACKS.IsTrackLocked(currTrackIndex+1) )
        {
            // Reached only when a next track exists, is unlockable and still locked, and this
            // track has at least 4 achievements. In the lite app after track index 2, the track is
            // unlocked but the stored unlocked index and the popup are skipped.
            bool restrictAdd = true;
            
            if(CONST.APP_TYPE == eAppType.lite && currTrackIndex == 2)
            {
                restrictAdd = false;
            }            
            
            nextTrackIndex = currTrackIndex + 1;
            TRACKS.UnlockTrack( (int)TRACKS.GetTrackUnlockOrder(nextTrackIndex) );
            
            if(restrictAdd)
            {
                TRACKS.SetUnlockedTrackIndex( nextTrackIndex );
                PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), "\n" + Language.Get("unlock_track_text"));
            }
        }

        // Check if player finished all tracks gold medals and unlock the secret car
        bool trackScoreIsAllGolden = true;
        
        // Walks every track in unlock order and stops at the first one without gold. Car 12 is
        // unlocked only when all are gold, and only once, because IsCarLocked guards it.
        for(int i = 0; i < TRACKS.GetNbTracks(); i++)
        {
            eTrack track = TRACKS.GetTrackUnlockOrder(i);
            
            if(SCORE.GetMedalByTrack(track) != eMedal.gold)
            {
                trackScoreIsAllGolden = false;
                break;
            }
        }
        
        // If all gold medals and the car is still locked
        if(trackScoreIsAllGolden && CAR_SPECS.IsCarLocked(12))
        {
            CAR_SPECS.UnlockCar(12);
            
            PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), Language.Get("unlock_secret_car_text"));
        }


        // Shows every popup queued above, one after another, then calls OnQueuedPopupDone.
        PopUpController.INSTANCE.ShowQueuedPopup(this, "OnQueuedPopupDone");

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add(eLocalyticsKey.TrackAchievedMedal.ToString(), m_currentMedal.ToString());
        
        // The medal analytics event name is looked up per track in TRACK_ANALYTICS_KEY.
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.TRACK_ANALYTICS_KEY[m_currentTrack], parameters);
    }

    private void OnQueuedPopupDone()
    {
        // Tournament hides the popup, calls ShowAd and then carries on to the score checks below,
        // while multiplayer hides, calls ShowAd and stops. A zero total offers a retry. With auto
        // submit on, the score is sent without asking; otherwise the player is asked.
        localPopupIsActive = false;
        
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
        {
            PlaySoundById(UISound.OVERLAY_CLOSE);
            m_popupLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            ShowAd();
        }
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            PlaySoundById(UISound.OVERLAY_CLOSE);
            m_popupLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            ShowAd();
            return;
        }
        
        // If no score achieved...
        if(SESSION.RECORD.TOTAL_SCORE == 0)
        {
            PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_not_qualified"), Language.Get("text_not_ranked"), this, "OnTryAgain", "ShowAd");
        }
        else if(GAME_SETTINGS.LBAutoMode == eActiveState.enabled)
        {
            OnAutoSubmitYes();
        }
        else
        {
            PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_submit_score"), Language.Get("text_auto_submit"), this, "OnAutoSubmitYes", "OnAutoSubmitCancel");
        }
    }
    
    // GameNetwork -> leaderbaord
    private void ReportGameNetworkLeaderboard()
    {
        // The track leaderboard ID comes from GC_KEYS for the track at m_trackIndex in unlock
        // order, while combo and career amount use fixed IDs. Nothing is reported unless the game
        // network says the player is authenticated.
        string capScore = string.Empty,
                comboScore = string.Empty,
                amountScore = string.Empty;
        
        //RUSH: Cap score
        capScore = UNLOCKING.GC_KEYS[TRACKS.GetTrackUnlockOrder(m_trackIndex)];
        comboScore = "YOUR_COMBO_LEADERBOARD_ID";
        amountScore = "YOUR_AMOUNT_LEADERBOARD_ID";
        
        if(RRPlugin.RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
        {
            RRPlugin.RRPlugins.GetInstance().GameNetwork.ReportLeaderboardScore(SESSION.RECORD.TOTAL_SCORE, capScore);
            RRPlugin.RRPlugins.GetInstance().GameNetwork.ReportLeaderboardScore(SESSION.STAT.BEST_COMBO, comboScore);
            RRPlugin.RRPlugins.GetInstance().GameNetwork.ReportLeaderboardScore(SCORE.CareerTotal, amountScore);
        }        
    }

    private void OnAutoSubmitYes()
    {
        // Turns auto submit on for later results. A player who has not set a name is asked for one
        // first, and the upload happens after the name is confirmed.
        this.PlaySoundById(UISound.ACCEPT_SOUND);
        
        GAME_SETTINGS.LBAutoMode        = eActiveState.enabled;
        
        if(!GameManager.Instance.Player.IsUpdatedName)
        {
            OnCreateProfile();
        }else
        {
            SyncRaceResult();
        }
    }
    
    private void OnAutoSubmitCancel()
    {
        // Retry if user is on career mode and gets 0 points, or ranked 'D' :(
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_career && m_currentMedal == eMedal.none)
        {
            PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_not_qualified"), Language.Get("text_not_ranked"), this, "OnTryAgain", "ShowAd");
        }
        else
        {
            // Aight lets release that Nav shit
            if(RRInput.AnyActiveController())
            {
                PopNav();
            }
            
            ShowAd();
        }
    }
    
    private void OnCreateProfile()
    {
        // The shared input dialog is configured through static fields, which must all be set
        // before ShowInputHandler opens it. Names are limited to 14 characters, and confirm and
        // cancel call back by method name.
        UISoundController.GetInstance().StopUIMusic(false);
        UIInputController.descText      = Language.Get("profile_enter_name");
        UIInputController.titleText     = Language.Get("text_submit_score");
        UIInputController.confirmText   = Language.Get("text_submit"); // will be submit
        UIInputController.defaultText   = string.Empty;
        UIInputController.scriptToInvoke	=	this;
        UIInputController.cancelMethod	= "OnNameEditCancel";
        UIInputController.confirmMethod	= "OnNameEditConfirm";
        UIInputController.characterLimit	= 14;
        UIInputController.anchor = SpriteText.Anchor_Pos.Middle_Center;
        
        UIInputController.INSTANCE.ShowInputHandler();
    }

	private void OnNameEditCancel()
	{		
		// Declining to enter a name turns auto submit off again, so the next result asks once
		// more.
		GAME_SETTINGS.LBAutoMode        = eActiveState.disabled;
        
        // Retry if user is on career mode and gets 0 points, or ranked 'D' :(
	    if(GameManager.Instance.PlayMode == ePlayMode.playmode_career && m_currentMedal == eMedal.none)
	    {
	        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_not_qualified"), Language.Get("text_not_ranked"), this, "OnTryAgain", "ShowAd");
	    }
	    else
	    {
	        // Aight lets release that Nav shit
	        if(RRInput.AnyActiveController())
	        {
	            PopNav();
	        }
            
	        UISoundController.GetInstance().PlayUIMusic(false);
	    }			
	}

	private void OnNameEditConfirm(string name)
	{
		// The validated name must be non-empty and must not equal PLAYER after trimming and
		// uppercasing, so " player " is rejected. A rejected name leads through
		// OnWrongNameEnterClose back to the input dialog.
		name	= GameUtil.ValidateName(name);
		
		if(!string.IsNullOrEmpty(name) && name.Trim().ToUpper() != "PLAYER")
		{
		    //Update Profile and service
		    GameManager.Instance.Player.Name = name;
            SyncProfileDetails();
                    
		    SyncRaceResult();
		    
		    UISoundController.GetInstance().PlayUIMusic(false);
		}else
		{
		    PopUpController.INSTANCE.ShowInfoPopup(Language.Get("profile_name_title"), Language.Get("text_not_valid_name"), this, "OnWrongNameEnterClose");
		}
	}
	
	private void OnWrongNameEnterClose()
	{
	    // Reopens the name dialog, repeating until the player enters a valid name or cancels.
	    OnCreateProfile();
	}
	
	private void OnNoProfile()
	{
	    SyncRaceResult();
	}
	
	private void SyncRaceResult()
	{	    
        // Aight lets release that Nav shit
        if(RRInput.AnyActiveController())
        {
            // Releases the navigation pushed for the popup before any further popup or ad appears.
            PopNav();
        }
        
	    if(GameManager.Instance.PlayMode == ePlayMode.playmode_career)
	    {
	        // Career saves the local score with true, then uploads the track data with a 1-based
	        // track number, so index 0 is posted as track 1. The upload happens only when SCORE
	        // marks the score valid.
	        SCORE.SaveLocalScore(GameManager.Instance.Player.Name, m_trackIndex, true);
            
            if(SCORE.IsValidScore)
            {
                string postString = SCORE.FormattedPostDataForTrack(GameManager.Instance.Player.Name, m_trackIndex + 1);
                ServerManager.INSTANCE.UpdateLeaderBoard(postString, null, CONST.SCORE_URL_DEV, "YOUR_LEADERBOARD_KEY", "YOUR_LEADERBOARD_PASSWORD");
            }
            else
            {
                Debug.Log("Invalid score!");
            }
            
            // If user still doesn't qualify upon updating the leaderboard, retry
            if(m_currentMedal == eMedal.none)
            {
                // A career race with no medal still gets the retry prompt here, and ShowAd at the
                // end runs as well.
                PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_not_qualified"), Language.Get("text_not_ranked"), this, "OnTryAgain", "ShowAd");
            }
            
            ReportGameNetworkLeaderboard();
	    }
	    else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)   // tournament -> upload score for each tournament stage
	    {
            SCORE.SaveLocalScore(GameManager.Instance.Player.Name, m_trackIndex, true);
            
            if(SCORE.IsValidScore)
            {
                string postString = SCORE.FormattedPostDataForTrack(GameManager.Instance.Player.Name, m_trackIndex + 1);
                ServerManager.INSTANCE.UpdateLeaderBoard(postString, null, CONST.SCORE_URL_DEV, "YOUR_LEADERBOARD_KEY", "YOUR_LEADERBOARD_PASSWORD");
            }
            else
            {
                Debug.Log("Invalid Score!");
            }
            
            ReportGameNetworkLeaderboard();
	    }
	    else if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)   // MM with career profile, diffculty will affect amount
	    {
            // Multiplayer saves with false and uploads career-format data. No game network scores
            // are reported for it.
            SCORE.SaveLocalScore(GameManager.Instance.Player.Name, m_trackIndex, false);
            
            string postString = SCORE.FormattedPostDataForCareer(GameManager.Instance.Player.Name);
            
            ServerManager.INSTANCE.UpdateLeaderBoard(postString, null, CONST.SCORE_URL_DEV, "YOUR_LEADERBOARD_KEY", "YOUR_LEADERBOARD_PASSWORD");
	    }

        // Every mode that reaches this method ends with the ad offer.
        ShowAd();
	}
            
    private void playerFailedToAuthenticate()
    {
    }
     
    void OnApplicationPause(bool pause)
    {
        // When the app resumes (pause is false), any UIManager input lock is cleared, including
        // the one taken before counting.
        if(!pause)
        {
            UIManager.instance.ClearInputLock();
        }
    }

    private void ShowAd()
    {
        // Only the lite app off TV offers ads. A loaded video ad is offered with its multiplied
        // reward; without one, a fullscreen ad is tried. All other builds only restore controller
        // focus.
        if(CONST.APP_TYPE == eAppType.lite && !isTV)
        {
            if(RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented() && RRPlugin.RRPlugins.GetInstance().MediationController.IsVideoAdLoaded())
            {
                PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("reward_popup_sessionresults_title"), 
                    String.Format(Language.Get("reward_popup_sessionresults_desc"),GameManager.Instance.Player.EXPMultiplier(RRMediation.RRMediationController.INSTANCE.RewardAmount)), 
                    this, "OnShowVideoAd", "OnDontShowVideoAd", 0, false, true);
            }
            else
            {
                // no ads
                OnDontShowVideoAd();
            }
        }
        else
        {
            if(RRInput.AnyActiveController())
            {
                FindNextNav();
            }
        }
    }
    
    private void OnShowVideoAd()
    {
        if(RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
        {
            // The banner is closed before the rewarded video plays. The reward arrives later
            // through HandleUserReward.
            RRPlugin.RRPlugins.GetInstance().MediationController.CloseBannerAd();
            RRMediation.RRMediationController.INSTANCE.ShowVideoAd();
        }
    }
    
    private void OnDontShowVideoAd()
    {
        // Show fullscreen if the mediation controller is enabled, otherwise
        // do nothing
        if(RRMediation.RRMediationController.IsVaild())
        {
            RRPlugin.RRPlugins.GetInstance().MediationController.CloseBannerAd();
            bool result = RRMediation.RRMediationController.INSTANCE.ShowFullScreenAd();
            
            if(result == false)
            {
                RRMediation.RRMediationController.INSTANCE.ShowFullScreenMediumAd();
            }
        }
        
        if(RRInput.AnyActiveController())
        {
            FindNextNav();
        }
    }


    private void HandleVideoAdFailed()
    {
        // Bound to the video ad failure event; it restores input only.
        ClearVideoInputLock();
    }

    private void MediationController_videoAdRequestCancelledEvent ()
    {
        // A cancelled video restores input and music, and shows the banner again when mediation is
        // implemented.
        ClearVideoInputLock();
        UISoundController.GetInstance().PlayUIMusic(false);
        if(RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
        {
            // Show banner
            RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd();
        }
    }

    private void ClearVideoInputLock()
    {
        // Unlocks input and also clears UIManager's input lock, so no lock taken around an ad
        // survives it.
        UIManager.instance.UnlockInput(false);
        UIManager.instance.ClearInputLock();
    }

    private void MediationController_fullscreenAdClosedEvent ()
    {
        // After a fullscreen ad closes, input is restored, the banner comes back when mediation is
        // implemented, and the UI music restarts.
        ClearVideoInputLock();
        if(RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
        {
            // Show banner
            RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd();
        }
        UISoundController.GetInstance().PlayUIMusic(false);
    }
    
    private void MediationController_videoAdRequestFailedEevent ()
    {
        ClearVideoInputLock();
        UISoundController.GetInstance().PlayUIMusic(false);
    }

    /// <summary>
    /// Called when the user watches a rewardable video ad
    /// </summary>
    /// <param name='reward'>
    /// Ammount to reward the user
    /// </param>
    protected void HandleUserReward (int reward)
    {
        // Unlike share rewards, this pays Money at once and refreshes the labels. The popup
        // repeats the multiplied amount with N0 separators.
        Debug.Log("Received reward of " + reward);
        // Apply reward
        GameManager.Instance.Player.Money += GameManager.Instance.Player.EXPMultiplier(reward);
        UISoundController.GetInstance().PlayUIMusic(false);
        SyncProfileDetails();
        // Show message
        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), String.Format(Language.Get("text_cash_added"),GameManager.Instance.Player.EXPMultiplier(reward).ToString("N0")));
    }
}
