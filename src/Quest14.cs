using UnityEngine;

/// <summary>
/// Reach a chain of 1 in the cloth match game; first of 114-116.
/// </summary>
public class Quest14 : CountingQuestAction {
	// Reads flag 16 (var16_highestChain), counted from the quest's start.
	public Quest14 () : base(16, 1, new int[] { 114, 115, 116 }, Scenes.MINIGAMECLOTHMATCH) {
	}
}
