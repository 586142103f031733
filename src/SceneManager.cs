using UnityEngine;

/// <summary>
/// Persistent singleton that moves between the game's scenes by their Scenes value.
/// </summary>
public class SceneManager : MonoBehaviour {

	private static SceneManager instance;

	public static SceneManager SharedManager {
		get{
			return instance;
		}
	}

	void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
			ScenesMap.Build();
		}else{
			Destroy(this);
		}
	}

	void OnDestroy(){
		if(instance == this)
			instance = null;
	}

	/// <summary>
	/// The device's back key goes to the popup on top; with none showing, a scene below the title
	/// goes back to the scene above it.
	/// </summary>
	void Update(){
		if(!Input.GetKeyDown(KeyCode.Escape)){
			return;
		}
		Popup popup = PopupManager.GetLatestPopup();
		if(popup != null){
			popup.OnBackPressed();
		}else if(Application.loadedLevel > (int)Scenes.TITLE){
			LoadScene(ScenesMap.FindParentScenesWithScenes((Scenes)Application.loadedLevel), true);
		}
	}

	/// <summary>
	/// Loads the scene's level, after GameStateManager, when there is one, has decided whether an
	/// interstitial shows on the way. Every caller passes true; what the flag selects is not
	/// visible from them, so it changes nothing here.
	/// </summary>
	public void LoadScene(Scenes scene, bool b){
		Log.Debug("Loading scene " + scene);
		if(GameStateManager.SharedManager != null){
			GameStateManager.SharedManager.CheckToShowinterstitial(scene);
		}
		Application.LoadLevel((int)scene);
	}
}
