// Stand-in for the Unity engine: AudioSource. Nothing is heard; Play() makes isPlaying true until the
// clip's length has passed in game time (a blank clip lasts 0 seconds; a looping clip with a length plays until stopped).
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		private AudioClip m_Clip;
		private bool m_Playing;
		private bool m_Paused;
		private float m_StartTime;     // game time at which the clip's time 0 falls
		private float m_PausedAt;      // clip time when paused
		private float m_Volume = 1f;
		private float m_Pitch = 1f;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get; set; }
		public int priority { get; set; } = 128;
		public float panLevel { get; set; } = 1f;

		private float ClipLength { get { return m_Clip != null ? m_Clip.length : 0f; } }
		private float Rate { get { return Mathf.Abs(m_Pitch) > 0f ? Mathf.Abs(m_Pitch) : 1f; } }

		private void UpdateState()
		{
			if (!m_Playing || m_Paused) return;
			float len = ClipLength;
			if (loop && len > 0f) return;
			if ((Time.time - m_StartTime) * Rate >= len) m_Playing = false;
		}

		public bool isPlaying
		{
			get
			{
				UpdateState();
				return m_Playing && !m_Paused;
			}
		}

		public float time
		{
			get
			{
				UpdateState();
				if (!m_Playing) return 0f;
				if (m_Paused) return m_PausedAt;
				float t = (Time.time - m_StartTime) * Rate;
				float len = ClipLength;
				return loop && len > 0f ? t % len : Mathf.Min(t, len);
			}
			set
			{
				float t = Mathf.Clamp(value, 0f, ClipLength);
				if (m_Paused) m_PausedAt = t;
				else m_StartTime = Time.time - t / Rate;
			}
		}

		public void Play()
		{
			if (m_Clip == null) return;
			m_Playing = true;
			m_Paused = false;
			m_StartTime = Time.time;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
		}
	}
}
