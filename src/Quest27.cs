using UnityEngine;

/// <summary>
/// Buy a celebrity piece; it can be done again once completed.
/// </summary>
public class Quest27 : FlagQuestAction {
	// Reads flag 19 (var19_broughtCelebrityPiece), a boolean cleared when the quest starts.
	public Quest27 () : base(19, Scenes.SHOP) {
	}
}
