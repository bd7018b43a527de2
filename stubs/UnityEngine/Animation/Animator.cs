// Stand-in for the Unity engine: Animator and its state info. There is no animation data, so every state reads as
// finished (no state name matches).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int nameHash { get { return 0; } }
	}

	public sealed class Animator : Behaviour
	{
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

		public void Play(int stateNameHash) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}
}
