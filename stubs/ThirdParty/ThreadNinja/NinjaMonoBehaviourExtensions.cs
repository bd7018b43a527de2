// Stand-in for CielaSpike Thread Ninja (Unity Asset Store plug-in, not served by the package registries):
// MonoBehaviour.StartCoroutineAsync, which wraps the routine in a Task and starts it as an ordinary coroutine.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
	public static class NinjaMonoBehaviourExtensions
	{
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine, out Task task)
		{
			task = new Task(routine);
			return behaviour.StartCoroutine(task);
		}

		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
		{
			Task task;
			return StartCoroutineAsync(behaviour, routine, out task);
		}
	}
}
