using UnityEngine;

/// <summary>
/// Drop 3 coins in the coin game; third of 118-120.
/// </summary>
public class Quest20 : CountingQuestAction {
	// Reads flag 7 (var7_coinsDropped), counted from the quest's start.
	public Quest20 () : base(7, 3, new int[] { 118, 119, 120 }, Scenes.MINIGAMECOINDROP) {
	}
}
