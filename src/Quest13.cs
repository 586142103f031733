using UnityEngine;

/// <summary>
/// Share a photo; it can be done again once completed.
/// </summary>
public class Quest13 : FlagQuestAction {
	// Reads flag 9 (var9_sharedPhoto), a boolean cleared when the quest starts.
	public Quest13 () : base(9, Scenes.PHOTOSHOT) {
	}
}
