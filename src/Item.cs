using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One wearable item of the catalogue. meta, texMeta and colorMeta name the mesh, texture and
/// colour the character uses; md5Hashs[i] is the checksum of the bundle at bundleUrls[i].
/// </summary>
public class Item {
	public int itemId;
	public string itemName;
	public bool visibility;
	public int subCategoryId;
	public int brandId;
	public int price;
	public int gems;
	public int requiredLevel;
	public int featureId;
	public int sexy;
	public int lively;
	public int rewardId;
	public int dlcId;
	public string meta;
	public string texMeta;
	public string colorMeta;
	public List<string> md5Hashs = new List<string>();
	public List<string> bundleUrls = new List<string>();
	public string iconUrl;
	public string textureUrl;

	public Item(int pItemId) {
		itemId = pItemId;
	}

	/// <summary>
	/// An item is the same item by its id, whichever list it was read into (the built-in list or
	/// the Items table), so the player's lists find it either way.
	/// </summary>
	public override bool Equals(object other) {
		return other is Item && ((Item)other).itemId == itemId;
	}

	public override int GetHashCode() {
		return itemId;
	}
}
