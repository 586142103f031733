/*
 * Visit overwrites the static shop and the origin scene name, which defaults to "TITLE".
 */
using UnityEngine;



public class VisitShop : MonoBehaviour {


	public static Shop shop;
	public static string fromScene = "TITLE";
	
	public static void Visit(Shop s, string fmScene) {
		shop = s;
		fromScene = fmScene;
	}

}
