using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game-wide settings and state. currentDLCVersion, apparentDLCVersion, isIAP and iapRecord are
/// saved with the main player; the rest is set here or lives for one session.
/// </summary>
public class Globals {
	public static bool allowDebugLog = true;

	public static Player mainPlayer;
	public static Topic viewingTopic;
	public static List<VisitRecord> visitedGameIds = new List<VisitRecord>();

	public static string langCode = "EN";
	public static string serverAPIURL = "http://api.game-server.local/";
	public static string packageName = "com.example.dressup";
	public static string bundleVersion = "1.0.0";

	public static bool canShowAds = true;
	public static int takeoverShownCount = 0;

	public static int currentDLCVersion = 0;
	public static int apparentDLCVersion = 0;
	public static string iapRecord = string.Empty;
	public static bool isIAP = false;

	// Starting wardrobe: the face parts, the None item of every subcategory but the two hair ones, the
	// skin colour, the eyeballs and the hair colour (the girl needs her hair, skin, eyes and hair
	// colour) and the starting clothes CharacterManager puts on, each subcategory a character needs worn.
	public static string DEFAULT_purchasedItems = "801,802,803,804,805,806,807,808,818,819,820,904,905,907,908,909,910,911,912,913,914,915,916,917,919,920,921,922,923,924,925,926,927,201,215,186,188,339,374,381,414,665,192,190,105,180,278,319";
	public static string DEFAULT_wearingItems = "801,802,803,804,805,806,807,808,818,819,820,201,215,186,188,339,374,381,414,665,192,190,105";
	public static int DEFAULT_rougeAlpha = 255;
	public static int DEFAULT_eyeShadowAlpha = 255;
	public static int DEFAULT_dlcVersion = 0;
}
