using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Persistent singleton that checks for and downloads extra content (DLC) and reports progress and completion to its callbacks.
/// Each content is a config from the game's API server, checked, then stored with DLCConfigs and
/// committed once its package files are saved and match their hashes.
/// </summary>
public class DownloadManager : MonoBehaviour
{
	public bool isDownloading;
	public bool haveDLC;

	private static DownloadManager instance;
	private List<DownloadManagerCallbackInterface> callbackList = new List<DownloadManagerCallbackInterface>();
	/// <summary>
	/// The contents the last check found, oldest first: dlcId, dlcVersion, dlcLevel, isAppUpdate.
	/// </summary>
	private List<Hashtable> newContents = new List<Hashtable>();
	private float progress;
	/// <summary>
	/// What the complete popup's tick does after an upgrade asked for; null for nothing.
	/// </summary>
	private DLCCompletePopup.OnDLCCompletePopupOKClicked afterUpgrade;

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
		callbackList.Remove(cb);
		callbackList.Add(cb);
	}

	public void RemoveCallback(DownloadManagerCallbackInterface cb)
	{
		callbackList.Remove(cb);
	}

	public void ResetProgress()
	{
		progress = 0;
	}

	/// <summary>
	/// Downloads and applies what the last check found.
	/// </summary>
	public void StartDLC(bool isBoundedByLevel, int toDlcId, int maxSize)
	{
		StartCoroutine(Download());
	}

	/// <summary>
	/// Asks the server for contents newer than the current version, up to toDlcId (-1 for the
	/// newest), only those the player's level allows when isBoundedByLevel, and at most maxSize of
	/// them when it is above 0.
	/// </summary>
	public IEnumerator CheckDLC(bool isBoundedByLevel, int toDlcId, int maxSize, Action<bool> result)
	{
		ResetProgress();
		string dlcVersion = "" + Globals.currentDLCVersion;
		Hashtable answer = null;
		yield return StartCoroutine(Post("GetDLCList", "dlcVersion", dlcVersion, (Hashtable a) => answer = a));

		newContents.Clear();
		ArrayList contents = answer == null ? new ArrayList() : (ArrayList)answer["1"];
		foreach(Hashtable content in contents)
		{
			int dlcId = Convert.ToInt32(content["dlcId"]);
			if(dlcId > Globals.currentDLCVersion && (toDlcId == -1 || dlcId <= toDlcId)
			   && (!isBoundedByLevel || Convert.ToInt32(content["dlcLevel"]) <= Globals.mainPlayer.Level)
			   && (maxSize <= 0 || newContents.Count < maxSize))
			{
				newContents.Add(content);
			}
		}
		haveDLC = newContents.Count > 0;
		result(haveDLC);
	}

	/// <summary>
	/// A fraction from 0 to 1: each content counts one half for its config and one half for its
	/// packages.
	/// </summary>
	public float GetApparentProgress()
	{
		return progress;
	}

	public void AskForDLCUpgrade(bool isBoundedByLevel, int toDlcId, int maxSize)
	{
		AskForDLCUpgrade(isBoundedByLevel, toDlcId, maxSize, (int)Scenes.NONE, false);
	}

	/// <summary>
	/// Opens the download popup; once done, the complete popup's tick loads sceneAfterUpgrade when
	/// loadSceneAfterUpgrade is set (Quest33 reloads through the loading scene).
	/// </summary>
	public void AskForDLCUpgrade(bool isBoundedByLevel, int toDlcId, int maxSize, int sceneAfterUpgrade, bool loadSceneAfterUpgrade)
	{
		afterUpgrade = null;
		if(loadSceneAfterUpgrade)
		{
			afterUpgrade = () => SceneManager.SharedManager.LoadScene((Scenes)sceneAfterUpgrade, true);
		}
		PopupManager.ShowDLCBetweenPopup(isBoundedByLevel, toDlcId, maxSize);
	}

	/// <summary>
	/// The same popup over a running download, which it only follows.
	/// </summary>
	public void AskForDLCProgress(bool isBoundedByLevel, int toDlcId, int maxSize)
	{
		PopupManager.ShowDLCBetweenPopup(isBoundedByLevel, toDlcId, maxSize);
	}

	private IEnumerator Download()
	{
		isDownloading = true;
		ResetProgress();
		List<Hashtable> contents = new List<Hashtable>(newContents);
		bool applied = true;
		for(int i = 0; i < contents.Count && applied; i++)
		{
			yield return StartCoroutine(DownloadContent(contents[i], i, contents.Count, (bool ok) => applied = ok));
			if(!applied)
			{
				Log.Debug("DLC " + contents[i]["dlcId"] + " could not be applied");
			}
			else
			{
				progress = (float)(i + 1) / contents.Count;
			}
		}
		newContents.Clear();
		haveDLC = false;
		// One frame for the progress bar to show where the download ended before the popup closes.
		yield return null;
		isDownloading = false;

		foreach(DownloadManagerCallbackInterface call in callbackList.ToArray())
		{
			call.OnDownloadManagerDLCCompleted();
		}
		// Only content that was all applied is said to be complete.
		if(applied)
		{
			PopupManager.ShowDLCCompletePopup(afterUpgrade);
		}
		afterUpgrade = null;
	}

	/// <summary>
	/// Checks, stores and applies one content; invalid content and packages that fail their hash
	/// are neither stored nor applied.
	/// </summary>
	private IEnumerator DownloadContent(Hashtable content, int index, int count, Action<bool> applied)
	{
		string dlcId = "" + content["dlcId"];
		Hashtable answer = null;
		yield return StartCoroutine(Post("GetDLC", "dlcId", dlcId, (Hashtable a) => answer = a));
		Hashtable dlc = answer == null ? null : (Hashtable)answer["1"];
		if(dlc == null)
		{
			applied(false);
			yield break;
		}

		DLCConfig config = DLCConfigs.FromContent(dlc);
		config.dlcLevel = Convert.ToInt32(content["dlcLevel"]);
		config.dlcContent = dlc.toJson();
		progress = (index + 0.5f) / count;

		// An app update is kept even when this app cannot apply it, so that the start applies it once
		// the app can; it is applied only when the version moved to it.
		if(config.isAppUpdate)
		{
			DLCConfigs.allDlcConfigs.Add(config);
			DLCConfigs.Save();
			config.CommitAppUpdate();
			applied(Globals.currentDLCVersion == config.dlcId);
			yield break;
		}

		config.ConvertToListInside();
		if(!config.CheckValidity())
		{
			applied(false);
			yield break;
		}
		// Each package, item texture and boyfriend icon is saved under the name its reader uses: an item's
		// package as the asset bundle CharacterManager reads as "<meta>.dlc", or "<name>.dlc" when its file
		// name starts with the meta (the "_b" mesh), a texture as "<texMeta>.png" without spaces and an
		// icon as "bf_<boyfriendId>_icon.png"; only packages have a hash.
		List<string[]> files = new List<string[]>();
		foreach(DLCPackage package in config.packages)
		{
			Item owner = config.items.Find(item => item.bundleUrls.Contains(package.url));
			string fileName = Path.GetFileName(new Uri(package.url).AbsolutePath);
			if(owner != null)
			{
				string meta = owner.meta.Split('|')[0];
				fileName = (fileName.StartsWith(meta) ? Path.GetFileNameWithoutExtension(fileName) : meta) + ".dlc";
			}
			files.Add(new string[] { package.url, package.hashValue, fileName });
		}
		foreach(Item item in config.items.FindAll(item => !item.textureUrl.Equals(string.Empty)))
		{
			files.Add(new string[] { item.textureUrl, null, item.texMeta.Replace(" ", string.Empty) + ".png" });
		}
		foreach(Boyfriend boyfriend in config.boyfriends.FindAll(boyfriend => !boyfriend.iconURL.Equals(string.Empty)))
		{
			files.Add(new string[] { boyfriend.iconURL, null, "bf_" + boyfriend.boyfriendId + "_icon.png" });
		}
		foreach(string[] file in files)
		{
			WWW www = new WWW(file[0]);
			yield return www;
			if(www.error != null || (file[1] != null && !Convert.ToHexString(MD5.HashData(www.bytes)).Equals(file[1], StringComparison.OrdinalIgnoreCase)))
			{
				Log.Debug("DLC file " + file[0] + " failed: " + (www.error ?? "hash mismatch"));
				applied(false);
				yield break;
			}
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, file[2]), www.bytes);
		}

		// Only content whose files all arrived and passed is stored, so the start never applies a refused one.
		DLCConfigs.allDlcConfigs.Add(config);
		DLCConfigs.Save();
		config.Commit();
		applied(true);
	}

	/// <summary>
	/// Posts one field to the API server; answer gets the decoded reply, null when it failed.
	/// </summary>
	private IEnumerator Post(string action, string field, string value, Action<Hashtable> answer)
	{
		yield return StartCoroutine(NetworkManager.SharedManager.PostToServer(action, value, field, value));

		string response = NetworkManager.SharedManager.Response;
		Hashtable decoded = null;
		if(NetworkManager.SharedManager.NetworkState.Equals(NetworkManager.State.Success) && response != null)
		{
			decoded = (Hashtable)SuperstarFashionMiniJSON.JsonDecode(response);
		}
		answer(decoded);
	}
}
