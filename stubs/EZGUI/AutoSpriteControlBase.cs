// Stand-in for EZGUI's AutoSpriteControlBase, the base of its controls. Nothing here hit-tests
// touches: the host's `tap` line (and a test) calls Tap(). A tap presses the control at once and
// releases it in this frame's LateUpdate, so the scripts' Update sees the pressed control between
// the two, as with a real finger. Each step runs the control's own reaction (a button's state, a
// toggle's next state), then the input delegates, then, at the event named by whenToInvoke (TAP),
// methodToInvoke on scriptWithMethodToInvoke. A hidden, disabled or inactive control, or any
// control while UIManager's input is locked, ignores the tap.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class AutoSpriteControlBase : AutoSpriteBase
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;

	[SerializeField]
	private bool m_controlIsEnabled = true;

	[NonSerialized]
	private EZInputDelegate m_inputDelegate;
	[NonSerialized]
	private bool m_pressed;

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		m_inputDelegate += del;
	}

	// The host's tap on this control (see the top of the file).
	public void Tap()
	{
		if (m_pressed || !enabled || !gameObject.activeInHierarchy || !controlIsEnabled || IsHidden() || UIManager.instance.IsInputLocked())
			return;
		m_pressed = true;
		Dispatch(POINTER_INFO.INPUT_EVENT.PRESS);
	}

	private void LateUpdate()
	{
		if (m_pressed)
		{
			m_pressed = false;
			Dispatch(POINTER_INFO.INPUT_EVENT.TAP);
		}
	}

	private void OnDisable()
	{
		m_pressed = false;
	}

	private void Dispatch(POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		ptr.devicePos = transform.position;
		ptr.origPos = transform.position;
		ptr.targetObj = this;

		OnInput(evt);
		if (m_inputDelegate != null)
			m_inputDelegate(ref ptr);
		if (evt == whenToInvoke)
			InvokeMethod();
	}

	// The control's own reaction to a pointer event.
	protected virtual void OnInput(POINTER_INFO.INPUT_EVENT evt)
	{
	}

	// Calls methodToInvoke (no arguments, any access) on scriptWithMethodToInvoke.
	private void InvokeMethod()
	{
		if (!scriptWithMethodToInvoke || string.IsNullOrEmpty(methodToInvoke))
			return;
		for (Type t = scriptWithMethodToInvoke.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null)
				continue;
			try
			{
				m.Invoke(scriptWithMethodToInvoke, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return;
		}
		Debug.LogError("Trying to Invoke method: " + scriptWithMethodToInvoke.GetType().Name + "." + methodToInvoke + " couldn't be called.");
	}
}
