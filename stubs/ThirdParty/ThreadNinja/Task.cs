// Stand-in for CielaSpike Thread Ninja (Unity Asset Store plug-in, not served by the package registries):
// the coroutine wrapper that StartCoroutineAsync runs. It follows Thread Ninja's own state machine: the routine
// starts in the "background"; Ninja.JumpToUnity / Ninja.JumpBack switch sides without giving the frame up (except
// that going to the background costs one frame, as the real thread hand-off does); any other value yielded
// (null, WaitForSeconds, WWW…) is handed to the engine's coroutine runner, from either side, and waited on in
// game time.
//
// Threading model: a "background" part runs inline, on the main thread, at the point where Thread Ninja would hand
// it to a thread-pool thread; the frame then ends, as it would while the thread works. This is the real plug-in's
// behaviour when each background part finishes within a frame, which is what the scripts rely on (they only parse
// JSON and read/write save files there, and they wait on the main loop by yielding, never by blocking). It keeps
// the headless runs deterministic: no part ever races the frame loop.
using System;
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
	public class Task : IEnumerator
	{
		private enum RunningState
		{
			Init,
			PendingYield,
			ToBackground,
			RunningSync,
			Done,
			Error
		}

		private readonly IEnumerator _innerRoutine;
		private RunningState _state;
		private bool _yieldedFromBackground;
		private object _pendingCurrent;

		public object Current { get; private set; }

		public Exception Exception { get; private set; }

		public Task(IEnumerator routine)
		{
			_innerRoutine = routine;
			_state = RunningState.Init;
		}

		public bool MoveNext()
		{
			if (_innerRoutine == null) {
				return false;
			}
			Current = null;
			while (true) {
				switch (_state) {
					case RunningState.Init:
						GotoState(RunningState.ToBackground);
						break;

					// バックグラウンド部分：その場で実行し、スレッドに渡した時と同じく1フレーム待つ
					case RunningState.ToBackground:
						RunPart(true);
						return true;

					case RunningState.RunningSync:
						RunPart(false);
						break;

					case RunningState.PendingYield:
						if (_pendingCurrent == Ninja.JumpBack) {
							GotoState(RunningState.ToBackground);
						} else if (_pendingCurrent == Ninja.JumpToUnity) {
							GotoState(RunningState.RunningSync);
						} else {
							// Ninja 以外の値はエンジンに渡し、終わったら元の側に戻る
							Current = _pendingCurrent;
							_pendingCurrent = _yieldedFromBackground ? Ninja.JumpBack : Ninja.JumpToUnity;
							return true;
						}
						break;

					default:
						return false;
				}
			}
		}

		public void Reset()
		{
			throw new NotSupportedException("Not support calling Reset() on iterator.");
		}

		private void GotoState(RunningState state)
		{
			_state = state;
		}

		// ルーチンの次の部分を実行する
		private void RunPart(bool background)
		{
			try {
				bool yielded = _innerRoutine.MoveNext();
				if (yielded) {
					_pendingCurrent = _innerRoutine.Current;
					_state = RunningState.PendingYield;
					_yieldedFromBackground = background;
				} else {
					GotoState(RunningState.Done);
				}
			} catch (Exception ex) {
				Exception = ex;
				Debug.LogError(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
				GotoState(RunningState.Error);
			}
		}
	}
}
