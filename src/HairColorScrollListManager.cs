using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Closet colour list for hair, lips or eye shape; SetSubcategory picks which subcategory's colours it shows.
/// </summary>
public class HairColorScrollListManager : MonoBehaviour
{
	/// <summary>
	/// The colour items of the subcategory that the main player owns.
	/// </summary>
	public List<Item> colorItems = new List<Item>();

	/// <summary>
	/// Lists one closet row per owned colour, 159 units apart as the closet's item rows; pressing a
	/// row wears that colour.
	/// </summary>
	public void SetSubcategory(ItemSubcategory subcategory)
	{
		colorItems = Items.getPurchasedItemsFromSubcategory(subcategory.subcategoryid, Globals.mainPlayer);
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
		ClosetScrollListManager closet = (ClosetScrollListManager)FindObjectOfType(typeof(ClosetScrollListManager));
		for (int i = 0; i < colorItems.Count; i++)
		{
			closet.AddItemRow(colorItems[i], i + 1, gameObject, i * -159f);
		}
		closet.refreshTicks(gameObject);
	}
}
