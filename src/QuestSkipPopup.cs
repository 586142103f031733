using UnityEngine;

/// <summary>
/// Offers to skip a quest for its gems; tick pays them and draws another quest in its place.
/// </summary>
public class QuestSkipPopup : Popup
{
	public Quest quest;

	public UISysFontLabel labelDesc;
	public UILabel labelGems;

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	public override void Show()
	{
		this.labelDesc.Text = this.quest.action.GetQuestDescription();
		this.labelGems.text = "" + this.quest.gemsToFinish;
		base.Show ();
	}

	public void TickPressed()
	{
		// Without enough gems nothing changes and the popup stays up.
		if(Globals.mainPlayer.Gems < this.quest.gemsToFinish)
		{
			Log.Debug("Not enough gems to skip quest " + this.quest.activityId);
			return;
		}

		Globals.mainPlayer.Gems -= this.quest.gemsToFinish;
		Quests.SkipQuest(this.quest);
		Globals.mainPlayer.Save();
		Quests.Save();
		QuestFlags.Save();
		this.Hide ();
	}

	public void CrossPressed()
	{
		this.Hide ();
	}
}
