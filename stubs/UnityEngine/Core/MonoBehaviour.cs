// Stand-in for the Unity engine: MonoBehaviour (the base of the scripts). Lifecycle messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are called by EngineLoop through reflection;
// coroutines and Invoke are run by EngineLoop each frame.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;        // Awake has been called
		internal bool m_Started;       // Start has been called
		internal bool m_EnabledState;  // OnEnable called and no OnDisable since (enabled and active in hierarchy)

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartRoutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo mi = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1, true);
			if (mi == null) mi = EngineLoop.FindMethod(GetType(), methodName, 0, true);
			if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!", this);
				return null;
			}
			IEnumerator e;
			try
			{
				e = (IEnumerator)mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException ?? ex, this);
				return null;
			}
			return StartRoutine(e, methodName);
		}

		Coroutine StartRoutine(IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine couldn't be started because the routine is null!", this);
				return null;
			}
			if (m_Destroyed || (object)m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!", this);
				return null;
			}
			return EngineLoop.StartRoutine(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopRoutines(this, null, routine, null); }
		public void StopCoroutine(string methodName) { EngineLoop.StopRoutines(this, null, null, methodName); }
		public void StopAllCoroutines() { EngineLoop.StopAllRoutines(this); }

		// ---- Invoke (game time) ----
		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }

		public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }
	}
}
