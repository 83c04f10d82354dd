// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip (no sound; playing lasts the clip's length in game time).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool playing;
		float startTime;

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || (Time.time - startTime) * Mathf.Abs(pitch) < clip.length); }
		}

		public void Play() { playing = clip != null; startTime = Time.time; }
		public void Stop() { playing = false; }
	}
}
