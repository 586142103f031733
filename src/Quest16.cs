using UnityEngine;

/// <summary>
/// Reach a chain of 3 in the cloth match game; third of 114-116.
/// </summary>
public class Quest16 : CountingQuestAction {
	// Reads flag 16 (var16_highestChain), counted from the quest's start.
	public Quest16 () : base(16, 3, new int[] { 114, 115, 116 }, Scenes.MINIGAMECLOTHMATCH) {
	}
}
