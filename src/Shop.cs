/*
 * Holds the data for one shop. It can be built from ready Item objects, from item ids that
 * Items.getItem resolves one by one, or from an id alone, which leaves the other fields unset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop {
	public int 			shopId;
	public string 		shopName;
	public List<int>	itemIds;
	public List<Item>	items;
	public string		bgmFilename;
	public string		iconName;
	public string 		hideSubcats;

	public Shop(int pShopId, string pShopName, List<Item> pItems, string pBgm, string pIcon, string pHideSubcats) {
		shopId = pShopId;
		shopName = pShopName;
		items = pItems;
		bgmFilename = pBgm;
		iconName = pIcon;
		hideSubcats = pHideSubcats;
	}

	/// <summary>
	/// Only this constructor fills itemIds, and items keeps the order of the ids, with one lookup
	/// per id.
	/// </summary>
	public Shop(int pShopId, string pShopName, List<int> pItemIds, string pBgm, string pIcon, string pHideSubcats) {
		shopId = pShopId;
		shopName = pShopName;
		itemIds = pItemIds;
		items = new List<Item>();
		bgmFilename = pBgm;
		iconName = pIcon;
		hideSubcats = pHideSubcats;

		foreach(int itemId in pItemIds){
			items.Add( Items.getItem(itemId));
		}
	}
	
	public Shop(int pShopId) {
		shopId = pShopId;
	}
}
