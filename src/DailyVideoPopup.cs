/*
 * Offers a rewarded video and listens for the game state manager's video-watched event,
 * subscribing in Start and unsubscribing in OnDestroy. When the matching video is watched, it
 * updates the player's daily video time stamp, hides itself and notifies the static listener.
 */
using UnityEngine;

public class DailyVideoPopup : Popup
{
	private bool isDailyVideoLoaded = false;

	public delegate void OnUpdateDailyVideoTimeStamp();
	
	public static OnUpdateDailyVideoTimeStamp onUpdateDailyVideoTimeStamp;

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();

		GameStateManager.onVideoWatchedCallback += this.OnDailyVideoWatched;
	}

	public override void OnDestroy()
	{
		GameStateManager.onVideoWatchedCallback -= this.OnDailyVideoWatched;
	}

	public override void Show()
	{
		base.Show ();
	}

	public override void Hide()
	{
		base.Hide ();
	}
	
	public override void SilentHide()
	{
		base.SilentHide ();	
	}
	
	public override void OnBackPressed()
	{
		base.OnBackPressed ();
	}

	public void OnDailyVideoWatched(string eventName)
	{
		// Videos from other placements reach this handler too; only "daily_video_offers", the
		// placement onVideoOfferPressed shows, counts here.
		if (eventName != "daily_video_offers") {
			return;
		}

		Debug.Log ("Heyzap DailyVideoPopup update time stamp");
		Globals.mainPlayer.UpdateDailyVideoTimeStamp();
		this.Hide();
		
		// Only a listener that is attached hears of it.
		if(onUpdateDailyVideoTimeStamp != null)
		{
			onUpdateDailyVideoTimeStamp();
		}
	}

	public void onVideoOfferPressed ()
	{
		Debug.Log("DailyVideo show video");
		Heyzap.HZIncentivizedAd.show("daily_video_offers");
	}
}
