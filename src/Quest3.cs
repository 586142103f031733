using UnityEngine;

/// <summary>
/// Flirt with a boyfriend for the first time; one-off and unskippable.
/// </summary>
public class Quest3 : FlagQuestAction {
	// Reads flag 3 (var3_flirtedBf), a boolean the game sets once it happens.
	public Quest3 () : base(3, Scenes.BOYFRIENDMAP) {
	}
}
