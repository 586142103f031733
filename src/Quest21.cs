using UnityEngine;

/// <summary>
/// Play the runway once; first of 121-123.
/// </summary>
public class Quest21 : CountingQuestAction {
	// Reads flag 8 (var8_playedRunwayTimes), counted from the quest's start.
	public Quest21 () : base(8, 1, new int[] { 121, 122, 123 }, Scenes.MINIGAME) {
	}
}
