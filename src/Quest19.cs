using UnityEngine;

/// <summary>
/// Drop 2 coins in the coin game; second of 118-120.
/// </summary>
public class Quest19 : CountingQuestAction {
	// Reads flag 7 (var7_coinsDropped), counted from the quest's start.
	public Quest19 () : base(7, 2, new int[] { 118, 119, 120 }, Scenes.MINIGAMECOINDROP) {
	}
}
