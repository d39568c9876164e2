// Stand-in for the Unity engine: AudioSource and AudioClip; no sound is output, a clip plays for its length in engine time.
namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic = 0
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>
		/// Takes the length in seconds, where Unity's Create takes a sample count, channels and
		/// frequency.
		/// </summary>
		public static AudioClip Create (string name, float length)
		{
			return new AudioClip { name = name, length = length };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public float dopplerLevel = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		bool playing;
		float startTime;
		float oneShotEnd = -1f;

		float rate { get { return Mathf.Abs (pitch) > 0.01f ? Mathf.Abs (pitch) : 0.01f; } }

		// Seconds into the clip.
		public float time
		{
			get
			{
				if (!playing || clip == null)
					return 0f;
				float t = (Time.time - startTime) * rate;
				return loop && clip.length > 0f ? t % clip.length : Mathf.Min (t, clip.length);
			}
			set { startTime = Time.time - value / rate; }
		}

		public bool isPlaying
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return false;
				if (Time.time < oneShotEnd)
					return true;
				return playing && clip != null && (loop || (Time.time - startTime) * rate < clip.length);
			}
		}

		public void Play ()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop ()
		{
			playing = false;
			oneShotEnd = -1f;
		}

		/// <summary>
		/// volumeScale is ignored here, while Unity scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot (AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
				oneShotEnd = Mathf.Max (oneShotEnd, Time.time + clip.length / rate);
		}
	}
}
