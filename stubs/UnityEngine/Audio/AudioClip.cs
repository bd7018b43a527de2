// Stand-in for the Unity engine: AudioClip, a holder of a clip's name, length and samples (a blank clip lasts 0 seconds).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// The blank clip a placeholder load gives.
		private AudioClip() { }

		public int samples { get; private set; }
		public int frequency { get; private set; } = 44100;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
	}
}
