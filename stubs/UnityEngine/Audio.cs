// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip (no sound; a clip plays until Stop).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		bool playing;

		public bool isPlaying { get { return playing && clip != null; } }

		public void Play() { playing = clip != null; }
		public void Stop() { playing = false; }
	}
}
