using UnityEngine;

/// <summary>
/// Add 2 friends; second of 111-112.
/// </summary>
public class Quest12 : CountingQuestAction {
	// Reads flag 18 (var18_friendsIncrement), counted from the quest's start.
	public Quest12 () : base(18, 2, new int[] { 111, 112 }, Scenes.FRIENDSHOME) {
	}
}
