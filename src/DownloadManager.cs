using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Persistent singleton that checks for and downloads extra content (DLC) and reports progress and completion to its callbacks.
/// </summary>
public class DownloadManager : MonoBehaviour
{
	public bool isDownloading;
	public bool haveDLC;

	private static DownloadManager instance;

	public static DownloadManager SharedManager {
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

	public void SetCallback(DownloadManagerCallbackInterface cb)
	{
		throw new NotImplementedException();
	}

	public void RemoveCallback(DownloadManagerCallbackInterface cb)
	{
		throw new NotImplementedException();
	}

	public void ResetProgress()
	{
		throw new NotImplementedException();
	}

	public void StartDLC(bool isBoundedByLevel, int toDlcId, int maxSize)
	{
		throw new NotImplementedException();
	}

	public IEnumerator CheckDLC(bool isBoundedByLevel, int toDlcId, int maxSize, Action<bool> result)
	{
		throw new NotImplementedException();
	}

	public float GetApparentProgress()
	{
		throw new NotImplementedException();
	}

	public void AskForDLCUpgrade(bool isBoundedByLevel, int toDlcId, int maxSize)
	{
		throw new NotImplementedException();
	}

	public void AskForDLCUpgrade(bool isBoundedByLevel, int toDlcId, int a, int b, bool c)
	{
		throw new NotImplementedException();
	}

	public void AskForDLCProgress(bool isBoundedByLevel, int toDlcId, int maxSize)
	{
		throw new NotImplementedException();
	}
}
