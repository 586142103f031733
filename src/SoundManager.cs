using UnityEngine;
using System;

/// <summary>
/// Persistent singleton that plays sound effects by name.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager instance;

	public static SoundManager SharedManager {
		get{
			return instance;
		}
	}

	void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else{
			Destroy(gameObject);
		}
	}

	public void PlaySFX(string name)
	{
		throw new NotImplementedException();
	}
}
