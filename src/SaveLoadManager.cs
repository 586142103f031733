using UnityEngine;
using System;

/// <summary>
/// Persistent singleton that saves the player's data and syncs it with the server.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
	private static SaveLoadManager instance;

	public static SaveLoadManager SharedManager {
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

	public void ForceSaveAndSyncPlayerData()
	{
		throw new NotImplementedException();
	}
}
