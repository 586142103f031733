using UnityEngine;

/// <summary>
/// Do the first job, as a tennis player; one-off and unskippable.
/// </summary>
public class Quest2 : FlagQuestAction {
	// Reads flag 2 (var2_tennisFirstJob), a boolean the game sets once it happens.
	public Quest2 () : base(2, Scenes.JOB) {
	}
}
