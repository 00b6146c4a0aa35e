/*
 * Drives the leaderboards screen, switching between a local table read from saved scores and a
 * world table fetched from a score server. Both tables are browsed with a wrapping index: values
 * below TRACK_INDEX are tracks, TRACK_INDEX itself is the combo board and the last value is the
 * career board. Initialize looks up the labels and buttons under gf and then opens one tab.
 * OnEnableImpl and OnDisableImpl hook and unhook input, popup and authentication events as a pair.
 * Tab changes go through SyncSelectionState → SyncLB → ShowLocalLB or ShowOnlineLB, and
 * ShowOnlineLB ends in an asynchronous server job whose reply is checked against m_lastJobId in
 * Callback.
 */
using RRPlugin;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RRLeaderboardsController : UIBase {
    /// <summary>
    /// Id of the most recent server request; Callback ignores any reply whose job id differs, so
    /// only the latest page change fills the table.
    /// </summary>
    private int m_lastJobId;
    /// <summary>
    /// Kept so OnDisableImpl can detach the pending job's callback and stop a late reply from
    /// touching this screen after it is disabled.
    /// </summary>
    private ServerJob m_lastJob;

    private GameObject m_ButtonLayerGO;
    private GameObject m_TextLayerGO;
    private GameObject m_ScoreLayerGO;
    private GameObject m_BotBarGO;
    private GameObject m_OnlineLBInfoGO;
    private GameObject m_WorldRankInfoGO;
    private GameObject m_LBPanelLayerGO;

    private int trackIndex;
    /// <summary>
    /// Page being shown, kept in the range 0 to MAX_STAGE - 1 by the arrow handlers: 0 to 11 are
    /// tracks, 12 is combo and 13 is career.
    /// </summary>
    private int currentIndex;

    private UIStateToggleBtn m_LocalBTN;
    private UIStateToggleBtn m_WorldBTN;
    private SpriteText lbHighScoreClm;

	private PlayerProfile m_player;

    /// <summary>
    /// Tab objects that gamepad navigation jumps back to for the active tab, in OnChangeNavigation
    /// and the SwitchTo methods.
    /// </summary>
    private GameObject m_lbLocalBtnSearch;
    private GameObject m__lbWorldBtnSearch;

    /// <summary>
    /// Starts at None, so neither tab reads as ON until SyncLB records a real state.
    /// </summary>
    eLeaderboardState m_CurrentState = eLeaderboardState.None;

    //Profile
    private SpriteText expText ;
    private SpriteText nameText;

    //ListInfo
    private SpriteText lbInfoTitle ;
    private SpriteText lbInfoText_T;
    private SpriteText lbInfoText_MM;
    private SpriteText rankInfoTitle ;
    private SpriteText rankInfoText_T;
    private SpriteText rankInfoText_MM;

    //LB
    private GameObject listGO;

    /// <summary>
    /// Rank string from the last server reply; "0" or empty is shown as not ranked.
    /// </summary>
    string userRank = string.Empty;
    string resError = string.Empty;
    string resMessageInfo = string.Empty;
    string resMessageDes = string.Empty;
    bool wasBtnCliecked = false;
    bool hasSubmitted = false;
    /// <summary>
    /// Number of pages the arrows cycle through; TRACK_INDEX splits them into tracks below it,
    /// combo at it and career above it.
    /// </summary>
    private int MAX_STAGE = 14;
    private int TRACK_INDEX = 12;

    public override void Awake()
    {
        // Order: prefab, data, then awake()
        prefabName = "LEADERBOARDS";
        base.Awake();
    }

    public override void Start() {
        base.Start();
    }

    protected override void Initialize()
    {
        Debug.Log("override -> Initialize");
        base.Initialize();
		// Cached for PullServerData, which sends the player's name with every world request.
		m_player = GameManager.Instance.Player;

        m_ButtonLayerGO = gf.transform.FindChild("UIButtonLayer").gameObject;

        m_ScoreLayerGO = gf.transform.FindChild("UIScoreLayer").gameObject;
        m_TextLayerGO = gf.transform.FindChild("UICommonLayer/UITextLayer").gameObject;
        m_BotBarGO = gf.transform.FindChild("UICommonLayer/UIBotBar").gameObject;

        m_OnlineLBInfoGO = m_ScoreLayerGO.transform.FindChild("_OnlineLBInfo").gameObject;
        m_WorldRankInfoGO = m_ScoreLayerGO.transform.FindChild("_WorldRankInfo").gameObject;

        m_LBPanelLayerGO = m_ScoreLayerGO.transform.FindChild("UILBPanelLayer").gameObject;

        // A value another screen put in the static setting picks the opening page, and it is reset
        // to 0 at once so later visits start on the first page unless it is set again.
        currentIndex = GAME_SETTINGS.LBDefaultIndex;
        GAME_SETTINGS.LBDefaultIndex = 0;// because it's static. need to clear it!

        // Labels are looked up and tab callbacks assigned before SyncSelectionState runs, since
        // that call fills and toggles them straight away.
        ConfigProfile ();
        ConfigButtons();

        ConfigLBInfo();
        
        // hadError is static, so a failed request or timeout on an earlier visit also makes this
        // visit open on the world tab.
        if (hadError || GAME_SETTINGS.LBDefaultMode == eLBType.online)
        {
            SyncSelectionState(eLeaderboardState.WorldLB);
        }
        else
        {
            SyncSelectionState(eLeaderboardState.LocalLB);
        }
        
        // Allow navigation with keyboard and gamepad
        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }

        // When mediation is implemented the title text is hidden and a banner ad is shown.
        if (RRPlugins.GetInstance().MediationController.IsImplemented()) {
            gf.transform.FindChild("UICommonLayer/UITextLayer/UITitleText").gameObject.SetActive(false);
        }

        if (RRPlugins.GetInstance().MediationController.IsImplemented()) {
            RRPlugins.GetInstance ().MediationController.ShowBannerAd ();
		}
    }

    protected override void OnEnableImpl()
    {
        // Each subscription here is undone in OnDisableImpl; adding one here without removing it
        // there would leave handlers bound to a disabled screen.
        RRGameNetwork.OnNotAuthenticatedEvent += playerFailedToAuthenticate;

        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnControllerUpdate);
        RRInput.Instance.BindCancelEvent(OnControllerBack);
        RRInput.Instance.BindDeviceBackEvent(OnControllerBack);

        PopUpController.onPopupDone += OnPopupDone;
        PopUpController.onPopupOpen += OnPopupOpen;
    }

    protected override void OnDisableImpl()
    {
		RRGameNetwork.OnNotAuthenticatedEvent -= playerFailedToAuthenticate;

        if (m_lastJob != null)
        {
            // Detaches the pending request so Callback is not run after the screen is disabled.
            m_lastJob.RemoveCallBack();
        }

        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnControllerUpdate);
        RRInput.Instance.UnbindCancelEvent(OnControllerBack);
        RRInput.Instance.UnbindDeviceBackEvent(OnControllerBack);

        PopUpController.onPopupDone -= OnPopupDone;
        PopUpController.onPopupOpen -= OnPopupOpen;
    }
    //---------------PROFILE----------------
    public void ConfigProfile(){
		GameObject obj = null;
		// Cash and name labels are cached so SyncProfileDetails can refresh them later; money uses
		// "N0", so 1234567 shows as 1,234,567 under the current culture.
		obj = m_TextLayerGO.transform.FindChild ("PROFILE_INFO/UITextCashValue").gameObject;
		expText = obj.GetComponent<SpriteText> ();
		expText.Text = GameManager.Instance.Player.Money.ToString("N0");

		obj = m_TextLayerGO.transform.FindChild ("PROFILE_INFO/UITextNameValue").gameObject;
		nameText = obj.GetComponent<SpriteText> ();
		nameText.Text = GameManager.Instance.Player.Name;
	}

	public override void SyncProfileDetails()
	{
		// The null checks let this run before ConfigProfile has looked up the labels.
		if (expText != null)
			expText.Text = GameManager.Instance.Player.Money.ToString ("N0");
		if (nameText != null)
			nameText.Text = GameManager.Instance.Player.Name;
	}
    //------------------BTN----------------
    private void ConfigButtons()
    {
        GameObject go = null;
        UIButton btn = null;
        UIStateToggleBtn togBtn = null;

        //tab local
        go = m_ButtonLayerGO.transform.FindChild("UILocalBtn").gameObject;
        togBtn = go.GetComponent<UIStateToggleBtn>();
        togBtn.scriptWithMethodToInvoke = this;
        togBtn.methodToInvoke = "OnLocalLB";
        m_LocalBTN = togBtn;
        GameObject lbLocalBtn = go;
        

        m_lbLocalBtnSearch = go;

        // tab online
        go = m_ButtonLayerGO.transform.FindChild("UIWorldBtn").gameObject;
        togBtn = go.GetComponent<UIStateToggleBtn>();
        togBtn.scriptWithMethodToInvoke = this;
        togBtn.methodToInvoke = "OnWorldLB";
        m_WorldBTN = togBtn;
        GameObject lbWorldBtn = go;

        m__lbWorldBtnSearch = go;

        // tab gamecenter
        go = m_ButtonLayerGO.transform.FindChild("UIGameCenterBtn").gameObject;
        // The tab object is hidden; the platform leaderboard is reached through UIGamePlayBtn
        // instead.
        go.SetActive(false);

        //gamecenter button
        go = m_ButtonLayerGO.transform.FindChild("UIGamePlayBtn").gameObject;
        btn = go.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnGameCenterLB";
        GameObject gameCenterButton = go;
        
        
        
        //left arrow
        go = m_ButtonLayerGO.transform.FindChild("UIMainLeftArrowBtn").gameObject;
        btn = go.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnLeftSelection";
        GameObject leftArrow = go;

        go = m_ButtonLayerGO.transform.FindChild("UIMainRightArrowBtn").gameObject;
        btn = go.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnRightSelection";
        GameObject rightArrow = go;

        // Bot bar
        go = m_BotBarGO.transform.FindChild("UILeftArrowBtn").gameObject;
        btn = go.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnBack";
        GameObject back_button = go;

        go = m_BotBarGO.transform.FindChild("UIRightArrowBtn").gameObject;
        btn = go.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnContinue";
        GameObject next_button = go;


        // The arrays list the neighbour objects each button leads to, with the callback it fires;
        // a missing entry means no move in that direction.
        AddNavButton(next_button, new GameObject[] { back_button }, null, new GameObject[] { rightArrow },null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(back_button, null, new GameObject[] { null, next_button }, new GameObject[] { leftArrow },null, "OnBack", NavigationAction.HighLightItem,  NavigationAction.HighLightItem);

        AddNavButton(leftArrow, null, new GameObject[] { rightArrow }, new GameObject[] { lbWorldBtn, lbLocalBtn}, new GameObject[] { back_button }, "OnLeftSelection", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(rightArrow, new GameObject[] { leftArrow }, null, new GameObject[] { lbWorldBtn, lbLocalBtn}, new GameObject[] { next_button, back_button }, "OnRightSelection", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(lbLocalBtn, null, new GameObject[] { lbWorldBtn}, null, new GameObject[] { rightArrow }, "OnLocalLB", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(lbWorldBtn, new GameObject[] { lbLocalBtn }, new GameObject[] { gameCenterButton }, null, new GameObject[] { rightArrow }, "OnWorldLB", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(gameCenterButton, new GameObject[] { lbWorldBtn }, null, null, new GameObject[] { rightArrow }, "OnGameCenterLB", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        // The previous scene name is read from prefs with the current level name as the default,
        // so a missing key resolves to this scene.
        string prevSceneLevelName = PlayerPrefsExt.GetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer
            || GameManager.Instance.PlayMode == ePlayMode.playmode_tournament
			|| prevSceneLevelName == GameManager.GetLevelName(eGameState.gamestate_main_menu)
			|| prevSceneLevelName == GameManager.GetLevelName(eGameState.gamestate_select_course))
		{
			// btn still holds the last button assigned, UIRightArrowBtn, so Continue is hidden in
			// multiplayer or tournament play and when this screen was reached from the main menu
			// or course select.
			btn.Hide(true);
        }
    }

    protected override void OnGamePadClose()
    {
        base.OnGamePadClose();
        // Re-applies the ON/OFF look of both tabs from m_CurrentState once the gamepad closes.
        SyncTabs();
    }

    protected override void OnControllerBack(ref eInputEvent evt)
    {
        // Only an event not already marked dirty leads back, so a back press something else has
        // handled does not leave the screen as well.
        if (!(evt.isDirty))
        {
            OnBack();
        }
    }

    /*
     *--------------------------------------------------------------------------------           
     *--------------------------------CONTROLLER NAV----------------------------------           
     *--------------------------------------------------------------------------------
     */

    protected override void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
    {
        // Navigation only runs while this screen may own the highlight and has at least one
        // registered button.
        if (CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0)
        {
            // get the new NAV
            UIButtonNavigation nextNav = GetNavigationObject(currentNav.owner, direction);
        
            bool isTabSimple = false;
            if (nextNav != null)
            {
                // Tabs are recognised by their callback name, so renaming OnLocalLB or OnWorldLB
                // needs a matching change here.
                if (nextNav.callBack == "OnLocalLB" || nextNav.callBack == "OnWorldLB")
                {
                    isTabSimple = true;
                }
            }

            // Moving down onto a tab does not land on the tab it found; the highlight goes to the
            // tab that is currently active instead.
            if (isTabSimple && direction == RRInput.eInputNavigation.Down)
            {
                SetUIControlState(currentNav.owner, false);

                if (m_CurrentState == eLeaderboardState.LocalLB)
                {
                    SetNavBy(m_lbLocalBtnSearch);
                }
                else
                {
                    SetNavBy(m__lbWorldBtnSearch);
                }
            }
            else if (nextNav != null)
            {
                // Toggle tabs show their state through ON/OFF, not the highlight, so only a
                // non-toggle owner is unhighlighted when focus leaves it.
                UIStateToggleBtn toggleBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
                if (toggleBtn == false) {
                    SetUIControlState(currentNav.owner, false);
                }

                currentNav = nextNav;

                UIStateToggleBtn newToggleBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
                if (newToggleBtn)
                {
                    // Moving from one tab to the other selects the new one at once, so sideways
                    // moves on the tab row switch between local and world without pressing OK.
                    if (toggleBtn)
                    {
                        OnItemSelect(ref evt);
                    }
                }
                else
                {
                    // A plain button gets the highlight; a tab reached from a plain button is only
                    // focused, not selected.
                    SetUIControlState(currentNav.owner, true);
                }
            }
            else
            {
                print("OnChangeNavigation -> " + direction + " no Nav!");
            }
        }
    }
    //------------------LB INFO----------------

    void ConfigLBInfo()
    {
        GameObject go = null;
        SpriteText label = null;
        
        //left
        //online
        go = m_OnlineLBInfoGO.transform.FindChild("ATTRIB").gameObject;
        lbInfoTitle = go.GetComponent<SpriteText>();
        // Fixes the static headings and column names once; SyncLB and UpdateTitle later change
        // only the texts that depend on tab and page.
        lbInfoTitle.Text = Language.Get("online_leaderboards").ToUpper();

        go = m_OnlineLBInfoGO.transform.FindChild("VALUE_T").gameObject;
        lbInfoText_T = go.GetComponent<SpriteText>();
        // A single space rather than empty text is set here, while SyncWithIndex later clears the
        // same label to empty.
        lbInfoText_T.Text = " ";

        go = m_OnlineLBInfoGO.transform.FindChild("VALUE_MM").gameObject;
        lbInfoText_MM = go.GetComponent<SpriteText>();
        lbInfoText_MM.Text = " ";

        //rankInfo
        go = m_WorldRankInfoGO.transform.FindChild("ATTRIB").gameObject;
        rankInfoTitle = go.GetComponent<SpriteText>();
        rankInfoTitle.Text = Language.Get("world_rank").ToUpper();

        go = m_WorldRankInfoGO.transform.FindChild("VALUE_T").gameObject;
        rankInfoText_T = go.GetComponent<SpriteText>();
        rankInfoText_T.Text = string.Empty;

        go = m_WorldRankInfoGO.transform.FindChild("VALUE_MM").gameObject;
        rankInfoText_MM = go.GetComponent<SpriteText>();
        rankInfoText_MM.Text = string.Empty;


        //LB
        //rankClm
        go = m_LBPanelLayerGO.transform.FindChild("1_UIRankText").gameObject;
        label = go.GetComponent<SpriteText>();
        label.Text = Language.Get("lb_clm_rank").ToUpper();

        go = m_LBPanelLayerGO.transform.FindChild("2_UINameText").gameObject;
        label = go.GetComponent<SpriteText>();
        label.Text = Language.Get("lb_clm_name").ToUpper();

        go = m_LBPanelLayerGO.transform.FindChild("3_UICarModelText").gameObject;
        label = go.GetComponent<SpriteText>();
        label.Text = Language.Get("lb_clm_car_model").ToUpper();

        go = m_LBPanelLayerGO.transform.FindChild("4_UITimeText").gameObject;
        label = go.GetComponent<SpriteText>();
        label.Text = Language.Get("lb_clm_time").ToUpper();

        go = m_LBPanelLayerGO.transform.FindChild("5_UIHighScoreText").gameObject;
        lbHighScoreClm = go.GetComponent<SpriteText>();
        lbHighScoreClm.Text = Language.Get("lb_clm_high_score").ToUpper();

        go = m_LBPanelLayerGO.transform.FindChild("6_UIDateText").gameObject;
        label = go.GetComponent<SpriteText>();
        label.Text = Language.Get("lb_clm_date").ToUpper();

        listGO = m_LBPanelLayerGO.transform.FindChild("UIRows").gameObject;
        // Rows start hidden; the populate methods reveal only the rows they fill.
        listGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);

    }
    //-----------------------------------------------------------------
    void OnBack()
    {
        // An open info popup is closed first, so back dismisses the warning before it can leave
        // the screen.
        if (PopUpController.INSTANCE.IsPopupActive() && PopUpController.INSTANCE.currentPopUp == PopupType.InfoPopup)
        {
            PopUpController.INSTANCE.OnDone();
        }
        else
        {
			// With no popup open the screen returns to the scene stored under KEY_PREV_SCENE; with
			// any other popup open it only plays the locked sound.
			if (!PopUpController.INSTANCE.IsPopupActive())
			{
            PlaySoundById(UISound.BACK_SOUND);
                string prevSceneLevelName = PlayerPrefsExt.GetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);             
                StartCoroutine(LoadLevelByName(prevSceneLevelName));
			}
			else
			{
				PlaySoundById(UISound.LOCKED_UPGRADE);
			}

        }
    }

    void OnContinue()
    {
        PlaySoundById(UISound.SELECTION_SOUND);
        // Continue always goes to course select, whatever scene came before.
        StartCoroutine(LoadLevelByName(eGameState.gamestate_select_course));
    }

    void OnLocalLB()
    {
        PlaySoundById(UISound.NAVIGATION_SOUND);
        SyncSelectionState(eLeaderboardState.LocalLB);
    }

    void OnWorldLB()
    {
        PlaySoundById(UISound.NAVIGATION_SOUND);
		SyncSelectionState(eLeaderboardState.WorldLB);
    }

    void OnGameCenterLB()
    {
        PlaySoundById(UISound.NAVIGATION_SOUND);
        SwitchToGameCenterLB();
    }

    void OnLeftSelection()
    {
        PlaySoundById(UISound.CHANGE_SELECTION);
		// Adding MAX_STAGE before the modulo keeps the index non-negative: from 0 it gives (0 - 1
		// + 14) % 14 = 13, the career page.
		currentIndex = (currentIndex - 1 + MAX_STAGE) % MAX_STAGE;
		print("currentIndex: " + currentIndex);
        // The tab is left as it is and only the page is reloaded, from the server for world or
        // from saved scores for local.
        if(m_CurrentState == eLeaderboardState.WorldLB) {
            ShowOnlineLB();
        } else {
            ShowLocalLB ();
        }
    }

    void OnRightSelection()
    {
        PlaySoundById(UISound.CHANGE_SELECTION);
		// Wraps from the last page to the first: from 13 it gives 14 % 14 = 0.
		currentIndex = (currentIndex + 1) % MAX_STAGE;
		print("currentIndex: " + currentIndex);

        if(m_CurrentState == eLeaderboardState.WorldLB) {
            ShowOnlineLB();
        } else {
            ShowLocalLB ();
        }
    }

    //------------------LB SWITCH----------------

    /// <summary>
    /// Synchronizes the selection state: LOCAL - ONLINE
    /// </summary>
    /// <param name="state">State.</param>
    void SyncSelectionState(eLeaderboardState state)
    {
        // States other than LocalLB and WorldLB load nothing, but the tabs are still re-synced.
        switch (state)
        {
            case eLeaderboardState.LocalLB:
                SwitchToLocalLB();
                break;
            case eLeaderboardState.WorldLB:
                SwitchToWorldLB();
                break;
        }

        // Runs after the switch, because SyncLB only sets m_CurrentState at its end.
        SyncTabs();
    }

    void SyncTabs()
    {
        // Exactly one tab reads ON for local or world; with state None both read OFF.
        m_LocalBTN.SetToggleState(m_CurrentState == eLeaderboardState.LocalLB ? "ON" : "OFF");
        m_WorldBTN.SetToggleState(m_CurrentState == eLeaderboardState.WorldLB ? "ON" : "OFF");
    }

    //------------------LB POPULATION----------------


    void PopulateLB(IList lbDataList)
    {
        //level name
        GameObject leftGO = null;
        GameObject playerRank = null;
        GameObject playerName = null;
        GameObject playerModel = null;
        GameObject playerTime = null;
        GameObject playerScore = null;
        GameObject playerDate = null;

        // At most 15 rows are filled, matching child objects named "1" to "15" under UIRows.
        int maxUnits = 15;
        int count = 0;
        

        foreach (IDictionary item in lbDataList)
        {
            // The score comes as a string and is parsed; a missing or malformed value throws, and
            // Callback's catch logs it with the rows left part-filled.
            long score = long.Parse(item["score"] as string);
            // Entries with a score of 0 or less are skipped without using a row, so count stays
            // dense: scores 500, 0, 300 fill rows 1 and 2 with ranks 1 and 2.
            if(score > 0) {
                leftGO = listGO.transform.FindChild((count+1).ToString()).gameObject;
                leftGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);

                playerRank = leftGO.transform.FindChild("1_RANK").gameObject;
                playerName = leftGO.transform.FindChild("2_NAME").gameObject;
                playerModel = leftGO.transform.FindChild("3_CAR_MODEL").gameObject;
                playerTime = leftGO.transform.FindChild("4_TIME").gameObject;
                playerScore = leftGO.transform.FindChild("5_HIGH_SCORE").gameObject;
                playerDate = leftGO.transform.FindChild("6_DATE").gameObject;

                SpriteText label = null;

                label = (SpriteText)playerRank.GetComponent("SpriteText");
                // The rank shown is the row position, not a value from the server.
                label.Text = (count + 1).ToString();
                label = (SpriteText)playerName.GetComponent("SpriteText");
                label.Text = (string)item["name"];
                label = (SpriteText)playerModel.GetComponent("SpriteText");
                label.Text = (string)item["car_model"];
                label = (SpriteText)playerTime.GetComponent("SpriteText");
                label.Text = item["time"].ToString();
                label = (SpriteText)playerScore.GetComponent("SpriteText");
                label.Text = score.ToString("N0")+" ";
                label = (SpriteText)playerDate.GetComponent("SpriteText");
                label.Text = item["date"].ToString();
                count++;

                if(count >= maxUnits)
                    break;
            }


        }

        // The page title is reset after the rows, using currentIndex, which has not changed since
        // the request was made.
        UpdateTitle();

        //rank
        if(userRank == "0" || userRank == string.Empty) {
            rankInfoText_T.Text = Language.Get("not_ranked").ToUpper();
            rankInfoText_T.Hide(false);
            rankInfoText_MM.Hide(true);
        } else {
            rankInfoText_MM.Text = userRank;
            rankInfoText_T.Hide(true);
            rankInfoText_MM.Hide(false);
        }
    }

    void PopulateLocalLB(ArrayList list)
    {
        //level name
        GameObject leftGO = null;
        GameObject playerRank = null;
        GameObject playerName = null;
        GameObject playerModel = null;
        GameObject playerTime = null;
        GameObject playerScore = null;
        GameObject playerDate = null;

        int maxUnits = 15;
        // The player's rank is searched in the whole list, so it can be beyond the 15 rows shown:
        // a player 20th in the list reads rank 20.
        int index = GetLocalRank(list);

        int length = list.Count;
        // Caps the loop at 15: a list of 40 records fills rows 1 to 15, a list of 3 fills rows 1
        // to 3.
        length = length > maxUnits? maxUnits : length;

        for (int i = 0; i < length; i++)
        {
            RecordTemplate rec = (RecordTemplate)list[i];
            double score = rec.score;
            // Unlike PopulateLB, a record with a score of 0 or less leaves its own numbered row
            // hidden, and later records keep their list positions, so gaps can appear.
            if (score > 0)
            {
                leftGO = listGO.transform.FindChild((i + 1).ToString()).gameObject;
                leftGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);

                playerRank = leftGO.transform.FindChild("1_RANK").gameObject;
                playerName = leftGO.transform.FindChild("2_NAME").gameObject;
                playerModel = leftGO.transform.FindChild("3_CAR_MODEL").gameObject;
                playerTime = leftGO.transform.FindChild("4_TIME").gameObject;
                playerScore = leftGO.transform.FindChild("5_HIGH_SCORE").gameObject;
                playerDate = leftGO.transform.FindChild("6_DATE").gameObject;

                SpriteText label = null;

                label = (SpriteText)playerRank.GetComponent("SpriteText");
                label.Text = (i + 1).ToString();
                label = (SpriteText)playerName.GetComponent("SpriteText");
                label.Text = rec.name;
                label = (SpriteText)playerModel.GetComponent("SpriteText");
                label.Text = rec.car_model;
                label = (SpriteText)playerTime.GetComponent("SpriteText");
                // Local times are formatted here, while server times are shown as received.
                label.Text = GameUtil.GetFormatedTimeForLB(rec.time);
                label = (SpriteText)playerScore.GetComponent("SpriteText");
                label.Text = rec.score.ToString("N0") + " ";
                label = (SpriteText)playerDate.GetComponent("SpriteText");
                label.Text = rec.date;
            }
        }

        UpdateTitle();

        //rank
        if (index == 0)
        {
            rankInfoText_T.Text = Language.Get("not_ranked");
            rankInfoText_T.Hide(false);
            rankInfoText_MM.Hide(true);
        }
        else
        {
            rankInfoText_MM.Text = index.ToString();
            rankInfoText_T.Hide(true);
            rankInfoText_MM.Hide(false);
        }

		// Releases the input lock in the same way Callback does for the world table.
		UnlockUI ();
    }

    //-----------------------------------------------------------------

    void SwitchToLocalLB()
    {
        // SyncLB loads the table first; the highlight is then moved onto the tab, but only when a
        // controller is in use.
        SyncLB(eLeaderboardState.LocalLB);
        
        // Allow navigation with keyboard and gamepad
        if (RRInput.AnyActiveController())
        {
            PushNavBy(m_lbLocalBtnSearch);
        }
    }

    void SwitchToWorldLB()
    {
        SyncLB(eLeaderboardState.WorldLB);
        
        // Allow navigation with keyboard and gamepad
        if (RRInput.AnyActiveController())
        {
            PushNavBy(m__lbWorldBtnSearch);
        }
    }

    void SwitchToGameCenterLB()
    {
        // Does nothing while the player is not signed in to the game network.
        if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
        {
            RRPlugins.GetInstance().GameNetwork.ShowLeaderboard(GetGCID());
        }
    }
    /// <summary>
    /// Bound to OnNotAuthenticatedEvent in OnEnableImpl and does nothing when it fires.
    /// </summary>
    void playerFailedToAuthenticate()
    {
    }
    void SyncLB(eLeaderboardState state)
    {
        // Both branches show the same four info labels; they differ in headings and in where the
        // data comes from.
        if (state == eLeaderboardState.WorldLB)
        {
            lbInfoTitle.Hide(false);
            lbInfoTitle.Text = Language.Get("online_leaderboards").ToUpper();
            lbInfoText_MM.Hide(false);
            lbInfoText_T.Hide(false);

            rankInfoTitle.Hide(false);
            rankInfoTitle.Text = Language.Get("world_rank").ToUpper();
            rankInfoText_MM.Hide(false);
            rankInfoText_T.Hide(false);
            
            ShowOnlineLB();
        }
        else
        {
            lbInfoTitle.Hide(false);
            lbInfoTitle.Text = Language.Get("local_leaderboards").ToUpper();
            lbInfoText_MM.Hide(false);
            lbInfoText_T.Hide(false);

            rankInfoTitle.Hide(false);
            rankInfoTitle.Text = Language.Get("best_rank").ToUpper();
            rankInfoText_MM.Hide(false);
            rankInfoText_T.Hide(false);
            
            ShowLocalLB();
        }

        // Set only after the table has loaded, so anything run during loading still sees the
        // previous state.
        m_CurrentState = state;
    }

    void ShowOnlineLB() {
        // Clears labels and hides rows before the request, so nothing from the last page stays
        // visible while the reply is pending.
        SyncWithIndex();
        PullServerData();
    }
    void ShowLocalLB()
    {
        SyncWithIndex();
        ArrayList list = new ArrayList();
        // Picks the saved-score source that matches the page: per track below TRACK_INDEX, combo
        // at it, career above it.
        if (currentIndex < TRACK_INDEX)
        {
            list = SCORE.GetLocalTrackScore(currentIndex);
            
        } else if (currentIndex == TRACK_INDEX)
        {
            list = SCORE.GetLocalTrackCombo();
        }
        else
        {
            list = SCORE.GetLocalTrackCareer();
        }
        PopulateLocalLB(list);
    }

    void SyncWithIndex()
    {
        //update text label info
        lbInfoText_T.Text = string.Empty;
        rankInfoText_T.Text = string.Empty;
        lbInfoText_MM.Text = string.Empty;
        rankInfoText_MM.Text = string.Empty;

        // Hiding every row first means a shorter list leaves no rows from the previous page on
        // screen.
        listGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
    }

    void UpdateTitle()
    {
        if (currentIndex < TRACK_INDEX)
        {
            //STAGE
            eTrack trackUnlockOrder = TRACKS.GetTrackUnlockOrder(currentIndex);
            lbInfoText_MM.Text = TRACKS.GetTrackName(trackUnlockOrder).ToUpper();
            lbInfoText_MM.Hide(false);
            lbInfoText_T.Hide(true);

            // Track and combo pages head the score column as high score; only the career page
            // switches it to total score.
            lbHighScoreClm.Text = Language.Get("lb_clm_high_score").ToUpper();

        }
        else if (currentIndex == TRACK_INDEX)
        {
            //COMBO
            lbInfoText_T.Text = Language.Get("best_combo").ToUpper();
            lbInfoText_MM.Hide(true);
            lbInfoText_T.Hide(false);

            lbHighScoreClm.Text = Language.Get("lb_clm_high_score").ToUpper();
        }
        else
        {
            //ALL 3 ROUTES
            lbInfoText_T.Text = Language.Get("career_status").ToUpper();
            lbInfoText_MM.Hide(true);
            lbInfoText_T.Hide(false);

            lbHighScoreClm.Text = Language.Get("lb_clm_total_score").ToUpper();
        }
    }

    //-----------------------------------------------------------------

    string GetGCID()
    {
        string gcid = string.Empty;
        if (currentIndex < TRACK_INDEX)
        {
            // Track pages look up their platform board in UNLOCKING.GC_KEYS by the unlock-order
            // track, as UpdateTitle does for the name.
            gcid = UNLOCKING.GC_KEYS [TRACKS.GetTrackUnlockOrder (currentIndex)];
        }
        else if (currentIndex == TRACK_INDEX)
        {
            //combo
            gcid = "YOUR_COMBO_LEADERBOARD_ID";
        }
        else
        {
            //all
            gcid = "YOUR_CAREER_LEADERBOARD_ID";
        }
        return gcid;
    }
    //-------------------- PULL SERVER INFO ------------------------
	void PullServerData()
	{
        string formattedData = string.Empty;
        if (currentIndex < TRACK_INDEX)
        {
            // The server numbers tracks from 1, so page index 0 is sent as track 1.
            formattedData = SCORE.FormattedGetDataForTrack(m_player.Name, currentIndex + 1);
        }
        else if ( currentIndex == TRACK_INDEX)
        {
            //combo
            formattedData = SCORE.FormattedGetDataForCombo(m_player.Name);
        }
        else
        {
            //all
            formattedData = SCORE.FormattedGetDataForCareer(m_player.Name);
        }
        // With no network a warning popup is shown and no request is sent, so m_lastJob and
        // m_lastJobId keep their old values.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"), Language.Get("text_cannt_submit_score"),
                this, "OnPopupDone", false, false);
        } else {
            m_lastJob = ServerManager.INSTANCE.UpdateLeaderBoard(formattedData, Callback, CONST.SCORE_URL_DEV, "YOUR_SCORE_SERVER_KEY", "YOUR_SCORE_SERVER_PASSWORD");
            // Stored so Callback can tell this reply from a reply to an earlier page.
            m_lastJobId = m_lastJob.JobId; 
        }
	}

	void Callback(sServerResponse serverResp)
	{
		// Unlocks input before any other check, so a failed or stale reply does not leave the
		// screen locked.
		UnlockUI ();
		
		Debug.Log(serverResp.m_responseTime);
		WWW www = serverResp.m_requestedWWW;
        hasSubmitted = true;
        // A missing request or empty body counts as an error, sets the static hadError flag and
        // shows the warning popup.
        if (www != null && !string.IsNullOrEmpty(www.text)) {
            hadError = false;
            string strResult = www.text;
            Debug.Log(strResult);

            // Replies from superseded requests are dropped: after two quick arrow presses only the
            // reply to the second request fills the table.
            if (m_lastJobId == serverResp.m_jobId)
            {
                // Expects keys "error", "rank", "message" (holding "info" and "des") and
                // "payload"; a missing key or wrong type throws, is only logged, and the rows stay
                // hidden from SyncWithIndex.
                var dict = strResult.hashtableFromJson();
                try
                {
                    resError = (string)dict["error"];
                    userRank = (string)dict["rank"];

                    //message
                    IDictionary itemMessage = (IDictionary)dict["message"];
                    resMessageInfo = (string)itemMessage["info"];
                    resMessageDes = (string)itemMessage["des"];

                    //Payload
                    IList payloadData = (IList)dict["payload"];
                    PopulateLB(payloadData);

                    Debug.Log("userRank->" + userRank);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.Message);
                }
            }
            else
            {   // Job id is different, ignoring the response
                Debug.LogWarning("Job id is different! ignoring the response. LastJod Id: " + m_lastJobId + " Repsonsed Job Id: " + serverResp.m_jobId);
            }
        } else {
            hadError = true;
            PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"), Language.Get("text_cannt_submit_score"),
                this, "OnPopupDone", false, false);
			Debug.Log("ERROR:\n------------------\n" + (www != null ? www.error : string.Empty));
		}
	}

	int GetLocalRank(ArrayList list)
	{
		// Returns the 1-based position of the first record whose name equals the player's name, or
		// 0 if none does: a match at index 2 returns 3.
		int length = list.Count;
		for (int i = 0; i < length; i++)
		{
			RecordTemplate rec = (RecordTemplate)list[i];
			Debug.Log("index: " + i + ", length: " + length);
            if (rec.name == GameManager.Instance.Player.Name)
			{
				return i+1;
			}
		}
		return 0;
	}

    void LockUI() {
        // Locks input and shows the activity view together; UnlockUI undoes both.
        UIManager.instance.LockInput();
        RRPlugins.GetInstance().ActivityView.SetActivityViewEnabled(true, 10f);
    }

    void UnlockUI() {
        UIManager.instance.UnlockInput(false);
        RRPlugins.GetInstance().ActivityView.SetActivityViewEnabled(false, 0f);
    }

    /// <summary>
    /// Static, so its value outlasts this screen and steers which tab Initialize opens next time.
    /// </summary>
    static bool hadError = false;
    void TimeOut() {
        // Ends a stalled request the same way as a failed reply: input unlocked, hadError set and
        // the warning popup shown.
        UnlockUI();
        hadError = true;
        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"), Language.Get("text_cannt_submit_score"),
            this, "OnPopupDone", false, false);
    }

}
