using UnityEngine;

/// <summary>
/// The rules of one quest, subclassed per quest (Quest7, Quest24, ...) and created by name from
/// Quest.stringAction.
/// </summary>
public class QuestAction {
	public Quest quest;

	public virtual bool AppearRequirement() {
		throw new System.NotImplementedException();
	}

	public virtual bool FinishRequirement() {
		throw new System.NotImplementedException();
	}

	public virtual void OnQuestGo() {
		throw new System.NotImplementedException();
	}

	public virtual void OnQuestStart() {
		throw new System.NotImplementedException();
	}

	public virtual void OnQuestStop() {
		throw new System.NotImplementedException();
	}

	public virtual void OnFinishRequirementMeet() {
		throw new System.NotImplementedException();
	}

	public virtual string GetQuestDescription() {
		throw new System.NotImplementedException();
	}

	public virtual string GetQuestProgress() {
		throw new System.NotImplementedException();
	}

	public virtual Reward GetQuestReward() {
		throw new System.NotImplementedException();
	}
}
