using UnityEngine;

/// <summary>
/// Make the first purchase in the store; one-off and unskippable.
/// </summary>
public class Quest32 : QuestAction {
	// Reads no flag: like Quest33 it reads Globals, here isIAP, set by the first purchase.

	public override bool AppearRequirement () {
		// Shown only until the first purchase, and done once it is made.
		return !Globals.isIAP;
	}

	public override bool FinishRequirement () {
		return Globals.isIAP;
	}

	public override void OnQuestGo () {
		// The list is closed by Go already; the store opens in its place.
		PopupManager.ShowIAPPopup();
	}

	public override void OnQuestStart () {
		// nothing to reset
	}

	public override void OnQuestStop () {
		// nothing to reset
	}

	public override void OnFinishRequirementMeet () {
		// nothing to reset
	}
}
