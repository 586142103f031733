using UnityEngine;

/// <summary>
/// Play the runway 3 times; third of 121-123.
/// </summary>
public class Quest23 : CountingQuestAction {
	// Reads flag 8 (var8_playedRunwayTimes), counted from the quest's start.
	public Quest23 () : base(8, 3, new int[] { 121, 122, 123 }, Scenes.MINIGAME) {
	}
}
