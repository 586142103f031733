using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The item catalogue: initialItemsList holds the built-in items, allItems whatever Load read from
/// the Items table (and what DLC added since). Every subcategory has one "None" item, worn to take
/// that subcategory off.
/// </summary>
public class Items {

	public const string NONE_ITEM_NAME = "None";

	public static List<Item> allItems = new List<Item>();
	public static List<Item> initialItemsList;

	// Built-in ids: the None item of subcategory s is 900 + s, the starting face part of a facial
	// subcategory s is 800 + s.
	private const int NONE_ITEM_BASE = 900;
	private const int FACE_ITEM_BASE = 800;

	// The clothes shops, rewards and conflicts name, spread over the clothing subcategories.
	private static int[] clothingItemIds = {
		3, 12, 13, 20, 22, 23, 28, 56, 58, 59, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93, 94, 95,
		96, 97, 98, 99, 100, 101, 102, 103, 104, 106, 183, 191, 193, 194, 195, 196, 197, 198, 199, 200,
		202, 203, 204, 205, 206, 207, 208, 210, 211, 212, 213, 214, 216, 217, 218, 220, 221, 222, 223, 224,
		225, 226, 227, 228, 229, 232, 233, 234, 235, 237, 238, 239, 240, 241, 242, 243, 245, 246, 247, 248,
		249, 250, 251, 252, 253, 254, 255, 256, 257, 258, 259, 260, 261, 262, 263, 264, 265, 266, 267, 269,
		270, 271, 272, 273, 274, 275, 276, 277, 279, 280, 281, 282, 283, 284, 285, 286, 287, 289, 290, 291,
		292, 293, 294, 295, 296, 297, 299, 301, 302, 303, 304, 305, 306, 307, 308, 309, 310, 311, 312, 314,
		315, 316, 317, 318, 321, 322, 323, 324, 325, 326, 328, 329, 330, 331, 332, 333, 334, 335, 337, 338,
		340, 341, 342, 343, 344, 345, 346, 347, 348, 349, 350, 352, 356, 357, 359, 360, 361, 364, 369, 375,
		376, 377, 378, 379, 380, 382, 383, 384, 385, 386, 387, 388, 389, 390, 391, 392, 394, 395, 396, 397,
		398, 399, 400, 401, 402, 403, 404, 405, 406, 407, 408, 409, 410, 411, 412, 413, 415, 416, 418, 419,
		420, 421, 422, 423, 425, 426, 428, 429, 430, 431, 432, 434, 435, 436, 437, 438, 439, 440, 441, 442,
		443, 444, 445, 446, 447, 448, 449, 450, 451, 452, 453, 454, 455, 457, 458, 459, 460, 461, 462, 463,
		464, 465, 466, 467, 468, 469, 470, 471, 472, 473, 474, 475, 476, 477, 478, 479, 480, 481, 482, 483
	};

	private static int[] clothingSubcategories = { 9, 10, 11, 12, 13, 14, 15, 16, 17, 22, 23, 24, 25, 26, 27 };

	// The starting clothes CharacterManager puts on: item id, subcategory id.
	private static int[,] defaultClothes = {
		{ 201, 15 }, { 215, 22 }, { 186, 12 }, { 188, 23 }, { 339, 24 }, { 374, 25 }, { 381, 16 }, { 414, 17 },
		{ 665, 21 }, { 192, 9 }, { 190, 13 }, { 105, 14 }, { 180, 9 }, { 278, 13 }, { 319, 14 }
	};

	/// <summary>
	/// Builds the built-in catalogue once. Face parts carry the meta CharacterManager splits: four
	/// 0-255 colour values for colours and rouge, four lip, seven brow and eight eye shape weights.
	/// </summary>
	static Items() {
		initialItemsList = new List<Item>();
		foreach (ItemSubcategory sub in ItemSubcategories.allSubcategories) {
			initialItemsList.Add(NewItem(NONE_ITEM_BASE + sub.subcategoryid, NONE_ITEM_NAME, sub.subcategoryid, FaceMeta(sub.subcategoryid, "0")));
		}
		foreach (int sub in new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 18, 19, 20 }) {
			initialItemsList.Add(NewItem(FACE_ITEM_BASE + sub, "Item " + (FACE_ITEM_BASE + sub), sub, FaceMeta(sub, "255")));
		}
		for (int i = 0; i < defaultClothes.GetLength(0); i++) {
			initialItemsList.Add(NewItem(defaultClothes[i, 0], "Item " + defaultClothes[i, 0], defaultClothes[i, 1], "item" + defaultClothes[i, 0]));
		}
		for (int i = 0; i < clothingItemIds.Length; i++) {
			initialItemsList.Add(NewItem(clothingItemIds[i], "Item " + clothingItemIds[i], clothingSubcategories[i % clothingSubcategories.Length], "item" + clothingItemIds[i]));
		}
	}

	private static Item NewItem(int id, string name, int subcategoryId, string meta) {
		Item item = new Item(id);
		item.itemName = name;
		item.visibility = true;
		item.subCategoryId = subcategoryId;
		item.rewardId = -1;
		item.meta = meta;
		item.texMeta = string.Empty;
		item.colorMeta = string.Empty;
		item.iconUrl = string.Empty;
		item.textureUrl = string.Empty;
		return item;
	}

	/// <summary>
	/// The meta of a face part in the shape CharacterManager splits, every value v; the mesh or
	/// texture name for the other subcategories.
	/// </summary>
	private static string FaceMeta(int subcategoryId, string v) {
		switch ((ItemSubcategories.Id)subcategoryId) {
		case ItemSubcategories.Id.SKINCOLOR:
		case ItemSubcategories.Id.ROUGE:
		case ItemSubcategories.Id.HAIRCOLOR:
		case ItemSubcategories.Id.LIPSCOLOR:
		case ItemSubcategories.Id.EYESHAPECOLOR:
			return string.Join("_", new string[] { v, v, v, v });
		case ItemSubcategories.Id.LIPS:
			return "0_0_0_0";
		case ItemSubcategories.Id.EYEBROWS:
			return "0_0_0_0_0_0_0";
		case ItemSubcategories.Id.EYESHAPE:
			return "0_0_0_0_0_0_0_0";
		default:
			return v.Equals("0") ? string.Empty : "item" + (FACE_ITEM_BASE + subcategoryId);
		}
	}

	/// <summary>
	/// Linear search; returns null when no item has that id.
	/// </summary>
	public static Item getItem(int itemId) {
		foreach (Item item in allItems) {
			if (item.itemId == itemId)
				return item;
		}
		return null;
	}

	/// <summary>
	/// Every item of the subcategory, its None item included.
	/// </summary>
	public static List<Item> getItemsFromSubcategory(int subcategoryId) {
		return allItems.FindAll(item => item.subCategoryId == subcategoryId);
	}

	public static List<Item> getPurchasedItemsFromSubcategory(int subcategoryId, Player p) {
		return p.owningItems.FindAll(item => item.subCategoryId == subcategoryId);
	}

	public static Item getNoneItemOfSubcategory(int subcategoryId) {
		return allItems.Find(item => item.subCategoryId == subcategoryId && isNoneItem(item));
	}

	public static bool isNoneItem(Item i) {
		return i.itemName.Equals(NONE_ITEM_NAME);
	}

	/// <summary>
	/// Reads comma-separated ids such as "3,20,92"; ids the catalogue does not hold are left out,
	/// and null or empty text gives an empty list.
	/// </summary>
	public static List<Item> stringToItemList(string s) {
		List<Item> items = new List<Item>();
		foreach (int id in Quests.stringToIntList(s)) {
			Item item = getItem(id);
			if (item != null)
				items.Add(item);
		}
		return items;
	}

	public static string itemListToString(List<Item> items) {
		return Quests.intListToString(items.ConvertAll(item => item.itemId));
	}

	/// <summary>
	/// Writes every item of allItems as one row per itemId; does nothing until the database manager
	/// reports it is initialized.
	/// </summary>
	public static void Save() {
		if (!DatabaseManager.SharedManager.IsInitialized) {
			return;
		}
		foreach (Item item in allItems) {
			DatabaseManager.SharedManager.Save("INSERT OR REPLACE INTO Items (itemId, itemName, visibility, subCategoryId, brandId, price, gems, requiredLevel, featureId, sexy, lively, rewardId, dlcId, meta, texMeta, colorMeta, md5Hashs, bundleUrls, iconUrl, textureUrl) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
				item.itemId, item.itemName, item.visibility ? 1 : 0, item.subCategoryId, item.brandId, item.price, item.gems, item.requiredLevel, item.featureId, item.sexy, item.lively, item.rewardId, item.dlcId, item.meta, item.texMeta, item.colorMeta, string.Join(",", item.md5Hashs), string.Join(",", item.bundleUrls), item.iconUrl, item.textureUrl);
		}
	}

	public static void Load() {
		allItems.Clear();
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, "SELECT * FROM Items");
		while (query.Step()) {
			Item item = new Item(query.GetInteger("itemId"));
			item.itemName = query.GetString("itemName");
			item.visibility = query.GetInteger("visibility") == 1;
			item.subCategoryId = query.GetInteger("subCategoryId");
			item.brandId = query.GetInteger("brandId");
			item.price = query.GetInteger("price");
			item.gems = query.GetInteger("gems");
			item.requiredLevel = query.GetInteger("requiredLevel");
			item.featureId = query.GetInteger("featureId");
			item.sexy = query.GetInteger("sexy");
			item.lively = query.GetInteger("lively");
			item.rewardId = query.GetInteger("rewardId");
			item.dlcId = query.GetInteger("dlcId");
			item.meta = query.GetString("meta");
			item.texMeta = query.GetString("texMeta");
			item.colorMeta = query.GetString("colorMeta");
			item.md5Hashs.AddRange(query.GetString("md5Hashs").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			item.bundleUrls.AddRange(query.GetString("bundleUrls").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			item.iconUrl = query.GetString("iconUrl");
			item.textureUrl = query.GetString("textureUrl");
			allItems.Add(item);
		}
		query.Release();
	}
}
