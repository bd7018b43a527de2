// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip and WrapMode. There is no animation data, so
// Play() answers true and nothing plays (isPlaying stays false); a state asked for by name stands for a prefab's clip.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public sealed class AnimationClip : Object
	{
		public AnimationClip() { }

		public float length { get { return 0f; } }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
		public bool empty { get { return true; } }

		public void ClearCurves() { }
		public void SampleAnimation(GameObject go, float time) { }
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
		public bool enabled { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float time { get; set; }
		public float normalizedTime { get; set; }
		public float speed { get; set; } = 1f;
		public float normalizedSpeed { get; set; }
		public float length { get { return 0f; } }
		public int layer { get; set; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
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

		public int GetClipCount() { return m_States.Count; }

		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public bool IsPlaying(string name) { return false; }
		public void Stop() { }
		public void Stop(string name) { }

		public IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }
	}
}
