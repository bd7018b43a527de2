// Stand-in for the Unity engine: yield instructions for coroutines (run by EngineLoop).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal EngineLoop.Routine m_Routine;
		internal Coroutine() { }
	}

	// Waits on game time (Time.time).
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	// A coroutine that yields it waits until isDone.
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone = true;
		public bool isDone { get { return m_IsDone; } }
	}
}
