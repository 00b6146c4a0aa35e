/*
 * Drives the intro screen through three states in a fixed order. It starts a permission check,
 * waits until storage and phone-state access are both granted, then sets up global systems and
 * controllers once. One frame later it loads the intro-loading scene.
 */
using UnityEngine;
using System.Collections;
using RRPlugin;
using RRPlugin.RRPattern;

public class RRIntroController : UIBase
{
	enum eState
	{
		loadPermissions,
		init,
		videos
	}

	RRStateMachine<eState> m_stateMachine = new RRStateMachine<eState>();

	public RRIntroController() : base()
	{
	}

	public override void Awake ()
	{
		prefabName = "RR_INTRO";
		base.Awake ();
	}

	public override void Start ()
	{
		m_stateMachine.AddState (eState.loadPermissions, new RRState (InitLoadPermissions, UpdateLoadPermissions, null));
		m_stateMachine.AddState (eState.init, new RRState (InitInit, UpdateInit, null));
		m_stateMachine.AddState (eState.videos, new RRState (InitVideos, null, null));
		// All three states are registered first; later states are reached only from update
		// callbacks.
		m_stateMachine.SetState (eState.loadPermissions);
	}

	IEnumerator PlayVideos ()
	{
		// Waits one frame, then leaves the scene.
		yield return 0;
		LoadMainMenu ();
	}

	public override void Update()
	{
		base.Update ();
		m_stateMachine.UpdateState ();
	}

	void InitLoadPermissions()
	{
		RRAndroidAppPermission.StartPermissionCheck();
	}
	
	void UpdateLoadPermissions ()
	{
		// Polled every frame with no timeout, so the intro stays here until both permissions
		// report granted.
		if (RRPlugins.GetInstance().AppPermission.IsPermitted(RRAppPermissionType.RR_APP_PERMISSION_TYPE_STORAGE) &&
			RRPlugins.GetInstance().AppPermission.IsPermitted(RRAppPermissionType.RR_APP_PERMISSION_TYPE_PHONESTATE))
		{
			m_stateMachine.SetState (eState.init);
		}
	}

	void InitInit ()
	{
		CONST.InitGlobal();
		GameManager.Instance.Initialize();
		// Needs a CHEATS component in the scene.
		FindObjectOfType<CHEATS>().ApplyCheats();
		GameUtil.GetUUID();
		
		GameObject obj = null;

		obj = new GameObject ();
		obj.AddComponent<PopUpController>().Initialize();
		obj.AddComponent<IAPController>();
		// Plugin setup runs as a coroutine, so it can still be going on after the state machine
		// moves on.
		StartCoroutine(obj.AddComponent<PluginsController>().Initialize());
		UIInputController.Instantiate();

		//장치의 화면이 off 되는 시간.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	void UpdateInit ()
	{
		// Runs on the first update after init, so the init state lasts exactly one update.
		m_stateMachine.SetState (eState.videos);
	}

	void InitVideos ()
	{
		StartCoroutine (PlayVideos ());
	}

	void LoadMainMenu ()
	{
		Application.LoadLevel (CONST.INTRO_LOADING);
	}
	
	protected override void OnEnable()
	{
	}

	protected override void OnDisable()
	{
	}
}
