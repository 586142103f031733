using UnityEngine;

/// <summary>
/// Persistent singleton that plays sound effects by name on its AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager instance;
	private AudioSource source;

	public static SoundManager SharedManager {
		get{
			return instance;
		}
	}

	void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
			source = gameObject.AddComponent<AudioSource>();
		}else{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Plays the clip of that name from Resources; a missing clip is skipped.
	/// </summary>
	public void PlaySFX(string name)
	{
		AudioClip clip = Resources.Load(name) as AudioClip;
		if(clip == null){
			Log.Debug("Sound effect " + name + " not found");
			return;
		}
		source.clip = clip;
		source.Play();
	}
}
