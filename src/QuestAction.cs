using UnityEngine;

/// <summary>
/// The rules of one quest, subclassed per quest (Quest7, Quest24, ...) and created by name from
/// Quest.stringAction. Every action has its own requirements and reactions; the description,
/// progress and reward have a shared default.
/// </summary>
public abstract class QuestAction {
	public Quest quest;

	public abstract bool AppearRequirement();

	public abstract bool FinishRequirement();

	public abstract void OnQuestGo();

	public abstract void OnQuestStart();

	public abstract void OnQuestStop();

	public abstract void OnFinishRequirementMeet();

	public virtual string GetQuestDescription() {
		return Language.Get(quest.description);
	}

	/// <summary>
	/// No progress text, so the card hides its progress.
	/// </summary>
	public virtual string GetQuestProgress() {
		return string.Empty;
	}

	public virtual Reward GetQuestReward() {
		return Rewards.getReward(quest.rewardId);
	}
}
