/*
 * Keeps the shop catalog in two static lists. The static constructor builds four seed shops from
 * hard-coded item id lists into initialShopsList, while shopsList is the live list that Load
 * refills from the Shops table and Save writes back one row at a time. The lookup helpers read
 * only shopsList, so they see nothing until Load has run. Item ids become Item objects in two
 * places: Items.getItem when the seed shops are built, and Items.stringToItemList when rows are
 * loaded. Save flattens them again with Items.itemListToString.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shops {

	/// <summary>
	/// Live shops that Load clears and refills, and that Save and every lookup here iterate over.
	/// </summary>
	public static List<Shop> shopsList = new List<Shop>();
	/// <summary>
	/// Seed catalog, set once by the static constructor; nothing in this class copies it into
	/// shopsList.
	/// </summary>
	public static List<Shop> initialShopsList;

	/// <summary>
	/// Runs once, on the first use of Shops. The id-list Shop constructor calls Items.getItem for
	/// each id, so all of those Items lookups happen at that moment.
	/// </summary>
	static Shops() {
		List<Shop> shopsHolder = new List<Shop>();

		#region Sports Moda Shop

		List<int> sportsShopList = new List<int> ();
		sportsShopList.Add (303);
		sportsShopList.Add (261);
		sportsShopList.Add (267);
		sportsShopList.Add (106);
		sportsShopList.Add (249);
		sportsShopList.Add (250);
		sportsShopList.Add (251);
		sportsShopList.Add (276);
		sportsShopList.Add (289);
		sportsShopList.Add (302);
		sportsShopList.Add (308);
		sportsShopList.Add (329);
		sportsShopList.Add (87);
		sportsShopList.Add (100);
		sportsShopList.Add (102);
		sportsShopList.Add (226);
		sportsShopList.Add (234);
		sportsShopList.Add (280);
		sportsShopList.Add (309);
		sportsShopList.Add (325);
		sportsShopList.Add (328);
		sportsShopList.Add (342);
		sportsShopList.Add (88);
		sportsShopList.Add (99);
		sportsShopList.Add (227);
		sportsShopList.Add (317);
		sportsShopList.Add (318);
		sportsShopList.Add (322);
		sportsShopList.Add (323);
		sportsShopList.Add (326);
		sportsShopList.Add (341);
		// Ids 1 to 4 given here would all pass the id filter in GetShopsWithSubcategories, and
		// each seed shop gets a non-empty icon name, so neither skip there would drop them.
		shopsHolder.Add(new Shop(1, "I Love Sports", sportsShopList, "SuperstarStory_SportyStore", "ShopIcon1", string.Empty));	// Sports

		#endregion

		#region Boutique Shop

		#region boutique items

		List<int> boutiqueShopList = new List<int> ();
		boutiqueShopList.Add (394);
		boutiqueShopList.Add (405);
		boutiqueShopList.Add (401);
		boutiqueShopList.Add (254);
		boutiqueShopList.Add (277);
		boutiqueShopList.Add (321);
		boutiqueShopList.Add (299);
		boutiqueShopList.Add (345);
		boutiqueShopList.Add (96);
		boutiqueShopList.Add (193);
		boutiqueShopList.Add (228);
		boutiqueShopList.Add (232);
		boutiqueShopList.Add (255);
		boutiqueShopList.Add (275);
		boutiqueShopList.Add (301);
		boutiqueShopList.Add (314);
		boutiqueShopList.Add (324);
		boutiqueShopList.Add (330);
		boutiqueShopList.Add (332);
		boutiqueShopList.Add (335);
		boutiqueShopList.Add (349);
		boutiqueShopList.Add (382);
		boutiqueShopList.Add (383);
		boutiqueShopList.Add (384);
		boutiqueShopList.Add (385);
		boutiqueShopList.Add (386);
		boutiqueShopList.Add (387);
		boutiqueShopList.Add (388);
		boutiqueShopList.Add (389);
		boutiqueShopList.Add (397);
		boutiqueShopList.Add (398);
		boutiqueShopList.Add (415);
		boutiqueShopList.Add (421);
		boutiqueShopList.Add (434);
		boutiqueShopList.Add (435);
		boutiqueShopList.Add (463);
		boutiqueShopList.Add (466);
		boutiqueShopList.Add (83);
		boutiqueShopList.Add (97);
		boutiqueShopList.Add (103);
		boutiqueShopList.Add (194);
		boutiqueShopList.Add (306);
		boutiqueShopList.Add (315);
		boutiqueShopList.Add (331);
		boutiqueShopList.Add (350);
		boutiqueShopList.Add (390);
		boutiqueShopList.Add (391);
		boutiqueShopList.Add (392);
		boutiqueShopList.Add (395);
		boutiqueShopList.Add (396);
		boutiqueShopList.Add (400);
		boutiqueShopList.Add (402);
		boutiqueShopList.Add (403);
		boutiqueShopList.Add (406);
		boutiqueShopList.Add (418);
		boutiqueShopList.Add (432);
		boutiqueShopList.Add (442);
		boutiqueShopList.Add (451);
		boutiqueShopList.Add (458);
		boutiqueShopList.Add (461);
		boutiqueShopList.Add (465);
		boutiqueShopList.Add (448);
		boutiqueShopList.Add (81);
		boutiqueShopList.Add (82);
		boutiqueShopList.Add (84);
		boutiqueShopList.Add (85);
		boutiqueShopList.Add (86);
		boutiqueShopList.Add (89);
		boutiqueShopList.Add (191);
		boutiqueShopList.Add (253);
		boutiqueShopList.Add (256);
		boutiqueShopList.Add (257);
		boutiqueShopList.Add (258);
		boutiqueShopList.Add (259);
		boutiqueShopList.Add (260);
		boutiqueShopList.Add (264);
		boutiqueShopList.Add (281);
		boutiqueShopList.Add (282);
		boutiqueShopList.Add (292);
		boutiqueShopList.Add (294);
		boutiqueShopList.Add (295);
		boutiqueShopList.Add (304);
		boutiqueShopList.Add (305);
		boutiqueShopList.Add (337);
		boutiqueShopList.Add (338);
		boutiqueShopList.Add (347);
		boutiqueShopList.Add (348);
		boutiqueShopList.Add (356);
		boutiqueShopList.Add (359);
		boutiqueShopList.Add (361);
		boutiqueShopList.Add (375);
		boutiqueShopList.Add (376);
		boutiqueShopList.Add (377);
		boutiqueShopList.Add (378);
		boutiqueShopList.Add (379);
		boutiqueShopList.Add (380);
		boutiqueShopList.Add (404);
		boutiqueShopList.Add (407);
		boutiqueShopList.Add (408);
		boutiqueShopList.Add (409);
		boutiqueShopList.Add (411);
		boutiqueShopList.Add (412);
		boutiqueShopList.Add (413);
		boutiqueShopList.Add (425);
		boutiqueShopList.Add (431);
		boutiqueShopList.Add (443);
		boutiqueShopList.Add (445);
		boutiqueShopList.Add (447);
		boutiqueShopList.Add (449);
		boutiqueShopList.Add (452);
		boutiqueShopList.Add (453);
		boutiqueShopList.Add (457);
		boutiqueShopList.Add (459);
		boutiqueShopList.Add (460);
		boutiqueShopList.Add (462);
		boutiqueShopList.Add (469);
		boutiqueShopList.Add (90);
		boutiqueShopList.Add (91);
		boutiqueShopList.Add (262);
		boutiqueShopList.Add (263);
		boutiqueShopList.Add (265);
		boutiqueShopList.Add (266);
		boutiqueShopList.Add (269);
		boutiqueShopList.Add (270);
		boutiqueShopList.Add (271);
		boutiqueShopList.Add (272);
		boutiqueShopList.Add (273);
		boutiqueShopList.Add (274);
		boutiqueShopList.Add (279);
		boutiqueShopList.Add (283);
		boutiqueShopList.Add (284);
		boutiqueShopList.Add (290);
		boutiqueShopList.Add (293);
		boutiqueShopList.Add (296);
		boutiqueShopList.Add (297);
		boutiqueShopList.Add (307);
		boutiqueShopList.Add (310);
		boutiqueShopList.Add (311);
		boutiqueShopList.Add (312);
		boutiqueShopList.Add (316);
		boutiqueShopList.Add (333);
		boutiqueShopList.Add (352);
		boutiqueShopList.Add (410);
		boutiqueShopList.Add (437);
		boutiqueShopList.Add (444);
		boutiqueShopList.Add (450);
		boutiqueShopList.Add (454);
		boutiqueShopList.Add (470);
		#endregion

		// Reuses the first shop's music file; the last two shops share a second one.
		shopsHolder.Add(new Shop(2, "Celebrity Style", boutiqueShopList, "SuperstarStory_SportyStore", "ShopIcon2", string.Empty)); 	// Boutique

		#endregion

		#region Secret Garden Shop

		#region secret garden shop items

		List<int> secretGardenShopList = new List<int> ();
		secretGardenShopList.Add (197);
		secretGardenShopList.Add (198);
		secretGardenShopList.Add (200);
		secretGardenShopList.Add (202);
		secretGardenShopList.Add (214);
		secretGardenShopList.Add (221);
		secretGardenShopList.Add (222);
		secretGardenShopList.Add (223);
		secretGardenShopList.Add (183);
		secretGardenShopList.Add (195);
		secretGardenShopList.Add (196);
		secretGardenShopList.Add (204);
		secretGardenShopList.Add (210);
		secretGardenShopList.Add (211);
		secretGardenShopList.Add (212);
		secretGardenShopList.Add (218);
		secretGardenShopList.Add (199);
		secretGardenShopList.Add (203);
		secretGardenShopList.Add (205);
		secretGardenShopList.Add (206);
		secretGardenShopList.Add (207);
		secretGardenShopList.Add (208);
		secretGardenShopList.Add (213);
		secretGardenShopList.Add (216);
		secretGardenShopList.Add (217);
		secretGardenShopList.Add (220);
		secretGardenShopList.Add (224);
		secretGardenShopList.Add (225);
		#endregion

		shopsHolder.Add(new Shop(3,"Secret Garden", secretGardenShopList, "SuperstarStory_ElegantStore", "ShopIcon3", string.Empty)); 	// SecretGarden

		#endregion

		#region Red Carpet Shop

		#region red carpet items

		List<int> redCarpetShopList = new List<int>();

		redCarpetShopList.Add (22);
		redCarpetShopList.Add (23);
		redCarpetShopList.Add (3);
		redCarpetShopList.Add (20);
		redCarpetShopList.Add (92);
		redCarpetShopList.Add (98);	
		redCarpetShopList.Add (334);
		redCarpetShopList.Add (343);
		redCarpetShopList.Add (416);
		redCarpetShopList.Add (420);
		redCarpetShopList.Add (422);
		redCarpetShopList.Add (423);
		redCarpetShopList.Add (428);
		redCarpetShopList.Add (430);
		redCarpetShopList.Add (94);
		redCarpetShopList.Add (95);
		redCarpetShopList.Add (235);
		redCarpetShopList.Add (237);
		redCarpetShopList.Add (238);
		redCarpetShopList.Add (239);
		redCarpetShopList.Add (240);
		redCarpetShopList.Add (241);
		redCarpetShopList.Add (242);
		redCarpetShopList.Add (243);
		redCarpetShopList.Add (245);
		redCarpetShopList.Add (246);
		redCarpetShopList.Add (247);
		redCarpetShopList.Add (248);
		redCarpetShopList.Add (340);
		redCarpetShopList.Add (344);
		redCarpetShopList.Add (357);
		redCarpetShopList.Add (360);
		redCarpetShopList.Add (364);
		redCarpetShopList.Add (369);
		redCarpetShopList.Add (419);
		redCarpetShopList.Add (429);
		redCarpetShopList.Add (436);
		redCarpetShopList.Add (438);
		redCarpetShopList.Add (439);
		redCarpetShopList.Add (440);
		redCarpetShopList.Add (446);
		redCarpetShopList.Add (455);
		redCarpetShopList.Add (467);
		redCarpetShopList.Add (468);

		#endregion

		shopsHolder.Add(new Shop (4,"Red Carpet", redCarpetShopList, "SuperstarStory_ElegantStore", "ShopIcon4", string.Empty));	// Red Carpet

		#endregion
		
		// The finished holder is assigned in one step, so initialShopsList stays null until all
		// four shops exist.
		initialShopsList = shopsHolder;
	}

	public Shops() {
	}

	/// <summary>
	/// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
	/// Kid's becomes Kid''s. Null stays null, and string concatenation in Save then writes it as an
	/// empty literal ''.
	/// </summary>
	private static string SqlEscape(string value) {
		if (value == null)
			return null;
		return value.Replace("'", "''");
	}

	public static void Save() {
		// Nothing is written unless the database manager reports it is initialized; otherwise the
		// call just returns.
		if (!DatabaseManager.SharedManager.IsInitialized) {
			return;
		}
		foreach (Shop shop in shopsList) {
			// The item list is stored as one text value in the itemId column, built by
			// Items.itemListToString and escaped like the other text fields; shopId is an int and
			// goes in without quotes.
			List<string> updateList = new List<string>(new string[] { "UPDATE Shops SET "
					+ "  shopName = '" + SqlEscape(shop.shopName) + "',  itemId = '"
					+ SqlEscape(Items.itemListToString(shop.items))
					+ "',  bgmFilename = '" + SqlEscape(shop.bgmFilename)
					+ "',  iconName = '" + SqlEscape(shop.iconName)
					+ "',  hideSubcats = '" + SqlEscape(shop.hideSubcats) + "'" + " WHERE shopId = "
					+ shop.shopId });
			List<string> insertList = new List<string>(new string[] { "INSERT INTO Shops (shopid, shopName,itemId, bgmFilename, iconName, hideSubcats)"+
					" VALUES (" + shop.shopId + " , '" + SqlEscape(shop.shopName) + "' , '" + SqlEscape(Items.itemListToString(shop.items)) 
					+ "' , '"+SqlEscape(shop.bgmFilename) + "' , '" + SqlEscape(shop.iconName) + "' , '" + SqlEscape(shop.hideSubcats) 
					+ "')", });
			// Passes a SELECT keyed on shopId, together with both single-statement lists, to
			// DatabaseManager.UpdateOrInsert; here shopId is quoted, unlike in the UPDATE.
			DatabaseManager.SharedManager.UpdateOrInsert("SELECT * FROM "
					+ "Shops" + " WHERE shopId = '" + shop.shopId + "'",
					updateList, insertList);
		}
	}
	
	public static void Load() {
		// Clearing first makes a reload replace the list instead of appending to it.
		shopsList.Clear ();
		string queryString = "SELECT * FROM " + "Shops";
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, queryString);
		while (query.Step()) {
			// Uses the Item-list constructor, so loaded shops have items but a null itemIds.
			shopsList.Add(new Shop(
					query.GetInteger("shopId"),
					query.GetString("shopName"),
					Items.stringToItemList(query.GetString("itemId")),
					query.GetString("bgmFilename"),
					query.GetString("iconName"),
					query.GetString("hideSubcats")
					));
		}
		// Releases the query once every row has been read.
		query.Release ();
	}

	/// <summary>
	/// Joins ids with commas, adding a comma before every id except the first: [3, 20, 22] gives
	/// 3,20,22, and an empty list gives an empty string. The empty-string test works because each
	/// int always adds at least one character.
	/// </summary>
	public static string itemListToString(List<int> list) {
		string itemStr = string.Empty;
		foreach (int id in list) {
			if (! itemStr.Equals(string.Empty))
				itemStr = itemStr + ",";
			itemStr = itemStr + id;
		}
		return itemStr;
	}

	public static Shop GetShopById(int id) {
		// Linear scan of shopsList only; returns the first shop with that id, or null when none
		// matches or nothing has been loaded.
		foreach(Shop shop in shopsList) {
			if (shop.shopId == id){
				return shop;
			}	
		}
		return null;
	}

	public static Shop getRandomShop() {
		// Copies shopsList, then picks from the copy.
		List<Shop> shops = new List<Shop>();
		foreach (Shop shop in shopsList) {
			shops.Add(shop);
		}
		if (shops.Count > 0) {
			// Random.Range with int bounds excludes the maximum, so with four shops the index is 0
			// to 3.
			return shops[Random.Range(0, shops.Count)];
		}

		// With no shops loaded, the result is null rather than an exception.
		return null;
	}

	/// <summary>
	/// Returns the shops, in shopsList order, that stock at least one item whose subcategory is in
	/// subcats.
	/// </summary>
	public static List<Shop> GetShopsWithSubcategories(List<ItemSubcategory> subcats)
	{
		List<Shop> shopsHasSubs = new List<Shop>();

		foreach(Shop shop in shopsList)
		{
			// Exclude shops with id > 4
			if(shop.shopId > 4)
				continue;

			// A shop with an empty icon name is left out even if its items match.
			if(shop.iconName.Equals(string.Empty))
				continue;

			// One match is enough: the break moves on to the next shop, so each shop is added at
			// most once.
			foreach(Item item in shop.items)
			{
				// Each item's subcategory id is turned into its ItemSubcategory object before the
				// membership test against subcats.
				if(subcats.Contains(ItemSubcategories.getSubcategory(item.subCategoryId)))
				{
					shopsHasSubs.Add(shop);
					break;
				}
			}
		}

		return shopsHasSubs;
	}
}
