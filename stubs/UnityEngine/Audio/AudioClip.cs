// Stand-in for the Unity engine: AudioClip, a holder of a clip's name, length and samples (a blank clip lasts 0 seconds).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private float[] m_Data = new float[0];

		// The blank clip a placeholder load gives.
		private AudioClip() { }

		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public bool isReadyToPlay { get { return true; } }
		public bool preloadAudioData { get { return true; } }

		public bool LoadAudioData() { return true; }
		public bool UnloadAudioData() { return true; }

		public bool GetData(float[] data, int offsetSamples)
		{
			for (int i = 0; i < data.Length; i++)
			{
				int k = offsetSamples * channels + i;
				data[i] = k < m_Data.Length ? m_Data[k] : 0f;
			}
			return true;
		}

		public bool SetData(float[] data, int offsetSamples)
		{
			for (int i = 0; i < data.Length; i++)
			{
				int k = offsetSamples * channels + i;
				if (k < m_Data.Length) m_Data[k] = data[i];
			}
			return true;
		}
	}
}
