/*
 * Shows a text-entry popup: Instantiate adds this component to a new object, and Awake loads the
 * shared popup prefab from resources, a streaming bundle or a local bundle, as
 * CONST.UI_LOADER_TYPE chooses. Initialize wires the buttons, texts and controller navigation,
 * then hides the popup. Callers set the static texts, target script and method names, then call
 * ShowInputHandler, which refreshes the texts and asks FixedUpdate to open the on-screen keyboard.
 * The typed text has its spaces removed, is cut to characterLimit and shown uppercased. Confirm or
 * cancel hides the popup, sends the chosen method name to scriptToInvoke and raises onPopupDone.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIInputController : UIBase
{
	public enum eMovePopupState
	{
		None,	// NO MOVE
		MoveUp,
		MoveDown,
	}
	
	public delegate void InputPopupEventHandler();
	
	/// <summary>
	/// Receives the confirm or cancel message through SendMessage; nothing is sent unless this is
	/// set and the matching method name is not empty.
	/// </summary>
	public static MonoBehaviour scriptToInvoke;
	
	public static string confirmMethod = string.Empty;
	public static string cancelMethod = string.Empty;
		
	public bool isKeyboardOpen;
	
	public static string titleText = string.Empty;
	public static string descText = string.Empty;
	/// <summary>
	/// Written uppercased into the input field each time the popup is shown, replacing what was
	/// typed before.
	/// </summary>
	public static string defaultText = "NAME";
	public static string confirmText = string.Empty;
	public static SpriteText.Anchor_Pos anchor = SpriteText.Anchor_Pos.Middle_Left;
	
	/// <summary>
	/// Keyboard text longer than this is cut to its first characterLimit characters after spaces
	/// are removed.
	/// </summary>
	public static int characterLimit = 100;
	
	private bool openKeyBoard = false;
	
	/// <summary>
	/// Static, so it is shared by every instance; InitPrefab loads a new copy only while this is
	/// null.
	/// </summary>
	private static GameObject prefabGO;
	private SpriteText m_titleText;	
	private SpriteText m_descText;
	private SpriteTextNew m_inputText;
	private MobileKeyboardController keyBoardController;
	
	public static event InputPopupEventHandler onPopupDone;
	public static event InputPopupEventHandler onPopupOpen;
	
	private bool m_titleInitialized = false;
	
	private string textInput = string.Empty;
	private string m_givenValue = string.Empty;
	
	// handle to self
	public static UIInputController INSTANCE;
	
	private WWW www = null;
	
	private KeyboardController m_tempKeyboard;
	
	/// <summary>
	/// AddComponent runs Awake straight away, which sets INSTANCE and starts loading the prefab, so
	/// a second call makes nothing while that instance exists.
	/// </summary>
	public static void Instantiate()
	{
		if ( INSTANCE == null )
		{
			GameObject go = new GameObject( "InputHandler" );
			go.AddComponent< UIInputController >();
		}
	}
	
	/// <summary>
	/// Initialize returns early while isInitialized is true, so the new copy is wired only when the
	/// popup is hidden.
	/// </summary>
	public void RemakePrefab()
	{			
		UnityEngine.Object.Destroy( prefabGO );
		prefabGO = null;
		
		InitPrefab();		
	}
	
	public override void Awake()
	{
		INSTANCE = this;
		
		InitPrefab();
	}
	
	private void InitPrefab()
	{
		if ( prefabGO == null )
		{
			switch ( CONST.UI_LOADER_TYPE )
			{
			case eUIResourceLoader.ResourcesDirectory:
				CreateFromResources();
				break;
				
			case eUIResourceLoader.StreamingDirectory:
				StartCoroutine( CreateFromStreaming() );
				break;
				
			case eUIResourceLoader.LocalAssetBundleDirectory:
				CreateFromLocalAssetBundle();
				break;
			}
		}
	}
	
	protected void CreateFromResources()
	{
		// The asset name is built the same way by all three loaders: base folder,
		// "PROFILE_INPUT_", resolution text and language suffix.
		string finalPrefabAssetPath = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "PROFILE_INPUT_" + CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;
		prefabGO = UnityEngine.Object.Instantiate( Resources.Load( finalPrefabAssetPath ) ) as GameObject;
		prefabGO.transform.localScale = new Vector3( CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1.0f );
		Initialize();
	}
	
	protected void CreateFromLocalAssetBundle()
	{
		string finalPrefabAssetPath = CONST.UI_PREFAB_BASE_LOCAL_PATH + "PROFILE_INPUT_" +  CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;
		string file = finalPrefabAssetPath + ".unity3d";
		AssetBundle assetBundle = AssetBundle.LoadFromFile( file );
		prefabGO = UnityEngine.Object.Instantiate( assetBundle.mainAsset ) as GameObject;			
		// Passing false frees the bundle but keeps the instantiated popup alive.
		assetBundle.Unload ( false );
		
		prefabGO.transform.localScale = new Vector3( CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1.0f );
		Initialize();
	}
	
	protected IEnumerator CreateFromStreaming()
	{
		string assetPath = CONST.UI_PREFAB_BASE_STREAMING_PATH + "PROFILE_INPUT_" + CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;
		string file = assetPath + ".unity3d";	
		www = new WWW( file );			
		// Waits for the bundle to finish loading, so on this path Initialize runs later than
		// Awake.
		yield return www;
		prefabGO = UnityEngine.Object.Instantiate( www.assetBundle.mainAsset ) as GameObject;		
		www.assetBundle.Unload ( false );	
		www.Dispose();
	    www = null;
		
		prefabGO.transform.localScale = new Vector3( CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1.0f );
		Initialize();
	}
	
	public bool isInitialized = false;
	
	/// <summary>
	/// Runs once per loaded prefab; it wires the buttons by method name, reads the text components,
	/// registers navigation, parents the prefab under this object and hides it.
	/// </summary>
	private void Initialize() 
	{
		if ( isInitialized )
		{
			return;
		}
		
		UIButton uibutton = null;
		GameObject uigo = null;
		
		uigo = prefabGO.transform.FindChild( "UIButtonLayer/UICancelBtn" ).gameObject;
		uibutton = uigo.GetComponent< UIButton >();
		uibutton.scriptWithMethodToInvoke = this;
		uibutton.methodToInvoke = "OnCancel";
		
		GameObject uicancel = uigo;
		
		uigo = prefabGO.transform.FindChild( "UIButtonLayer/UIConfirmBtn" ).gameObject;
		uibutton = uigo.GetComponent< UIButton >();
		uibutton.scriptWithMethodToInvoke = this;
		uibutton.methodToInvoke = "OnConfirm";		
				
		// confirmText is applied only here, so it must be set before the prefab is built;
		// DontRequireReceiver stops an error when no child handles SetTextByForce.
		if ( !string.IsNullOrEmpty( confirmText ) )		
		{
			uibutton.BroadcastMessage( "SetTextByForce", confirmText.ToUpper(), SendMessageOptions.DontRequireReceiver );
		}
		
		GameObject uiconfirm = uigo;
		
		uigo = prefabGO.transform.FindChild( "UICommonLayer/UIInputBar" ).gameObject;
		uibutton = uigo.GetComponent< UIButton >();
		uibutton.scriptWithMethodToInvoke = this;
		uibutton.methodToInvoke = "OnOpenKeyboard";
		
		GameObject uiinputbar = uigo;		
	
        uigo = prefabGO.transform.FindChild( "UITextLayer/UITextInput" ).gameObject;
		m_inputText = uigo.GetComponent< SpriteTextNew >();
		m_inputText.Text = string.Empty;
		
		uigo = prefabGO.transform.FindChild( "UITextLayer/UITextTitle" ).gameObject;
		m_titleText = uigo.GetComponent< SpriteText >();
		m_titleText.Text = titleText.ToUpper();
		
		uigo = prefabGO.transform.FindChild( "UITextLayer/UITextDesc" ).gameObject;
		m_descText = uigo.GetComponent< SpriteText >();
		m_descText.Text = descText.ToUpper();
		
		uigo = prefabGO.transform.FindChild( "UIProfileBG" ).gameObject;		
		if (uigo) { 
		    uigo.transform.localScale = new Vector3 (100.0f, 100.0f, 1.0f); // Set profile BG scale here!
		}
		m_givenValue = UIInputController.defaultText;
				
		UpdateInputAnchor();
		
		isInitialized = true;
		
		// Registers confirm, cancel and the input bar for controller navigation, each with the
		// method it triggers on select; the arrays link the three controls to one another.
		AddNavButton( uiconfirm, new GameObject[] { uicancel }, null, new GameObject[] { uiinputbar }, null, "OnConfirm", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
		AddNavButton( uicancel, null, new GameObject[] { uiconfirm }, new GameObject[] { uiinputbar }, null, "OnCancel", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
		AddNavButton( uiinputbar, null, null, null, new GameObject[] { uiconfirm, uicancel }, "OnOpenKeyboard", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
				
		if ( RRInput.AnyActiveController() )
		{
			FindNextNav();			
		}
		
		// Parenting under this object lets the popup share the DontDestroyOnLoad set in Start.
		prefabGO.transform.parent = gameObject.transform;		
		
		HideInputHandler();
	}
	
	private void UpdateInputAnchor()
	{
	}
	
	/// <summary>
	/// Here isInitialized acts as the popup's visible flag: Update, LateUpdate and CanBeActiveNav
	/// only act while it is true.
	/// </summary>
	private void ReInitialize()
	{
		isInitialized = true;
		
		prefabGO.SetActiveRecursively( true );
		
		m_titleText.Text = titleText.ToUpper();
		m_descText.Text = descText.ToUpper();
		
		m_inputText.Text = defaultText.ToUpper();
		m_givenValue = UIInputController.defaultText;
		
		// The keyboard opens on the next FixedUpdate rather than here.
		openKeyBoard = true;
		
		if ( onPopupOpen != null )
		{
			onPopupOpen();			
		}
		
		if ( RRInput.AnyActiveController() )
		{
			FindNextNav();			
		}
	}
	
	private void OnTextChange( string text )
	{
		textInput = text;
	}
	
	public override void Start()
	{		
		DontDestroyOnLoad( gameObject );
	}
	
	protected override void OnEnableImpl()
	{
		RRInput.Instance.BindNavigateEvent( OnChangeNavigation );
		RRInput.Instance.BindOkEvent( OnItemSelect );
		RRInput.Instance.BindUpdateEvent( OnControllerUpdate );
		RRInput.Instance.BindCancelEvent( OnControllerBack );
		RRInput.Instance.BindDeviceBackEvent( OnControllerBack );
	}
	
	protected override void OnDisableImpl() 
	{
		RRInput.Instance.UnbindNavigateEvent( OnChangeNavigation );
		RRInput.Instance.UnbindOkEvent( OnItemSelect );
		RRInput.Instance.UnbindUpdateEvent( OnControllerUpdate );		
		RRInput.Instance.UnbindCancelEvent( OnControllerBack );
		RRInput.Instance.UnbindDeviceBackEvent( OnControllerBack );
	}
	
	protected override bool CanBeActiveNav()
	{
		return isInitialized;
	}
	
	
	private bool isTakingUsername = false;
	public void FixedUpdate()
	{	
		if ( openKeyBoard )
		{
			openKeyBoard = false;
			// Starts from the last accepted input, so reopening shows the previous text.
			keyboard = TouchScreenKeyboard.Open(textInput, TouchScreenKeyboardType.ASCIICapable) ;
		}
		
		// While done stays true this runs every fixed step and rewrites the same text: "Ab cdef"
		// with characterLimit 5 becomes "Abcdef", then "Abcde", shown as "ABCDE".
		if ( keyboard != null &&
		     keyboard.done )
		{			
			textInput = keyboard.text.Replace( " ", string.Empty );
			
			if ( textInput.Length > characterLimit )
			{
				textInput = textInput.Substring( 0, characterLimit );
			}

			if ( m_inputText != null )
			{
				m_inputText.Text = textInput.ToUpper();
			}
		}
	}
	
	private eMovePopupState movePopupState = eMovePopupState.None;
	
	/// <summary>
	/// Moves only on a state change; MoveDown sets the world y to 0, any other state sets it to
	/// 2.5, keeping x and z.
	/// </summary>
	private void MoveButtons( eMovePopupState aMovePopupState )
	{
		if ( prefabGO != null && movePopupState != aMovePopupState )
		{			
			movePopupState = aMovePopupState;
			
			if ( movePopupState == eMovePopupState.MoveDown )
			{
				prefabGO.transform.position = new Vector3( ( prefabGO.transform.position.x ), 0.0f, prefabGO.transform.position.z );
			}
			else
			{
				prefabGO.transform.position = new Vector3( ( prefabGO.transform.position.x ), 2.5f, prefabGO.transform.position.z );
			}
		}
	}
	
	private TouchScreenKeyboard keyboard;
	
	public override void Update()
	{
		if ( !isInitialized )
		{
			return;
		}

		UpdateInputAnchor();
	}	
	
	private void LateUpdate()
	{			
		if ( !isInitialized )
		{
			return;
		}
	
		// Runs once per instance, on the first late update after the popup becomes visible.
		if ( !m_titleInitialized )
		{
			m_titleInitialized = true;
			m_inputText.Text = UIInputController.defaultText.ToUpper();
		}

	}
	
	#region BUTTON_EVENTS
	
	private void OnCancel()
	{	
		UISoundController.GetInstance().PlaySoundById( UISound.BACK_SOUND );
		isInitialized = false;
		
		prefabGO.SetActiveRecursively( false );
		
		if ( scriptToInvoke != null && cancelMethod != string.Empty )
		{
			scriptToInvoke.SendMessage( cancelMethod, SendMessageOptions.DontRequireReceiver );
		}
		
		if ( onPopupDone != null )
		{
			onPopupDone();			
		}
	}
	
	private void OnConfirm()
	{	
		UISoundController.GetInstance().PlaySoundById( UISound.SELECTION_SOUND );

		isInitialized = false;		
		prefabGO.SetActiveRecursively( false );
		
		// The receiver gets the displayed, uppercased text with every "|" removed, for example
		// "ABCDE|" becomes "ABCDE".
		if ( scriptToInvoke != null && confirmMethod != string.Empty )
		{			
			scriptToInvoke.SendMessage( confirmMethod, m_inputText.Text.Replace( "|", string.Empty ) , SendMessageOptions.DontRequireReceiver );
		}
		
		if ( onPopupDone != null )
		{
			onPopupDone();			
		}
	}
	
	private void OnOpenKeyboard()
	{
		UISoundController.GetInstance().PlaySoundById( UISound.TOGGLE_SOUND );
		openKeyBoard = true;
	}
	
	void OnKeyboardDone( string inputValue )
	{
		m_givenValue = inputValue;	
	}
  	#endregion
	
	#region INPUT_CONTROL_EVENTS
		
    protected override void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
    {
		// While the on-screen keyboard is open, controller navigation and select are ignored so
		// they do not act on the popup behind it.
		if ( keyboard != null && keyboard.active )
		{
			return;
		}
		
        base.OnChangeNavigation(direction, ref evt);
	}
	
    protected override void OnItemSelect(ref eInputEvent evt)
    {
		if ( keyboard != null && keyboard.active )
		{
			return;
		}
		
        base.OnItemSelect(ref evt);
    }
	
    protected override void OnControllerBack( ref eInputEvent evt )
    {
		// Marking the event dirty stops later handlers from also acting on it; it only cancels
		// while the popup is visible.
		if (evt.isDirty == false && IsActive())
		{
			evt.isDirty = true;
			PlaySoundById(UISound.BACK_SOUND);
			OnCancel();
		}
	}
	
	#endregion
	
	#region Public methods
	
	public void ShowInputHandler()
	{
		ReInitialize();
	}
	
	public void HideInputHandler()
	{
		isInitialized = false;
		prefabGO.SetActiveRecursively( false );
	}
	
	public bool IsActive()
	{
		return ( prefabGO != null && prefabGO.activeInHierarchy );
	}
	#endregion
	
    private void OnApplicationFocus(bool focus) 
    {
        if (focus) {
            // On these TV platforms, regaining focus with nothing highlighted picks a navigation
            // item so the controller can still reach the popup.
            if (RREtcetera.IsAmazonTV() || RREtcetera.IsGoogleTV()) {
                if (currentNav == null) {
                    FindNextNav();
                }
            }
        }
    }	
}
