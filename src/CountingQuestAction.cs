using UnityEngine;

/// <summary>
/// One quest of a family sharing a description, like Quest24-26: each counts its flag, from the
/// quest's start, up to its own target. Only one quest of the family is shown at a time, and each
/// after the first appears once the one before it was completed.
/// </summary>
public abstract class CountingQuestAction : QuestAction {
	private int flagId;
	private int target;
	private int[] family;
	private Scenes goToScene;

	/// <summary>
	/// family holds the quest ids in order, this quest's among them; target is the count asked.
	/// </summary>
	protected CountingQuestAction (int pFlagId, int pTarget, int[] pFamily, Scenes pGoToScene) {
		flagId = pFlagId;
		target = pTarget;
		family = pFamily;
		goToScene = pGoToScene;
	}

	public override bool AppearRequirement () {
		int index = System.Array.IndexOf(family, quest.activityId);
		foreach(int other in family){
			if(other != quest.activityId && Quests.currentQuests.Contains(Quests.GetQuest(other))){
				return false;
			}
		}
		return index == 0 || Quests.GetQuest(family[index - 1]).completedOnce;
	}

	public override bool FinishRequirement () {
		return QuestFlags.GetFlag(flagId).intValue >= target;
	}

	public override void OnQuestGo () {
		SceneManager.SharedManager.LoadScene(goToScene, true);
	}

	public override void OnQuestStart () {
		QuestFlags.SetFlag(flagId, 0);
	}

	public override void OnQuestStop () {
		QuestFlags.SetFlag(flagId, 0);
	}

	public override void OnFinishRequirementMeet () {
		QuestFlags.SetFlag(flagId, 0);
	}

	public override string GetQuestDescription () {
		return Language.Get(quest.description).Replace("%1", "" + target);
	}

	public override string GetQuestProgress () {
		return QuestFlags.GetFlag(flagId).intValue + "/" + target;
	}
}
