/*
 * Visit overwrites the static friend and the origin scene name, which defaults to "TITLE".
 */
using UnityEngine;



public class VisitFriend {

	public static Player friend;
	public static string fromScene = "TITLE";
	
	public static void Visit(Player f, string fmScene) {
		friend = f;
		fromScene = fmScene;
	}

}
