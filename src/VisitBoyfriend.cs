/*
 * Visit overwrites static fields holding the boyfriend, the origin scene name, the location and
 * the sexy flag, for other code to read.
 */
using UnityEngine;



public class VisitBoyfriend {

public static Boyfriend boyfriend;
	public static string fromScene = "TITLE";
	public static bool isSexy;
	public static int location = 1;
	public static void Visit(Boyfriend f, string fmScene, int fmLocation, bool pSexy) {
		boyfriend = f;
		fromScene = fmScene;
		location = fmLocation;
		isSexy = pSexy;
	}
}
