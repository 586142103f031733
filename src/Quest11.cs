using UnityEngine;

/// <summary>
/// Add 1 friend; first of 111-112.
/// </summary>
public class Quest11 : CountingQuestAction {
	// Reads flag 18 (var18_friendsIncrement), counted from the quest's start.
	public Quest11 () : base(18, 1, new int[] { 111, 112 }, Scenes.FRIENDSHOME) {
	}
}
