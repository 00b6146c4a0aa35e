/*
 * Runs the in-race heads-up display. It loads the HUD and pause-menu prefabs, finds the HUD's
 * child objects and text widgets, and attaches the control components. It then runs the start
 * countdown and, each frame, turns keyboard keys into motor, reverse and brake calls on the player
 * car and watches the pause touch area. Awake keeps a single instance and starts loading the pause
 * menu. Initialize reads that menu's PauseMenuController, so the menu must already exist; with the
 * streaming loader that is only after its download finishes. The GameController state decides
 * which input and timer work Update does, and pausing always goes through PauseMenuController.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using dfs;

public class HUDController : UIBase
{
	/// <summary>
	/// Detached from the HUD in Initialize so it can stay visible while the HUD is hidden;
	/// destroyed when the countdown starts.
	/// </summary>
	private GameObject cinematicGO;		
	
	private GameObject pauseMenu;		
	public ComboController m_comboContoller;			
	
	private DamageController damageController;

	/// <summary>
	/// Countdown steps left: 3 shows 3, 2 and 1, then 0 shows the go step, and -1 means the next
	/// call starts the race.
	/// </summary>
	private int countDownIndex		= 3;
	
    private GameObject carAngleIndicator;
    /// <summary>
    /// Becomes true once the indicator's collider has been turned off, so the child lookup stops
    /// after the first success.
    /// </summary>
    private bool	 angleColliderDisabled = false;
	
	private Camera	 uiCamera;
	
    private SpriteText speedText;
    private SpriteText timerText;
	private SpriteText lapText;
	private SpriteText opponentText;
	private SpriteText opponentTotalScoreText;

	private GameObject hudTextsGO;
	private GameObject replayGO;
    private GameObject steeringWheelGO;

    private UIEditModeHandler editModeHandler;
    private PauseMenuController pauseMenuController;

    private carController playerRef;

    private Timer timerRef;

    private string currentMsgKey = "";
    private eTurnType turnType = eTurnType.turntype_steering;

    /// <summary>
    /// Written by HideAll and ShowHUD to record whether the HUD is currently shown.
    /// </summary>
    private bool hudIsVisible = false;

	/// <summary>
	/// Throttle is 1 while the key is held and -1 once the release has been handled. Reverse and
	/// brake use 1 for held and 0 for released. The stop call is sent only on the first frame after
	/// release, not every idle frame.
	/// </summary>
	private int ThrottleHandled = -1;
	private int ReverseHandled = -1;
	private int BrakeHandled = -1;

    /// <summary>
    /// Stays false until UpdatePauseRect runs, so Update builds the pause area on its first frame
    /// if nothing built it earlier.
    /// </summary>
    private bool pauseTouchAreaInit = false;

	private eControlType gasType;

    /// <summary>
    /// The first HUDController to wake keeps this slot; any later one destroys itself in Awake.
    /// </summary>
    private static HUDController instance = null;

    private UIButton pauseBG;
    private UIButton leftBG;
    private UIButton rightBG;
    private UIStateToggleBtn mpkpTB;

    /// <summary>
    /// Screen-space area whose press pauses the game. In online multiplayer it is a zero-size rect,
    /// which no point falls inside.
    /// </summary>
    private Rect m_pauseRect;

    private bool isAmazonTV	= false;
    
    /// <summary>
    /// Holds the streaming request only while the coroutine waits on it; it is cleared afterwards.
    /// </summary>
    private WWW www;


	//=============================
	// variable for pause control
	//=============================
    private int m_frameNum = 0;
	
	
    /// <summary>
    /// The tablet check chooses between two HUD prefab names. Both it and loadingDelay are set
    /// before base.Awake runs.
    /// </summary>
    public override void Awake()
    {
        loadingDelay = 0.5f;
		
        if (DEVICE.IsTablet())
        {
            prefabName = "INGAMEHUD_TABLET";
        }
        else
        {
        	prefabName = "INGAMEHUD";
        }
		
        // A duplicate returns here, before loading a second pause menu and before base.Awake.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
		
		
        // The loader type picks where the pause menu comes from. The streaming case is
        // asynchronous, so pauseMenu stays null until the coroutine finishes. Any other loader
        // value creates no pause menu.
        switch(CONST.UI_LOADER_TYPE)
        {
        	case eUIResourceLoader.ResourcesDirectory:
        		CreatePauseMenuFromResources();               
        		break;
        		
        	case eUIResourceLoader.StreamingDirectory:
                        StartCoroutine(CreatePauseMenuFromStreaming());       
        		break;
        	
        	case eUIResourceLoader.LocalAssetBundleDirectory:
        		CreatePauseMenuFromLocalAssetBundle();
        		break;
        }              
        
        base.Awake();
    }
    
    
	private void CreatePauseMenuFromResources()
	{
		// All three loaders use the same name: base path, then "HUD_PAUSE_MENU_", then the
		// resolution text, then the language suffix. The bundle variants add ".unity3d".
		string assetPath 	= CONST.UI_PREFAB_BASE_RESOURCES_PATH + "HUD_PAUSE_MENU_" + CONST.GetResolutionText();
		assetPath			+= GAME_SETTINGS.PrefabLanguageSuffix;	

        pauseMenu = Instantiate(Resources.Load(assetPath)) as GameObject;
        // Scaling by the width and height ratios fits the menu to the current screen.
        pauseMenu.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1);
	}
	
	private void CreatePauseMenuFromLocalAssetBundle()
	{
		string assetPath 	= CONST.UI_PREFAB_BASE_LOCAL_PATH + "HUD_PAUSE_MENU_" + CONST.GetResolutionText();
		assetPath			+= GAME_SETTINGS.PrefabLanguageSuffix;		
		string file 		= assetPath + ".unity3d";
		
        AssetBundle assetBundle = AssetBundle.LoadFromFile(file);
        pauseMenu               = Instantiate(assetBundle.mainAsset) as GameObject;
        
        // Unload(false) frees the bundle but keeps objects already instantiated from it, so
        // pauseMenu stays valid.
        assetBundle.Unload(false);
        
        pauseMenu.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1);		
	}
	
	
	private IEnumerator CreatePauseMenuFromStreaming()
	{
		string assetPath 	= CONST.UI_PREFAB_BASE_STREAMING_PATH + "HUD_PAUSE_MENU_" + CONST.GetResolutionText();
		assetPath			+= GAME_SETTINGS.PrefabLanguageSuffix;		
		string file 		= assetPath + ".unity3d";
                www			= new WWW(file);
        
		// Suspends the coroutine until the download completes.
		yield return www;
        
        pauseMenu 			= Instantiate(www.assetBundle.mainAsset) as GameObject;
        
        // The bundle is unloaded with its instance kept, then the request is disposed and the
        // field cleared.
        www.assetBundle.Unload(false);
        www.Dispose();
        www					= null;

        pauseMenu.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1);
	}
	
	

    /// <summary>
    /// Returns null until some HUDController has run Awake.
    /// </summary>
    public static HUDController GetInstance()
    {
        return instance;
    }

    public ComboController ComboController
    {
        get { return m_comboContoller; }
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// The pause area depends on scaled button positions, so it is recomputed whenever the screen
    /// changes size.
    /// </summary>
    public override void OnScreenResize()
    {
        base.OnScreenResize();

        UpdatePauseRect();
    }

    protected override void Initialize()
    {
        Debug.Log("override -> Initialize");
        // Initialize the PackedSprite view of the HUD

        base.Initialize();

        // Get the reference for the UI camera.
        foreach(Camera cam in Camera.allCameras)
        {
            if(cam.name == "UICamera")
            {
                uiCamera = cam;
                // Passing true includes inactive children, so sprites that are hidden now still
                // render through the UI camera once shown.
                PackedSprite[] childrenSprite = gf.GetComponentsInChildren<PackedSprite>(true);
                foreach(PackedSprite childSprite in childrenSprite)
                {
                    childSprite.RenderCamera = uiCamera;
                }
                break;
            }
        }

        m_comboContoller = new ComboController(gf);

        replayGO = GameUtil.FindChildByName(gf, "HUD_HIGHLIGHTS_TOPBAR");
        hudTextsGO = GameUtil.FindChildByName(gf, "HUD_TEXTS");
        steeringWheelGO = GameUtil.FindChildByName(gf, "STEERING");

        cinematicGO = GameUtil.FindChildByName(gf, "HUD_CINEMATIC");
        pauseBG = GameUtil.FindChildByName(gf, "HUD_PAUSE_BG").GetComponent<UIButton>();
        leftBG = GameUtil.FindChildByName(gf, "HUD_LEFT_BG").GetComponent<UIButton>();
        rightBG = GameUtil.FindChildByName(gf, "HUD_RIGHT_BG").GetComponent<UIButton>();
        mpkpTB = GameUtil.FindChildByName(gf, "HUD_MPH_KPH").GetComponent<UIStateToggleBtn>();

        // Moving these out from under gf means HideAll's recursive deactivation of gf does not
        // reach them. They are then shown or hidden on their own.
        replayGO.transform.parent = null;
        cinematicGO.transform.parent = null;

        replayGO.SetActive(false);
        cinematicGO.SetActive(false);

        // The speed-unit toggle only reflects the saved setting; turning its control off makes it
        // display-only.
        if (GAME_SETTINGS.UnitType == eSpeedUnit.kph)
        {
            mpkpTB.SetToggleState("kph");
        }
        else
        {
            mpkpTB.SetToggleState("mph");
        }
        mpkpTB.controlIsEnabled = false;

        speedText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_SPEED").GetComponent("SpriteText");
        timerText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_TIMER").GetComponent("SpriteText");
		lapText				= (SpriteText) GameUtil.FindChildByName(hudTextsGO,"TEXT_LAP_COUNT").GetComponent("SpriteText");

		opponentText = (SpriteText) GameUtil.FindChildByName(hudTextsGO,"TEXT_OPPONENT").GetComponent("SpriteText");
		opponentTotalScoreText = (SpriteText) GameUtil.FindChildByName(hudTextsGO,"TEXT_TOTAL_SCORE_OPPONENT").GetComponent("SpriteText");
		opponentTotalScoreText.Text = "0";


        // pauseMenu must already exist at this point; see Awake for when each loader creates it.
        pauseMenuController = (PauseMenuController)pauseMenu.GetComponent("PauseMenuController");

        // The Timer sits on the timer text's object. Update advances it through doUpdate,
        // depending on state and play mode.
        timerRef = (Timer)timerText.gameObject.AddComponent(typeof(Timer));

        damageController = (DamageController)gf.AddComponent(typeof(DamageController));

        editModeHandler = (UIEditModeHandler)gf.AddComponent(typeof(UIEditModeHandler));
        editModeHandler.InitializeEditMode();

        // A flag value of 1 resets the hand layout once, and clearing it to 0 stops the reset on
        // later loads.
        if (GAME_SETTINGS.ResetUILayout == 1)
        {
            UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
            GAME_SETTINGS.ResetUILayout = 0;
        }

        gasType = GAME_SETTINGS.ControlType;

        // HandbrakeController sets its static INSTANCE in its own Start, and UpdateUIControllers
        // relies on that.
        gf.AddComponent(typeof(minimapController));
        gf.AddComponent(typeof(HandbrakeController));
        gf.AddComponent(typeof(SteeringWheelController));
        gf.AddComponent(typeof(ThrottleController));

        gf.AddComponent(typeof(PedalController));

        carAngleIndicator = GameUtil.FindChildByName(gf, "HUD_CARANGLE_INDICATOR");

        // Hides the whole HUD, then reactivates the detached cinematic object so it shows until
        // the countdown starts.
        HideAll();
        CinematicGO.SetActiveRecursively(true);
		
       	// With the skip cheat, the index starts at -1, so the first CountDownGame call starts the
       	// race at once.
       	if(CHEATS.s_skipCountDown)
       	{
       		countDownIndex = -1;
       	}
		else
       	{
       		countDownIndex = 3;
       	}
		
		// The lap counter is hidden in practice and tutorial modes.
		if( GameManager.Instance.PlayMode == ePlayMode.playmode_practice ||
			GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial) {
			lapText.Hide(true);
		}

        // On Amazon TV the pause button is hidden, and IsPauseMenuPressed ignores touch and mouse.
        isAmazonTV = RREtcetera.IsAmazonTV();
        if (isAmazonTV)
            pauseBG.Hide(true);
    }
    
    public DamageController Damage 
	{
        get { return damageController; }
    }

    public Timer Timer
    {
        get { return timerRef; }
    }

    public SpriteText SpeedoText
    {
        get { return speedText; }
    }

    public SpriteText TimerText
    {
        get { return timerText; }
    }
	
	public SpriteText LapCountText
	{
		get { return lapText; }
	}
	
	public SpriteText OpponentScoreText
	{
		get { return opponentTotalScoreText; }
	}
	
	
    public GameObject ReplayUI
    {
        get { return replayGO; }
    }

    public Camera UICamera
    {
        get { return uiCamera;}
    }

	public GameObject CinematicGO
    {
        get { return cinematicGO; }
    }
	
    /// <summary>
    /// These event hooks only forward to the combo controller, which Initialize must have built
    /// first.
    /// </summary>
    public void OnCollision()
    {
        m_comboContoller.OnCollision();
    }

    public void OnWrongWay(bool isActive)
    {
        m_comboContoller.OnWrongWay(isActive);
    }
    public void OnOffTrack()
    {
        m_comboContoller.OnOffTrack();
    }
    public void OnTimeUp()
    {
        m_comboContoller.OnTimeUp();
    }
    public void OnGameFinished()
    {
        m_comboContoller.OnGameFinished();
    }

    private void ChangeChildVisibility(GameObject parent, string childName, bool isVisible)
    {

    }

    private void SetChildActive(GameObject parent, string childName, bool isActive)
    {

    }


    public void ChangeCinematicView(bool isCinematic)
    {

    }

    public void ChangeReplayView(bool isReplay)
    {

    }

    public void HideAll()
    {
        hudIsVisible = false;
        gf.SetActiveRecursively(false);
    }

    /// <summary>
    /// Removes the cinematic object, then runs the first countdown step immediately rather than
    /// after a delay.
    /// </summary>
    public void StartCountDown()
    {
        Destroy(cinematicGO);
        CountDownGame();
    }

	/// <summary>
	/// Reactivates the whole HUD, then hides parts again by state. The tire mark is off. The replay
	/// bar shows only during replay, and the pause menu only when paused. Opponent texts hide when
	/// there is no AI, but multiplayer and tournament modes force them visible.
	/// </summary>
	public void ShowHUD ()
	{
		gf.SetActiveRecursively(true);
		m_comboContoller.ImgTireMark.active = false;

		replayGO.SetActiveRecursively(GameController.GetInstance().GameCurrentState == GameState.GameReplay);

		if (pauseMenuController && pauseMenuController.m_pauseRoot)
			pauseMenuController.SetVisible(GameController.GetInstance().GameCurrentState == GameState.GamePaused);

		opponentText.Hide(GameController.GetInstance().GetAI() == null);
		opponentTotalScoreText.Hide(GameController.GetInstance().GetAI() == null);
		if (GameManager.Instance != null)
		{
			if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer || GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
			{
				opponentText.Hide (false);
				opponentTotalScoreText.Hide (false);
			}
		}
		// Resets the angle indicator to 0 degrees; the first call also turns off its collider.
		UpdateAngleMeter(0.0f);
		hudIsVisible = true;

		if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) 
		{
			// DontRequireReceiver keeps SendMessage from logging an error when an icon has no Hide
			// handler. Practice hides the lap and time icons, and tutorial hides only the lap
			// icon.
			gf.transform.FindChild("HUD_BG/HUD_LAP_ICON").gameObject.SendMessage("Hide", true ,SendMessageOptions.DontRequireReceiver);
			gf.transform.FindChild("HUD_BG/HUD_TIME_ICON").gameObject.SendMessage("Hide", true ,SendMessageOptions.DontRequireReceiver);
		}

        if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
        {
            gf.transform.FindChild("HUD_BG/HUD_LAP_ICON").gameObject.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        }
	}

    /// <summary>
    /// Calls itself every 2 seconds through Invoke. Starting at 3, the steps are: t=0 shows
    /// "count_down3", t=2 "count_down2", t=4 "count_down1", and t=6 the go prefab with
    /// "count_down0". At t=8 the index is -1, so the drift text is hidden and OnGameStart goes to
    /// the GameController.
    /// </summary>
    private void CountDownGame()
    {
        if (countDownIndex < 0)
        {
            m_comboContoller.TxtDrift.Text = Language.Get("current_combo");
            m_comboContoller.TxtDrift.Hide(true);
            GameController.GetInstance().SendMessage("OnGameStart", new GameEvent(GameEvent.START_GAME));
        }
        else
        {
            if (countDownIndex == 0)
            {
                Instantiate(Resources.Load("Prefabs/InGame/goPrefab"));
            }
            else
            {
                Instantiate(Resources.Load("Prefabs/InGame/countDownPrefab"));
            }

            m_comboContoller.TxtDrift.Hide(false);
            string langKey = "count_down" + countDownIndex;
            m_comboContoller.TxtDrift.Text = Language.Get(langKey);
            countDownIndex--;
            Invoke("CountDownGame", 2.0f);
        }
    }

    /// <summary>
    /// Takes the player car once the race starts and passes it to the combo controller.
    /// </summary>
    private void OnGameStart(DMEvent evt)
    {
        playerRef = GameController.GetInstance().GetPlayer();
        m_comboContoller.Car = playerRef;
    }

    private void OnGameEnd(DMEvent evt)
    {
    }

    /// <summary>
    /// On resume, the pause menu is hidden from here as well.
    /// </summary>
    private void OnGameResume(DMEvent evt)
    {
        pauseMenuController.SetVisible(false);
    }

    /// <summary>
    /// Does nothing before initialization or without a GameController. If the player car is
    /// missing, it is fetched and that frame ends early. In the running state, keys are read and
    /// the timer advances unless in practice. Countdown and finished states read keys, but the
    /// timer advances only in multiplayer. Waiting and paused states skip input.
    /// </summary>
    public override void Update()
    {
    	if(!isInit)
    	{
    		return;
    	}

        base.Update();

        if(GameController.GetInstance() == null)
        {
            return;
        }

		if(playerRef == null)
		{
			playerRef = GameController.GetInstance().GetPlayer();
			m_comboContoller.Car = playerRef;
            return;
		}

        GameState currentState = GameController.GetInstance().GameCurrentState;

		switch(currentState)
		{
			case GameState.GameWaiting:
				break;

			case GameState.GameRunning:
				CheckKeyBoardInput();
				if(GameManager.Instance.PlayMode != ePlayMode.playmode_practice)
				{
					timerRef.doUpdate();
				}
				break;

			case GameState.GameCountDown:
			case GameState.GameFinished:	
				CheckKeyBoardInput();
				if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
				{
					timerRef.doUpdate();
				}
				break;
		}
		
		if(!pauseTouchAreaInit)
		{
			UpdatePauseRect();
		}

        // Pause presses count only while the race runs, and never in multiplayer.
        if (GameController.GetInstance() && GameController.GetInstance().GameCurrentState == GameState.GameRunning)
        {
            if (IsPauseMenuPressed())
            {
                bool canPauze = true;
                if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
                    canPauze = false;

                if (canPauze)
                {
                    PauseGame();
                }
            }
        }
    }

    /// <summary>
    /// The state check makes repeated calls harmless: once the state leaves running, further calls
    /// do nothing. IsPauseMenuPressed stays true every frame the button is held.
    /// </summary>
    public void PauseGame()
    {
        if (GameController.GetInstance().GameCurrentState == GameState.GameRunning)
        {
            PlaySoundById(UISound.EXTRA_SOUND);

            pauseMenuController.OnPause();
        }
    }

    /// <summary>
    /// An open popup blocks resuming; the locked sound plays instead.
    /// </summary>
    private void ResumeGame()
    {
        if (GameController.GetInstance().GameCurrentState == GameState.GamePaused)
        {
            if(PopUpController.INSTANCE.IsPopupActive())
            {
                PlaySoundById(UISound.LOCKED_UPGRADE);
            }
            else
            {
                pauseMenuController.OnResume();
            }
        }
    }

    /// <summary>
    /// Losing focus in a running single-player race opens the pause menu.
    /// </summary>
    void OnApplicationFocus(bool pause)
    {
        // Unity passes false when the application loses focus, which is the case acted on here
        // despite the parameter name.
        if (GameController.GetInstance().GameCurrentState == GameState.GameRunning && GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer && pause == false)
        {
            PauseGame();
        }
    }

	/// <summary>
	/// Rotates the indicator about Z by the given degrees. Until a child button with a collider is
	/// found, each call looks again; once found, the collider is turned off so it stops catching
	/// touches.
	/// </summary>
	public void UpdateAngleMeter(float angle)
	{
		carAngleIndicator.transform.localEulerAngles = new Vector3(0, 0, angle);

		if(!angleColliderDisabled)
		{
	        UIButton b = carAngleIndicator.GetComponentInChildren<UIButton>();
	        if (b && b.GetComponent<Collider>()) 
	        {
	            b.GetComponent<Collider>().enabled = false;
	            angleColliderDisabled = true;
	        }			
		}
	}

	private void CheckXperiaInput()
	{}
	
    /// <summary>
    /// Action1 drives the throttle. If Axis8 is below -0.1, its magnitude is the motor power, so
    /// -0.6 gives 0.6; otherwise throttle is full. Releasing sends one idle call. Action2 reverses,
    /// and releasing Action6 switches the camera mode while running.
    /// </summary>
    private void CheckControllerInput()
    {
        bool throttle = false;

        if (RRInput.Instance.GetKey(RRInput.eKey.Action1))
        {
            ThrottleHandled = 1;
            if (RRInput.Instance.GetAxis(RRInput.eAxis.Axis8) < -0.1f)
            {
                float power = Mathf.Abs(RRInput.Instance.GetAxis(RRInput.eAxis.Axis8));
                GameController.GetInstance().GetPlayer().updateMotor(power, false);
            }
            else
            {
                HandleThrottleAccelaration();
            }
        }
        else if (ThrottleHandled != -1)
        {
            // Handle the idle
            HandleThrottleDecelaration();
            ThrottleHandled = -1;
        }

        if (RRInput.Instance.GetKey(RRInput.eKey.Action2))
        {
            ReverseHandled = 1;
            HandleReverse();
        }
        else if (ReverseHandled == 1)
        {
            HandleStopReverse();
            ReverseHandled = 0;
        }

        if (RRInput.Instance.GetKeyUp(RRInput.eKey.Action6))
        {
            if (GameController.GetInstance().GameCurrentState == GameState.GameRunning)
            {
                pauseMenuController.ChangeCameraMode();
            }
        }
    }

    /// <summary>
    /// Action7 brakes, Action4 gives full throttle and Action5 reverses. Each sends its stop call
    /// once, on the first frame after release. Releasing Action6 switches the camera mode while
    /// running.
    /// </summary>
    private void CheckKeyBoardInput()
    {
        bool throttle = false;

        if (RRInput.Instance.GetKey(RRInput.eKey.Action7))
        {
            BrakeHandled = 1;
            HandleBrake();
            throttle = true;
        }
        else if (BrakeHandled == 1)
        {
            HandleStopBrake();
            BrakeHandled = 0;
        }

        if (RRInput.Instance.GetKey(RRInput.eKey.Action4))
        {
            HandleThrottleAccelaration();
            ThrottleHandled = 1;
            throttle = true;
        }
        else if (ThrottleHandled != -1)
        {
            HandleThrottleDecelaration();
            ThrottleHandled = -1;
        }

        if (RRInput.Instance.GetKey(RRInput.eKey.Action5))
        {
            ReverseHandled = 1;
            HandleReverse();
            throttle = true;
        }
        else if (ReverseHandled == 1)
        {
            HandleStopReverse();
            ReverseHandled = 0;
        }

        if (RRInput.Instance.GetKeyUp(RRInput.eKey.Action6) && GameController.GetInstance().GameCurrentState == GameState.GameRunning)
        {
            pauseMenuController.ChangeCameraMode();
        }
    }

    private void HandleThrottleAccelaration()
    {
        // Full throttle is power 1; the idle call below sends power 0 with true.
        playerRef.updateMotor(1, false);
    }

    private void HandleThrottleDecelaration()
    {
        playerRef.updateMotor(0, true);
    }

    public void HandleReverse()
    {
        // Reverse always uses the fixed REVERSE_SPEED, not an analog amount.
        playerRef.updateReverseMotor(carBase.REVERSE_SPEED, false);
    }

    public void HandleStopReverse()
    {
        playerRef.updateReverseMotor(0, true);
    }

    /// <summary>
    /// The brake and steer helpers fetch the player from GameController rather than using
    /// playerRef.
    /// </summary>
    private void HandleBrake() 
    {
        GameController gameController = GameController.GetInstance();

        gameController.GetPlayer().updateBrake(true);
    }

    private void HandleStopBrake() 
    {
        GameController gameController = GameController.GetInstance();

        gameController.GetPlayer().updateBrake(false);
    }

    private void HandleSteerInput(float value)
    {
        GameController gameController = GameController.GetInstance();

        gameController.GetPlayer().SteerInput(value);
    }

	private void ClearTouch(Touch touch)
	{
	}

    /// <summary>
    /// Recomputes touch areas after a layout change. The handbrake always updates, then either the
    /// pedal or the throttle depending on control type, and the wheel only for the virtual-wheel
    /// steering type. Each is reached through its static INSTANCE, so those components must have
    /// started.
    /// </summary>
    public void UpdateUIControllers()
    {
        HandbrakeController.INSTANCE.updateRect();
        if (GAME_SETTINGS.ControlType == eControlType.pedal)
        {
            PedalController.INSTANCE.updateRect();
        }
        else
        {
            ThrottleController.INSTANCE.updateRect();
        }

        if (GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel)
        {
            SteeringWheelController.INSTANCE.updateRect();
        }

        UpdatePauseRect();
    }

    /// <summary>
    /// In online multiplayer the pause button is hidden and the area is empty. Otherwise, the left
    /// layout puts the pause area around the right background, and every other layout around the
    /// left one. Center and size are scaled by the screen ratios with z kept; for example, a width
    /// ratio of 1.5 turns a 100-wide button into 150.
    /// </summary>
    public void UpdatePauseRect()
    {
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer && CONST.MM_TYPE == eMMType.online)
        {
            pauseBG.Hide(true);
            m_pauseRect = new Rect(0, 0, 0, 0);
        }
        else if (GAME_SETTINGS.HUDLayout == eHUDLayout.layout_left)
        {
            Vector3 pausePosition = new Vector3(rightBG.GetCenterPoint().x * CONST.WIDTH_RATIO,
                rightBG.GetCenterPoint().y * CONST.HEIGHT_RATIO, rightBG.GetCenterPoint().z);
            m_pauseRect = GameUtil.CreateRectAroundUIShape(pausePosition,
                rightBG.width * CONST.WIDTH_RATIO, rightBG.height * CONST.HEIGHT_RATIO,
                1f, 1f);
        }
        else
        {
            Vector3 pausePosition = new Vector3(leftBG.GetCenterPoint().x * CONST.WIDTH_RATIO,
                leftBG.GetCenterPoint().y * CONST.HEIGHT_RATIO, leftBG.GetCenterPoint().z);
            m_pauseRect = GameUtil.CreateRectAroundUIShape(pausePosition,
                leftBG.width * CONST.WIDTH_RATIO, leftBG.height * CONST.HEIGHT_RATIO,
                1f, 1f);
        }

        pauseTouchAreaInit = true;
    }
    
    public int PausedFrameCount() 
    {
    	return m_frameNum;
    }

    /// <summary>
    /// Returns on the first hit: first the held left mouse button inside the area, then any current
    /// touch inside it. Amazon TV always returns false.
    /// </summary>
    private bool IsPauseMenuPressed()
    {
        if (isAmazonTV)
        {
            return false;
        }

        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (Input.GetMouseButton(0))
            {
                if (m_pauseRect.Contains(Input.mousePosition))
                {
                    return true;
                }
            }
        }

        if (Input.GetMouseButton(0))
        {
            if (m_pauseRect.Contains(Input.mousePosition))
            {
                return true;
            }
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch curTouch = Input.touches[i];

            if (m_pauseRect.Contains(curTouch.position))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Start and device-back events both route to OnControllerBack while this component is enabled;
    /// OnDisable unbinds the same pair.
    /// </summary>
    protected override void OnEnable()
    {
        RRInput.Instance.BindStartEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        RRInput.Instance.BindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
    }

    protected override void OnDisable()
    {
        RRInput.Instance.UnbindStartEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
        RRInput.Instance.UnbindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnControllerBack));
    }

    /// <summary>
    /// Acts only on an event no one has handled yet, and marks it dirty so later handlers that
    /// check isDirty treat it as used. It pauses only a running single-player race.
    /// </summary>
    protected override void OnControllerBack(ref eInputEvent evt)
    {
        Debug.Log(GetType().Name + " OnControllerBack ---->>>>> ");
        if (!evt.isDirty && GameController.GetInstance().GameCurrentState == GameState.GameRunning && GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer)
        {
            evt.isDirty = true;
            PauseGame();
        }
    }
}
