// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip and WrapMode. There is no animation data, so
// Play() answers true and nothing plays (isPlaying stays false); a state asked for by name stands for a prefab's clip.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Loop = 2,
	}

	public sealed class AnimationClip : Object
	{
		public AnimationClip() { }
	}

	public sealed class AnimationState
	{
		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			this.clip = clip;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public float speed { get; set; } = 1f;
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_States = new List<AnimationState>();

		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return false; } }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = m_States.Find(x => x.name == name);
				if (s == null)
				{
					s = new AnimationState(name, null);
					m_States.Add(s);
				}
				return s;
			}
		}

		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public void Stop() { }

		public IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }
	}
}
