// Stand-in for Unity's audio (UnityEngine): AudioClip and AudioSource record what plays; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		// Stays true once a clip was played: the stand-in keeps no clip lengths.
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (clip != null)
				isPlaying = true;
		}
	}
}
