using UnityEngine;

/// <summary>
/// A quest: its Activities row plus its state, the QuestAction class named by stringAction and the
/// scene its Go button opens.
/// </summary>
public class Quest : Activity {
	public bool isRunning;
	public bool isCompleted;
	public bool completedOnce;
	public bool isNew;
	public bool canRepeat;
	public bool canSkip;
	public string stringAction;
	public string goToSceneName;
	public QuestAction action;

	public Quest(int pActivityId, int pSortOrder, string pTitle, string pDescription, bool pIsRunning, bool pIsCompleted, bool pCompletedOnce, bool pIsNew, bool pCanRepeat, bool pCanSkip, string pStringAction, string pGoToSceneName, int pTimeRequired, int pTimeLeft, int pGemsToFinish, int pRewardId) {
		activityId = pActivityId;
		sortOrder = pSortOrder;
		title = pTitle;
		description = pDescription;
		isRunning = pIsRunning;
		isCompleted = pIsCompleted;
		completedOnce = pCompletedOnce;
		isNew = pIsNew;
		canRepeat = pCanRepeat;
		canSkip = pCanSkip;
		stringAction = pStringAction;
		goToSceneName = pGoToSceneName;
		timeRequired = pTimeRequired;
		timeLeft = pTimeLeft;
		gemsToFinish = pGemsToFinish;
		rewardId = pRewardId;
		action = Quests.getAction(stringAction);
		action.quest = this;
	}

	public void StartQuest() {
		isRunning = true;
		action.OnQuestStart();
	}

	/// <summary>
	/// Called on each quest the list shows. The action keeps its targets in the quest flags; only a
	/// target that was cleared meanwhile is chosen again, as the action's appear requirement does.
	/// </summary>
	public void ContinueQuest() {
		action.AppearRequirement();
	}
}
