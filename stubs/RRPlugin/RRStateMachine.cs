// Stand-in for the RR plug-in's state pattern (RRPlugin.RRPattern): a state machine over states
// keyed by an enum. Each state has an enter, an update and an exit step (any may be null).
// SetState runs the old state's exit, then the new state's enter; UpdateState runs the current
// state's update.
using System;
using System.Collections.Generic;

namespace RRPlugin.RRPattern
{
	public class RRState
	{
		public Action OnEnter;
		public Action OnUpdate;
		public Action OnExit;

		public RRState(Action aOnEnter, Action aOnUpdate, Action aOnExit)
		{
			OnEnter = aOnEnter;
			OnUpdate = aOnUpdate;
			OnExit = aOnExit;
		}
	}

	public class RRStateMachine<T>
	{
		private Dictionary<T, RRState> m_states = new Dictionary<T, RRState>();
		private RRState m_current;

		public void AddState(T aKey, RRState aState)
		{
			m_states[aKey] = aState;
		}

		public void SetState(T aKey)
		{
			if (m_current != null && m_current.OnExit != null)
				m_current.OnExit();
			m_current = m_states[aKey];
			if (m_current.OnEnter != null)
				m_current.OnEnter();
		}

		public void UpdateState()
		{
			if (m_current != null && m_current.OnUpdate != null)
				m_current.OnUpdate();
		}
	}
}
