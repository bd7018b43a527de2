// Stand-in for the Unity engine: Animator and its state info. Parameters set on it are kept and read back; there is no
// animation data, so every state reads as finished (normalizedTime 1, no state name matches).
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		protected RuntimeAnimatorController() { }
		public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
	}

	public struct AnimatorStateInfo
	{
		public bool IsName(string name) { return false; }
		public bool IsTag(string tag) { return false; }
		public int fullPathHash { get { return 0; } }
		public int nameHash { get { return 0; } }
		public int shortNameHash { get { return 0; } }
		public int tagHash { get { return 0; } }
		public float normalizedTime { get { return 1f; } }
		public float length { get { return 0f; } }
		public float speed { get { return 1f; } }
		public float speedMultiplier { get { return 1f; } }
		public bool loop { get { return false; } }
	}

	public sealed class Animator : Behaviour
	{
		private readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public int layerCount { get { return 1; } }
		public bool isInitialized { get { return true; } }
		public bool hasBoundPlayables { get { return false; } }

		// Unity's state and parameter hashes are CRC-32 of the name.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? string.Empty))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		private T Get<T>(int id, T fallback)
		{
			object v;
			return m_Params.TryGetValue(id, out v) && v is T ? (T)v : fallback;
		}

		public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_Params[id] = true; }
		public void ResetTrigger(string name) { m_Params[StringToHash(name)] = false; }
		public void ResetTrigger(int id) { m_Params[id] = false; }
		public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Params[id] = value; }
		public bool GetBool(string name) { return Get(StringToHash(name), false); }
		public bool GetBool(int id) { return Get(id, false); }
		public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_Params[id] = value; }
		public int GetInteger(string name) { return Get(StringToHash(name), 0); }
		public int GetInteger(int id) { return Get(id, 0); }
		public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_Params[id] = value; }
		public float GetFloat(string name) { return Get(StringToHash(name), 0f); }
		public float GetFloat(int id) { return Get(id, 0f); }

		public void Play(string stateName) { }
		public void Play(string stateName, int layer) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void Play(int stateNameHash) { }
		public void Play(int stateNameHash, int layer) { }
		public void Play(int stateNameHash, int layer, float normalizedTime) { }
		public void CrossFade(string stateName, float transitionDuration) { }
		public void CrossFade(string stateName, float transitionDuration, int layer) { }
		public void CrossFade(int stateNameHash, float transitionDuration) { }
		public void CrossFade(int stateNameHash, float transitionDuration, int layer) { }
		public void Rebind() { }
		public void Update(float deltaTime) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
		public float GetLayerWeight(int layerIndex) { return layerIndex == 0 ? 1f : 0f; }
		public void SetLayerWeight(int layerIndex, float weight) { }
	}
}
