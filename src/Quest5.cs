using UnityEngine;

/// <summary>
/// Connect to Facebook, Google+ or Twitter; one-off and unskippable.
/// </summary>
public class Quest5 : FlagQuestAction {
	// Reads flag 5 (var5_connectedToSocial), a boolean the game sets once it happens.
	public Quest5 () : base(5, Scenes.NONE) {
	}
}
