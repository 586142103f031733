using UnityEngine;

/// <summary>
/// Change clothes for the first time; one-off and unskippable.
/// </summary>
public class Quest1 : FlagQuestAction {
	// Reads flag 1 (var1_changedCloth), a boolean the game sets once it happens.
	public Quest1 () : base(1, Scenes.CLOSET) {
	}
}
