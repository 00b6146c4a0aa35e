using UnityEngine;

/// <summary>
/// Base of the input devices RRInput owns (RRControllerKeyboard, RRControllerMogaAndroid). RRInput
/// calls Update on every device each frame; a device reads its hardware there and reports menu
/// input through the protected On* methods, which pass it on to the handlers bound on RRInput.
/// A device that does not override a query answers "nothing pressed".
/// </summary>
public abstract class RRControllerBase
{
	public enum eControllerType
	{
		Keyboard,
		MogaAndroid,
	}

	/// <summary>
	/// Handlers of one event share the same eInputEvent; the first to set isDirty takes the event
	/// and the later ones see it taken.
	/// </summary>
	public delegate void RRControllerEvent( ref eInputEvent evt );
	public delegate void RRControllerNavEvent( RRInput.eInputNavigation direction, ref eInputEvent evt );
	public delegate void RRControllerBaiscEvent();

	public abstract eControllerType Type();

	public virtual string Name()
	{
		return Type().ToString();
	}

	public virtual bool IsAvailable()
	{
		return false;
	}

	public virtual bool IsUIDependant()
	{
		return false;
	}

	public virtual float GetAxis( RRInput.eAxis nAxis )
	{
		return 0f;
	}

	public virtual bool GetKey( RRInput.eKey nKey )
	{
		return false;
	}

	public virtual bool GetKeyDown( RRInput.eKey nKey )
	{
		return false;
	}

	public virtual bool GetKeyUp( RRInput.eKey nKey )
	{
		return false;
	}

	public virtual bool HasActivity()
	{
		return HasKeyActivity() || HasAxisActivity();
	}

	public virtual bool HasKeyActivity()
	{
		return false;
	}

	public virtual bool HasAxisActivity()
	{
		return false;
	}

	public virtual void Update()
	{
	}

	protected void OnNavigationChange( RRInput.eInputNavigation direction, ref eInputEvent evt )
	{
		RRInput.Instance.SendNavigation( direction, ref evt );
	}

	protected void OnOk( eControllerType type )
	{
		RRInput.Instance.SendOk( type );
	}

	protected void OnCancel( eControllerType type )
	{
		RRInput.Instance.SendCancel( type );
	}

	protected void OnStart( eControllerType type )
	{
		RRInput.Instance.SendStart( type );
	}

	protected void OnDeviceBack( eControllerType type )
	{
		RRInput.Instance.SendDeviceBack( type );
	}

	/// <summary>
	/// No screen binds a select event, so the pad's select button does nothing in the menus.
	/// </summary>
	protected void OnSelect( eControllerType type )
	{
	}

	/// <summary>
	/// A device that connects becomes the active controller, as if it had been used.
	/// </summary>
	protected void OnActive( eControllerType type )
	{
		RRInput.Instance.SetActiveController( this );
	}

	protected void OnInactive( eControllerType type )
	{
		RRInput.Instance.ClearActiveController( this );
	}

	/// <summary>
	/// The device handles the focus change itself (the pad pauses audio); RRInput has no listener
	/// for it.
	/// </summary>
	protected void OnFocusChange( bool focus )
	{
	}

	/// <summary>
	/// The devices fire navigation on a single key-down or stick-down poll, so there is no held
	/// repeat to time and nothing to reset.
	/// </summary>
	protected void ResetNavigationTimer()
	{
	}
}
