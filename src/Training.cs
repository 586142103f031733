/*
 * An Activity built from one training row; the constructor copies every argument into the
 * inherited fields and stores the training id as activityId.
 */
using UnityEngine;

public class Training : Activity {
	
	public Training(int pTrainingId, int pSortOrder, string pTitle, string pDescription, int pTimeRequired, int pTimeLeft, int pGemsToFinish, int pRewardId) {
		activityId = pTrainingId;
		sortOrder = pSortOrder;
		title = pTitle;
		description = pDescription;
		timeRequired = pTimeRequired;
		timeLeft = pTimeLeft;
		gemsToFinish = pGemsToFinish;
		rewardId = pRewardId;
	}
}
