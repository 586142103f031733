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

	public void SetSubcategory(ItemSubcategory subcategory)
	{
		colorItems = Items.getPurchasedItemsFromSubcategory(subcategory.subcategoryid, Globals.mainPlayer);
	}
}
