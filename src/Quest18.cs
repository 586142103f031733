using UnityEngine;

/// <summary>
/// Drop 1 coin in the coin game; first of 118-120.
/// </summary>
public class Quest18 : CountingQuestAction {
	// Reads flag 7 (var7_coinsDropped), counted from the quest's start.
	public Quest18 () : base(7, 1, new int[] { 118, 119, 120 }, Scenes.MINIGAMECOINDROP) {
	}
}
