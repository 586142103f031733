using UnityEngine;

/// <summary>
/// Win a gift; it can be done again once completed.
/// </summary>
public class Quest17 : FlagQuestAction {
	// Reads flag 17 (var17_winnedGift), a boolean cleared when the quest starts.
	public Quest17 () : base(17, Scenes.MINIGAME) {
	}
}
