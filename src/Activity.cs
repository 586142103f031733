using UnityEngine;

/// <summary>
/// What quests, jobs and trainings share: one row of the Activities table, keyed by activityId.
/// </summary>
public class Activity {
	public int activityId;
	public int sortOrder;
	public string title;
	public string description;
	public int timeRequired;
	public int timeLeft;
	public int gemsToFinish;
	public int rewardId;
}
