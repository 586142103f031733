/*
 * Shows one quest card. It fills in the quest description, reward rows and progress, and shows the
 * buttons that match the quest's state. When the quest's finish requirement is met, the card waits
 * until it is centred in the scroll view, plays a stamp animation and then shows the reward
 * button. The green button either completes the quest or starts it and runs the quest's go action.
 * The orange button opens the skip popup.
 */
using UnityEngine;
using System.Collections;

public class QuestItem : MonoBehaviour {
	
	public Quest quest;
	public UISysFontLabel contentLabel;
	public GameObject skipButton;
	public GameObject goButton;
	public GameObject doneButton;
	
	public UISysFontLabel orangeLabel;
	public UISysFontLabel greenLabel;
	
	public RewardRowsPositioner rrp;
	
	public GameObject newBlock;

	
	public GameObject getRewardButton;
	
	public GameObject progressBlock;
	public UISysFontLabel progressLabel;
	
	/// <summary>
	/// This flag makes sure the completion logic runs at most once per card.
	/// </summary>
	private bool rewardClicked;

	// Use this for initialization
	void Start () {
		Destroy(transform.GetComponent<UIPanel>());
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// The caller must assign the quest before calling this method.
	/// </summary>
	public void Refresh(){
		
		Log.Debug("writing description");
		contentLabel.Text = quest.action.GetQuestDescription();
		
		rrp.reward = quest.action.GetQuestReward();
		rrp.Position();
		
		// The UIPanel components are removed from the newly positioned reward rows, as is done for
		// this card in Start.
		foreach ( RewardRow row in rrp.GetComponentsInChildren<RewardRow>()) {
			Destroy(row.transform.GetComponent<UIPanel>());
		}
		
		if(!quest.canSkip){
			skipButton.SetActive(false);	
		}
		
		if(quest.action.FinishRequirement()){
			goButton.SetActive(false);	
			skipButton.SetActive(false);
			StartCoroutine(WaitFocusRoutine());
		}
		
		// The progress block is hidden when the quest gives no progress text or is already
		// finished.
		if(quest.action.GetQuestProgress().Equals(string.Empty) || quest.action.FinishRequirement()){
			progressBlock.SetActive(false);
		}else{
			progressBlock.SetActive(true);
			progressLabel.Text = quest.action.GetQuestProgress();
		}
		
		if(quest.isNew)
		{
			newBlock.SetActive(true);
		}
	}
	

	
	/// <summary>
	/// The card's position in the scroll space is the parent's x plus its own x. For example, a
	/// card at 860 inside a list moved to -860 gives 0, so it counts as centred.
	/// </summary>
	private IEnumerator WaitFocusRoutine(){
		Vector3 parentPosition = transform.parent.localPosition;
		float delta = parentPosition.x + transform.localPosition.x;
		
		if (delta >= -20 && delta <=20) {
			doneButton.SetActive(true);
			yield return new WaitForSeconds(0.2f);
			doneButton.GetComponent<ScaleTweener>().Forward();
			yield return new WaitForSeconds(0.2f);
			SoundManager.SharedManager.PlaySFX("stamp");
			yield return new WaitForSeconds(0.75f);
			getRewardButton.SetActive(true);
		}else{
			// If the card is not within 20 units of centre, a new coroutine checks again after 0.1
			// seconds. The stamp plays only once the player scrolls to this card.
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(WaitFocusRoutine());
		}
	}
	
	private void OrangePressed(){
		Log.Debug("Orange Pressed");
		PopupManager.ShowQuestSkipPopup(quest, false);
		PopupManager.HideLatestPopup();
	}
	
	/// <summary>
	/// If the quest is finished, this completes it. Otherwise it starts the quest only if it is not
	/// running, closes all popups, clears the new mark and hands off to the quest's go action.
	/// </summary>
	private void GreenPressed(){
		Log.Debug("Green Pressed");
		
		if(quest.action.FinishRequirement()){
			DonePressed();
		}else{
			if(!quest.isRunning){
				quest.StartQuest();
			}
			PopupManager.HideAllPopup();
			
			quest.isNew = false;
			
			quest.action.OnQuestGo();
		}
	}
	
	/// <summary>
	/// Repeated taps are ignored after the first. The completion is logged to analytics under the
	/// quest's activity id before the quest is marked completed.
	/// </summary>
	private void DonePressed(){
		if(rewardClicked) return;
		rewardClicked = true;
		
		Hashtable questParameters = new Hashtable();
		questParameters[quest.activityId] = "Done";
		MunerisManager.SharedManager.LogFlurryEventWithParams(MunerisManager.FlurryEvent.Quest_State, questParameters);
		
		quest.isRunning = false;
		quest.isCompleted = true;
		quest.completedOnce = true;
		
		// The completion popup is shown before the latest popup is hidden.
		PopupManager.ShowQuestCompletePopup(quest, false);
		
		PopupManager.HideLatestPopup();
	}
}
