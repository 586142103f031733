using UnityEngine;

/// <summary>
/// Shown when a finished quest is done: it gives the quest's reward, lets the quest's action clear
/// its targets and draws the next quests.
/// </summary>
public class QuestCompletePopup : Popup
{
	public Quest quest;

	public UISysFontLabel labelDesc;
	public RewardRowsPositioner rewardRows;

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	public override void Show()
	{
		// The description and the reward read the action's flags, so they come before the
		// action clears them.
		Reward reward = this.quest.action.GetQuestReward();
		this.labelDesc.Text = this.quest.action.GetQuestDescription();
		this.rewardRows.reward = reward;
		this.rewardRows.Position();
		base.Show ();

		reward.claim();
		this.quest.action.OnFinishRequirementMeet();
		Quests.RefreshQuestList();
		Quests.Save();
		QuestFlags.Save();
	}
}
