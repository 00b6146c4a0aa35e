using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one input hub. Owns the input devices and updates them every frame; GetKey, GetKeyUp and
/// GetAxis read the current device. The devices' menu events go to the handlers bound here, in the
/// order they were bound, all sharing one eInputEvent so the first handler that sets isDirty takes
/// the event. A device becomes the active controller when it is used or connects, and stops being
/// it when the screen is touched.
/// </summary>
public class RRInput : MonoBehaviour
{
	/// <summary>
	/// Action0-Action3 are the pad's d-pad (left, up, right, down); the keyboard binds steering on
	/// Action0 and Action2. qty sizes the devices' key maps.
	/// </summary>
	public enum eKey
	{
		Action0,
		Action1,
		Action2,
		Action3,
		Action4,
		Action5,
		Action6,
		Action7,
		Action8,
		MenuLeft,
		MenuRight,
		MenuUp,
		MenuDown,
		Start,
		qty
	}

	/// <summary>
	/// The pad keeps its axis tables in ten slots indexed by this enum.
	/// </summary>
	public enum eAxis
	{
		Axis0,
		Axis1,
		Axis2,
		Axis3,
		Axis4,
		Axis5,
		Axis6,
		Axis7,
		Axis8,
		Axis9,
	}

	public enum eInputNavigation
	{
		Left,
		Right,
		Up,
		Down,
	}

	private static RRInput instance = null;

	private List<RRControllerBase> m_controllers = new List<RRControllerBase>();
	private RRControllerBase m_currentController = null;
	private RRControllerBase m_activeController = null;

	private List<RRControllerBase.RRControllerNavEvent> m_navigateEvents = new List<RRControllerBase.RRControllerNavEvent>();
	private List<RRControllerBase.RRControllerEvent> m_okEvents = new List<RRControllerBase.RRControllerEvent>();
	private List<RRControllerBase.RRControllerEvent> m_cancelEvents = new List<RRControllerBase.RRControllerEvent>();
	private List<RRControllerBase.RRControllerEvent> m_startEvents = new List<RRControllerBase.RRControllerEvent>();
	private List<RRControllerBase.RRControllerEvent> m_deviceBackEvents = new List<RRControllerBase.RRControllerEvent>();
	private List<RRControllerBase.RRControllerBaiscEvent> m_updateEvents = new List<RRControllerBase.RRControllerBaiscEvent>();
	private List<RRControllerBase.RRControllerBaiscEvent> m_touchEvents = new List<RRControllerBase.RRControllerBaiscEvent>();
	private List<Action<bool>> m_activityEvents = new List<Action<bool>>();

	private eInputEvent m_frameEvent = new eInputEvent();
	private int m_frameEventFrame = -1;

	/// <summary>
	/// Made on first use and kept across scene loads.
	/// </summary>
	public static RRInput Instance
	{
		get
		{
			if( instance == null )
			{
				GameObject go = new GameObject( "RRInput" );
				go.AddComponent<RRInput>();
			}
			return instance;
		}
	}

	public RRControllerBase CurrentController
	{
		get { return m_currentController; }
	}

	/// <summary>
	/// True while a device is the active controller: it has been used (or has connected) since the
	/// last touch. Screens then show button focus and hide their touch controls.
	/// </summary>
	public static bool AnyActiveController()
	{
		return instance != null && instance.m_activeController != null;
	}

	private void Awake()
	{
		if( instance != null && instance != this )
		{
			Destroy( gameObject );
			return;
		}

		instance = this;
		DontDestroyOnLoad( gameObject );

		RRControllerKeyboard keyboard = new RRControllerKeyboard();
		// The keyboard's constructor binds the menu keys, throttle (V) and reverse (Space); the
		// race also steers (arrows), brakes (B) and changes the camera (C), as on the pad.
		keyboard.BindAction( eKey.Action0, KeyCode.LeftArrow );
		keyboard.BindAction( eKey.Action2, KeyCode.RightArrow );
		keyboard.BindAction( eKey.Action6, KeyCode.C );
		keyboard.BindAction( eKey.Action7, KeyCode.B );
		m_controllers.Add( keyboard );
		m_currentController = keyboard;

		// The pad takes over as current controller when it connects (RRControllerMogaAndroid).
		if( Application.platform == RuntimePlatform.Android )
		{
			m_controllers.Add( new RRControllerMogaAndroid() );
		}
	}

	private void OnDestroy()
	{
		if( instance == this )
		{
			instance = null;
		}
	}

	/// <summary>
	/// Touch first (it drops the active controller), else activity on the current device; then the
	/// devices run and send their events; then the update handlers.
	/// </summary>
	private void Update()
	{
		if( TouchBegan() )
		{
			m_activeController = null;

			RRControllerBase.RRControllerBaiscEvent[] touchHandlers = m_touchEvents.ToArray();
			for( int i = 0; i < touchHandlers.Length; ++i )
			{
				touchHandlers[ i ]();
			}
		}
		else if( m_currentController != null && m_currentController.IsAvailable() && m_currentController.HasActivity() )
		{
			// Listeners act on the first activity after a touch and are told about the later ones.
			bool everHadActivity = m_activeController != null;
			m_activeController = m_currentController;

			Action<bool>[] activityHandlers = m_activityEvents.ToArray();
			for( int i = 0; i < activityHandlers.Length; ++i )
			{
				activityHandlers[ i ]( everHadActivity );
			}
		}

		for( int i = 0; i < m_controllers.Count; ++i )
		{
			m_controllers[ i ].Update();
		}

		RRControllerBase.RRControllerBaiscEvent[] updateHandlers = m_updateEvents.ToArray();
		for( int i = 0; i < updateHandlers.Length; ++i )
		{
			updateHandlers[ i ]();
		}
	}

	/// <summary>
	/// A finger (or mouse button 0) went down this frame.
	/// </summary>
	public static bool TouchBegan()
	{
		if( Input.GetMouseButtonDown( 0 ) )
		{
			return true;
		}

		for( int i = 0; i < Input.touchCount; ++i )
		{
			if( Input.GetTouch( i ).phase == TouchPhase.Began )
			{
				return true;
			}
		}

		return false;
	}

	#region Devices

	public bool GetKey( eKey nKey )
	{
		return m_currentController != null && m_currentController.GetKey( nKey );
	}

	public bool GetKeyUp( eKey nKey )
	{
		return m_currentController != null && m_currentController.GetKeyUp( nKey );
	}

	public float GetAxis( eAxis nAxis )
	{
		if( m_currentController == null )
		{
			return 0f;
		}

		return m_currentController.GetAxis( nAxis );
	}

	/// <summary>
	/// Makes the device of this type the current one; nothing changes if no device has the type.
	/// </summary>
	public void SetController( RRControllerBase.eControllerType type )
	{
		for( int i = 0; i < m_controllers.Count; ++i )
		{
			if( m_controllers[ i ].Type() == type )
			{
				m_currentController = m_controllers[ i ];
				return;
			}
		}
	}

	/// <summary>
	/// Hands over from the device of this type to the first other available device.
	/// </summary>
	public void SetAnotherController( RRControllerBase.eControllerType type )
	{
		for( int i = 0; i < m_controllers.Count; ++i )
		{
			if( m_controllers[ i ].Type() != type && m_controllers[ i ].IsAvailable() )
			{
				m_currentController = m_controllers[ i ];
				return;
			}
		}
	}

	internal void SetActiveController( RRControllerBase controller )
	{
		m_activeController = controller;
	}

	internal void ClearActiveController( RRControllerBase controller )
	{
		if( m_activeController == controller )
		{
			m_activeController = null;
		}
	}

	#endregion

	#region Dispatch

	internal void SendNavigation( eInputNavigation direction, ref eInputEvent evt )
	{
		RRControllerBase.RRControllerNavEvent[] handlers = m_navigateEvents.ToArray();
		for( int i = 0; i < handlers.Length; ++i )
		{
			handlers[ i ]( direction, ref evt );
		}
	}

	internal void SendOk( RRControllerBase.eControllerType type )
	{
		Send( m_okEvents, type );
	}

	internal void SendCancel( RRControllerBase.eControllerType type )
	{
		Send( m_cancelEvents, type );
	}

	internal void SendStart( RRControllerBase.eControllerType type )
	{
		Send( m_startEvents, type );
	}

	internal void SendDeviceBack( RRControllerBase.eControllerType type )
	{
		Send( m_deviceBackEvents, type );
	}

	/// <summary>
	/// The button events of one frame share one eInputEvent, so a press that two devices both
	/// report (Escape is the keyboard's Start and the pad's device back) is taken once. Runs on a
	/// copy of the list, so a handler may unbind (or a screen disable itself) mid-event.
	/// </summary>
	private void Send( List<RRControllerBase.RRControllerEvent> list, RRControllerBase.eControllerType type )
	{
		if( m_frameEventFrame != Time.frameCount )
		{
			m_frameEventFrame = Time.frameCount;
			m_frameEvent = new eInputEvent();
		}
		m_frameEvent.controllerType = type;

		RRControllerBase.RRControllerEvent[] handlers = list.ToArray();
		for( int i = 0; i < handlers.Length; ++i )
		{
			handlers[ i ]( ref m_frameEvent );
		}
	}

	#endregion

	#region Bind / Unbind

	// A handler is bound once; binding it again keeps its first place. Unbinding matches by target
	// and method, so a new delegate for the same method removes the bound one.

	private static void Bind<T>( List<T> list, T handler )
	{
		if( handler != null && !list.Contains( handler ) )
		{
			list.Add( handler );
		}
	}

	private static void Unbind<T>( List<T> list, T handler )
	{
		if( handler != null )
		{
			list.Remove( handler );
		}
	}

	public void BindNavigateEvent( RRControllerBase.RRControllerNavEvent handler )
	{
		Bind( m_navigateEvents, handler );
	}

	public void UnbindNavigateEvent( RRControllerBase.RRControllerNavEvent handler )
	{
		Unbind( m_navigateEvents, handler );
	}

	public void BindOkEvent( RRControllerBase.RRControllerEvent handler )
	{
		Bind( m_okEvents, handler );
	}

	public void UnbindOkEvent( RRControllerBase.RRControllerEvent handler )
	{
		Unbind( m_okEvents, handler );
	}

	public void BindCancelEvent( RRControllerBase.RRControllerEvent handler )
	{
		Bind( m_cancelEvents, handler );
	}

	public void UnbindCancelEvent( RRControllerBase.RRControllerEvent handler )
	{
		Unbind( m_cancelEvents, handler );
	}

	public void BindStartEvent( RRControllerBase.RRControllerEvent handler )
	{
		Bind( m_startEvents, handler );
	}

	public void UnbindStartEvent( RRControllerBase.RRControllerEvent handler )
	{
		Unbind( m_startEvents, handler );
	}

	public void BindDeviceBackEvent( RRControllerBase.RRControllerEvent handler )
	{
		Bind( m_deviceBackEvents, handler );
	}

	public void UnbindDeviceBackEvent( RRControllerBase.RRControllerEvent handler )
	{
		Unbind( m_deviceBackEvents, handler );
	}

	public void BindUpdateEvent( RRControllerBase.RRControllerBaiscEvent handler )
	{
		Bind( m_updateEvents, handler );
	}

	public void UnbindUpdateEvent( RRControllerBase.RRControllerBaiscEvent handler )
	{
		Unbind( m_updateEvents, handler );
	}

	public void BindListenToTouch( RRControllerBase.RRControllerBaiscEvent handler )
	{
		Bind( m_touchEvents, handler );
	}

	public void UnbindListenToTouch( RRControllerBase.RRControllerBaiscEvent handler )
	{
		Unbind( m_touchEvents, handler );
	}

	public void BindListenToActivity( Action<bool> handler )
	{
		Bind( m_activityEvents, handler );
	}

	public void UnbindListenToActivity( Action<bool> handler )
	{
		Unbind( m_activityEvents, handler );
	}

	#endregion
}
