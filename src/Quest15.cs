using UnityEngine;

/// <summary>
/// Reach a chain of 2 in the cloth match game; second of 114-116.
/// </summary>
public class Quest15 : CountingQuestAction {
	// Reads flag 16 (var16_highestChain), counted from the quest's start.
	public Quest15 () : base(16, 2, new int[] { 114, 115, 116 }, Scenes.MINIGAMECLOTHMATCH) {
	}
}
