using UnityEngine;

/// <summary>
/// Shoot a photo for the first time; one-off and unskippable.
/// </summary>
public class Quest6 : FlagQuestAction {
	// Reads flag 6 (var6_shootPhoto), a boolean the game sets once it happens.
	public Quest6 () : base(6, Scenes.PHOTOSHOT) {
	}
}
