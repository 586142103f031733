using UnityEngine;

/// <summary>
/// Play the runway 2 times; second of 121-123.
/// </summary>
public class Quest22 : CountingQuestAction {
	// Reads flag 8 (var8_playedRunwayTimes), counted from the quest's start.
	public Quest22 () : base(8, 2, new int[] { 121, 122, 123 }, Scenes.MINIGAME) {
	}
}
