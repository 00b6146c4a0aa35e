using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RRPlugin;

/// <summary>
/// Base of the game's screens. A screen names its view in prefabName before base.Awake; the view
/// (prefabName + "_" + resolution text + language suffix) is then loaded, loadingDelay seconds
/// later if set, into gf and Initialize runs once it is there (isInit is true after that); the
/// loading screen that covered the scene change goes then.
/// OnEnable and OnDisable call OnEnableImpl and OnDisableImpl, where the screens bind to RRInput.
/// The screen keeps the button navigation for controllers (AddNavButton, currentNav, FindNextNav,
/// the default OnChangeNavigation and OnItemSelect), a queue of popups shown one after the other
/// (m_popupQueue, NextPopup, OnQueueComplete), and loads scenes through LoadLevelByName.
/// </summary>
public class UIBase : MonoBehaviour
{
	/// <summary>
	/// The profile name is asked once by CreateProfile; clearing this asks again.
	/// </summary>
	public static bool hasShownNamePopup = false;

	protected string prefabName = string.Empty;
	protected float loadingDelay = 0f;
	protected GameObject gf = null;
	protected bool isInit = false;

	/// <summary>
	/// On a resize the view's width scale does not go below this.
	/// </summary>
	public float minWidthRatio = 0f;

	protected List<UIButtonNavigation> navButtonList = new List<UIButtonNavigation>();
	protected UIButtonNavigation currentNav = null;
	private Stack<UIButtonNavigation> m_navStack = new Stack<UIButtonNavigation>();

	protected Queue<Action> m_popupQueue = new Queue<Action>();

	private bool m_gamePadOpen = false;
	private int m_screenWidth = 0;
	private int m_screenHeight = 0;

	protected bool isTV
	{
		get { return RREtcetera.IsAmazonTV() || RREtcetera.IsGoogleTV(); }
	}

	/// <summary>
	/// There is a focused control and it is still shown.
	/// </summary>
	protected bool CanUseCaurrentNav
	{
		get { return currentNav != null && IsNavigable( currentNav.owner ); }
	}

	#region Life cycle

	public virtual void Awake()
	{
		m_screenWidth = Screen.width;
		m_screenHeight = Screen.height;

		if( !string.IsNullOrEmpty( prefabName ) )
		{
			StartCoroutine( LoadPrefab() );
		}
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Follows screen-size changes and the switch between controller and touch.
	/// </summary>
	public virtual void Update()
	{
		if( Screen.width != m_screenWidth || Screen.height != m_screenHeight )
		{
			m_screenWidth = Screen.width;
			m_screenHeight = Screen.height;
			OnScreenResize();
		}

		CheckGamePad();
	}

	protected virtual void OnEnable()
	{
		OnEnableImpl();
	}

	protected virtual void OnDisable()
	{
		OnDisableImpl();
	}

	protected virtual void OnEnableImpl()
	{
	}

	protected virtual void OnDisableImpl()
	{
	}

	private IEnumerator LoadPrefab()
	{
		if( loadingDelay > 0f )
		{
			yield return new WaitForSeconds( loadingDelay );
		}

		string assetName = prefabName + "_" + CONST.GetResolutionText() + GAME_SETTINGS.PrefabLanguageSuffix;

		switch( CONST.UI_LOADER_TYPE )
		{
			case eUIResourceLoader.ResourcesDirectory:
			{
				gf = Instantiate( Resources.Load( CONST.UI_PREFAB_BASE_RESOURCES_PATH + assetName ) ) as GameObject;
				break;
			}
			case eUIResourceLoader.StreamingDirectory:
			{
				WWW www = new WWW( CONST.UI_PREFAB_BASE_STREAMING_PATH + assetName + ".unity3d" );
				yield return www;
				gf = Instantiate( www.assetBundle.mainAsset ) as GameObject;
				// Unload(false) frees the bundle but keeps the view made from it.
				www.assetBundle.Unload( false );
				www.Dispose();
				break;
			}
			case eUIResourceLoader.LocalAssetBundleDirectory:
			{
				AssetBundle assetBundle = AssetBundle.LoadFromFile( CONST.UI_PREFAB_BASE_LOCAL_PATH + assetName + ".unity3d" );
				gf = Instantiate( assetBundle.mainAsset ) as GameObject;
				assetBundle.Unload( false );
				break;
			}
		}

		gf.transform.localScale = new Vector3( CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1f );

		Initialize();
		isInit = true;

		// The loading screens outlive the scene change only until the new screen's view is up.
		foreach( RRLoadingScreenController loadingScreen in FindObjectsOfType( typeof( RRLoadingScreenController ) ) )
		{
			Destroy( loadingScreen.gameObject );
		}
	}

	/// <summary>
	/// Runs once, when gf holds the view. The screens call this first and then set up their view.
	/// </summary>
	protected virtual void Initialize()
	{
		// The screen sets its own focus in Initialize when a controller is active.
		m_gamePadOpen = RRInput.AnyActiveController();
	}

	public virtual void OnScreenResize()
	{
		CONST.RefreshScreenRatio();

		if( gf != null )
		{
			gf.transform.localScale = new Vector3( Mathf.Max( minWidthRatio, CONST.WIDTH_RATIO ), CONST.HEIGHT_RATIO, 1f );
			// The view's own scripts (the HUD's touch controls) update their areas.
			gf.BroadcastMessage( "OnScreenResize", SendMessageOptions.DontRequireReceiver );
		}
	}

	private void CheckGamePad()
	{
		bool gamePad = RRInput.AnyActiveController();
		if( gamePad != m_gamePadOpen )
		{
			m_gamePadOpen = gamePad;

			if( gamePad )
			{
				OnGamePadOpen();
			}
			else
			{
				OnGamePadClose();
			}
		}
	}

	/// <summary>
	/// A controller became active: focus goes to the first usable control.
	/// </summary>
	protected virtual void OnGamePadOpen()
	{
		if( CanBeActiveNav() )
		{
			FindNextNav();
		}
	}

	/// <summary>
	/// The screen was touched: the focus highlight goes away.
	/// </summary>
	protected virtual void OnGamePadClose()
	{
		ItemDeselect();
	}

	#endregion

	#region Navigation

	/// <summary>
	/// Registers a control for controller navigation; registering a control again adds the new
	/// neighbours after those it has in each direction and replaces its callback. The neighbour
	/// lists may be null.
	/// </summary>
	protected void AddNavButton( GameObject owner, GameObject[] left, GameObject[] right, GameObject[] up, GameObject[] down, string callBack )
	{
		UIButtonNavigation nav = FindNav( owner );
		if( nav != null )
		{
			nav.left = AddNeighbours( nav.left, left );
			nav.right = AddNeighbours( nav.right, right );
			nav.up = AddNeighbours( nav.up, up );
			nav.down = AddNeighbours( nav.down, down );
			nav.callBack = callBack;
			return;
		}

		navButtonList.Add( new UIButtonNavigation( owner, left, right, up, down, callBack ) );
	}

	private static GameObject[] AddNeighbours( GameObject[] neighbours, GameObject[] added )
	{
		return neighbours == null || added == null ? ( neighbours ?? added ) : neighbours.Union( added ).ToArray();
	}

	/// <summary>
	/// The screens pass NavigationAction.HighLightItem for focus and unfocus, which is what
	/// SetUIControlState does.
	/// </summary>
	protected void AddNavButton( GameObject owner, GameObject[] left, GameObject[] right, GameObject[] up, GameObject[] down, string callBack,
		NavigationAction onFocus, NavigationAction onUnfocus )
	{
		AddNavButton( owner, left, right, up, down, callBack );
	}

	/// <summary>
	/// The entry reached from owner in that direction: the first listed control that is shown and
	/// registered, or null.
	/// </summary>
	protected UIButtonNavigation GetNavigationObject( GameObject owner, RRInput.eInputNavigation direction )
	{
		UIButtonNavigation nav = FindNav( owner );
		if( nav == null )
		{
			return null;
		}

		GameObject[] targets = null;
		switch( direction )
		{
			case RRInput.eInputNavigation.Left:
				targets = nav.left;
				break;
			case RRInput.eInputNavigation.Right:
				targets = nav.right;
				break;
			case RRInput.eInputNavigation.Up:
				targets = nav.up;
				break;
			case RRInput.eInputNavigation.Down:
				targets = nav.down;
				break;
		}

		if( targets == null )
		{
			return null;
		}

		for( int i = 0; i < targets.Length; ++i )
		{
			if( IsNavigable( targets[ i ] ) )
			{
				UIButtonNavigation next = FindNav( targets[ i ] );
				if( next != null )
				{
					return next;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Focus goes to the first registered control that is shown.
	/// </summary>
	protected void FindNextNav()
	{
		ItemDeselect();

		for( int i = 0; i < navButtonList.Count; ++i )
		{
			if( IsNavigable( navButtonList[ i ].owner ) )
			{
				FocusNav( navButtonList[ i ] );
				return;
			}
		}
	}

	/// <summary>
	/// Focus goes to this control, if it is registered.
	/// </summary>
	protected void SetNavBy( GameObject go )
	{
		UIButtonNavigation nav = FindNav( go );
		if( nav != null )
		{
			FocusNav( nav );
		}
	}

	/// <summary>
	/// Like SetNavBy, keeping the focus it replaces for PopNav.
	/// </summary>
	protected void PushNavBy( GameObject go )
	{
		m_navStack.Push( currentNav );
		SetNavBy( go );
	}

	/// <summary>
	/// Gives the focus back to the control PushNavBy replaced, or to the first usable one.
	/// </summary>
	protected void PopNav()
	{
		UIButtonNavigation previous = m_navStack.Count > 0 ? m_navStack.Pop() : null;

		if( previous != null && IsNavigable( previous.owner ) )
		{
			FocusNav( previous );
		}
		else
		{
			FindNextNav();
		}
	}

	/// <summary>
	/// The focus and its highlight move to nav.
	/// </summary>
	private void FocusNav( UIButtonNavigation nav )
	{
		ItemDeselect();
		currentNav = nav;
		SetUIControlState( currentNav.owner, true );
	}

	/// <summary>
	/// Drops the focus and its highlight.
	/// </summary>
	protected void ItemDeselect()
	{
		if( currentNav != null && currentNav.owner != null )
		{
			SetUIControlState( currentNav.owner, false );
		}
		currentNav = null;
	}

	protected void ChangeNavCallBack( GameObject go, string callBack )
	{
		UIButtonNavigation nav = FindNav( go );
		if( nav != null )
		{
			nav.callBack = callBack;
		}
	}

	/// <summary>
	/// Highlights the focused control's button, or puts it back to normal.
	/// </summary>
	protected void SetUIControlState( GameObject owner, bool focused )
	{
		if( owner == null )
		{
			return;
		}

		UIButton button = owner.GetComponent<UIButton>();
		if( button != null )
		{
			button.SetControlState( focused ? UIButton.CONTROL_STATE.OVER : UIButton.CONTROL_STATE.NORMAL );
		}
	}

	/// <summary>
	/// The screen takes controller input only while no popup or text input is over it.
	/// </summary>
	protected virtual bool CanBeActiveNav()
	{
		if( PopUpController.INSTANCE != null && PopUpController.INSTANCE.IsPopupActive() )
		{
			return false;
		}

		if( UIInputController.INSTANCE != null && UIInputController.INSTANCE.isInitialized )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Moves the focus in the direction pressed; with no focus yet, the press only picks the first
	/// usable control.
	/// </summary>
	protected virtual void OnChangeNavigation( RRInput.eInputNavigation direction, ref eInputEvent evt )
	{
		if( !CanBeActiveNav() )
		{
			return;
		}

		if( CanUseCaurrentNav )
		{
			UIButtonNavigation nav = GetNavigationObject( currentNav.owner, direction );
			if( nav != null )
			{
				FocusNav( nav );
			}
		}
		else
		{
			FindNextNav();
		}
	}

	/// <summary>
	/// Takes the event and calls the focused control's method on this screen.
	/// </summary>
	protected virtual void OnItemSelect( ref eInputEvent evt )
	{
		if( !evt.isDirty && CanUseCaurrentNav && CanBeActiveNav() )
		{
			evt.isDirty = true;
			SendMessage( currentNav.callBack, SendMessageOptions.DontRequireReceiver );
		}
	}

	/// <summary>
	/// A screen without a back action leaves the event to the other handlers.
	/// </summary>
	protected virtual void OnControllerBack( ref eInputEvent evt )
	{
	}

	/// <summary>
	/// Bound to RRInput's update event; keeps the controller/touch switch current for screens
	/// whose own Update does not run the base one.
	/// </summary>
	protected void OnControllerUpdate()
	{
		CheckGamePad();
	}

	private UIButtonNavigation FindNav( GameObject owner )
	{
		if( owner == null )
		{
			return null;
		}

		for( int i = 0; i < navButtonList.Count; ++i )
		{
			if( navButtonList[ i ].owner == owner )
			{
				return navButtonList[ i ];
			}
		}

		return null;
	}

	/// <summary>
	/// Active and, for a button, not hidden.
	/// </summary>
	private bool IsNavigable( GameObject go )
	{
		if( go == null || !go.activeInHierarchy )
		{
			return false;
		}

		UIButton button = go.GetComponent<UIButton>();
		return button == null || !button.IsHidden();
	}

	#endregion

	#region Popups

	/// <summary>
	/// Shows the next queued popup; each popup's close calls NextPopup again. With the queue empty,
	/// OnQueueComplete runs.
	/// </summary>
	protected void NextPopup()
	{
		if( m_popupQueue.Count > 0 )
		{
			Action showPopup = m_popupQueue.Dequeue();
			showPopup();
		}
		else
		{
			OnQueueComplete();
		}
	}

	protected virtual void OnQueueComplete()
	{
	}

	/// <summary>
	/// The highlight leaves the screen while a popup is over it.
	/// </summary>
	protected void OnPopupOpen()
	{
		if( currentNav != null && currentNav.owner != null )
		{
			SetUIControlState( currentNav.owner, false );
		}
	}

	/// <summary>
	/// Gives the focus back after a popup, for a controller.
	/// </summary>
	protected void OnPopupDone()
	{
		if( RRInput.AnyActiveController() && CanBeActiveNav() )
		{
			if( CanUseCaurrentNav )
			{
				SetUIControlState( currentNav.owner, true );
			}
			else
			{
				FindNextNav();
			}
		}
	}

	/// <summary>
	/// A reward the ad mediation still holds for the player arrives through its reward events, which
	/// the screens handle (HandleUserReward); the queue moves on.
	/// </summary>
	protected void CheckPendingReward()
	{
		NextPopup();
	}

	/// <summary>
	/// Asks the profile name once (hasShownNamePopup); the queue moves on when the popup closes.
	/// </summary>
	protected virtual void CreateProfile()
	{
		if( hasShownNamePopup )
		{
			NextPopup();
			return;
		}

		hasShownNamePopup = true;

		UIInputController.descText = Language.Get( "profile_enter_name" );
		UIInputController.titleText = Language.Get( "profile_name_title" );
		UIInputController.defaultText = string.Empty;
		UIInputController.scriptToInvoke = this;
		UIInputController.cancelMethod = "NextPopup";
		UIInputController.confirmMethod = "OnCreateProfileName";
		UIInputController.characterLimit = 14;
		UIInputController.anchor = SpriteText.Anchor_Pos.Middle_Center;

		UIInputController.INSTANCE.ShowInputHandler();
	}

	/// <summary>
	/// Keeps the default name when the one typed is not valid.
	/// </summary>
	private void OnCreateProfileName( string name )
	{
		name = GameUtil.ValidateName( name );

		if( name.Length > 0 && Utils.IsValidPlayerName( name ) )
		{
			GameManager.Instance.Player.Name = name;
			SyncProfileDetails();
		}

		NextPopup();
	}

	/// <summary>
	/// The screens that show the profile refresh it here.
	/// </summary>
	public virtual void SyncProfileDetails()
	{
	}

	/// <summary>
	/// The offer wall may use the location; asks for the app's permissions.
	/// </summary>
	protected void CheckLocationPermission()
	{
		RRAndroidAppPermission.StartPermissionCheck();
	}

	#endregion

	protected void PlaySoundById( UISound id )
	{
		if( UISoundController.GetInstance() )
		{
			UISoundController.GetInstance().PlaySoundById( id );
		}
	}

	/// <summary>
	/// Run with StartCoroutine.
	/// </summary>
	protected IEnumerator LoadLevelByName( eGameState state )
	{
		return LevelLoading.INSTANCE.LoadLevelByName( state );
	}

	/// <summary>
	/// Run with StartCoroutine.
	/// </summary>
	protected IEnumerator LoadLevelByName( string levelName )
	{
		return LevelLoading.INSTANCE.LoadLevelByName( levelName );
	}
}
