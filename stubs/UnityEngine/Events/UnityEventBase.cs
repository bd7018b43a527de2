// Stand-in for the Unity engine: UnityEventBase, the listener list behind every UnityEvent.
// Listeners added at run time are called in the order added; persistent (inspector) listeners never exist here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public enum UnityEventCallState
	{
		Off = 0,
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> m_Calls = new List<Delegate>();

		protected void AddCall(Delegate call)
		{
			if (call != null) m_Calls.Add(call);
		}

		// A copy, so listeners may add or remove listeners while being called.
		protected Delegate[] GetCalls() { return m_Calls.ToArray(); }

		public void SetPersistentListenerState(int index, UnityEventCallState state) { }

		public void RemoveAllListeners() { m_Calls.Clear(); }

		public override string ToString() { return base.ToString() + " " + GetType().FullName; }
	}
}
