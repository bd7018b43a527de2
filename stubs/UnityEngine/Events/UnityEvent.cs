// Stand-in for the Unity engine: UnityEvent and its generic forms (1 and 2 arguments); Invoke really calls the listeners.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public UnityEvent() { }
		public void AddListener(UnityAction call) { AddCall(call); }
		public void Invoke()
		{
			foreach (Delegate d in GetCalls()) ((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in GetCalls()) ((UnityAction<T0>)d)(arg0);
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (Delegate d in GetCalls()) ((UnityAction<T0, T1>)d)(arg0, arg1);
		}
	}
}
