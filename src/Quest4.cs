using UnityEngine;

/// <summary>
/// Drop a coin in the coin game for the first time; one-off and unskippable.
/// </summary>
public class Quest4 : FlagQuestAction {
	// Reads flag 4 (var4_droppedCoin), a boolean the game sets once it happens.
	public Quest4 () : base(4, Scenes.MINIGAMECOINDROP) {
	}
}
