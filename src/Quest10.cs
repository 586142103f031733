using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Invite a randomly picked boyfriend to be the current one; it can be done again once completed.
/// </summary>
public class Quest10 : QuestAction {
	// Reads flag 10 (var10_targetBfId), the boyfriend picked as the target.

	public override bool AppearRequirement () {
		// The target is picked once among the unlocked boyfriends other than the current one,
		// then kept across checks.
		if(QuestFlags.GetFlag(10).intValue == 0){
			List<Boyfriend> unlocked = Boyfriends.boyfriendsList.FindAll(bf => bf.rewardTimer != -1 && bf.boyfriendId != Globals.mainPlayer.CurrentBoyfriendId);
			if(unlocked.Count > 0)
				QuestFlags.SetFlag(10, unlocked[Random.Range(0, unlocked.Count)].boyfriendId);
		}
		return QuestFlags.GetFlag(10).intValue != 0;
	}

	public override bool FinishRequirement () {
		return Globals.mainPlayer.CurrentBoyfriendId == QuestFlags.GetFlag(10).intValue;
	}

	public override void OnQuestGo () {
		SceneManager.SharedManager.LoadScene(Scenes.BOYFRIENDMAP, true);
	}

	public override void OnQuestStart () {
		// nothing to reset
	}

	/// <summary>
	/// Clearing flag 10 lets the next appearance pick a new boyfriend.
	/// </summary>
	public override void OnQuestStop () {
		QuestFlags.SetFlag(10, 0);
	}

	public override void OnFinishRequirementMeet () {
		QuestFlags.SetFlag(10, 0);
	}

	public override string GetQuestDescription () {
		return Language.Get(quest.description).Replace("%1", Boyfriends.GetBoyfriend(QuestFlags.GetFlag(10).intValue).boyfriendName);
	}
}
