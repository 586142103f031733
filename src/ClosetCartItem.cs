using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cart row at the end of the closet list that points to the shops selling the shown subcategories.
/// </summary>
public class ClosetCartItem : MonoBehaviour
{
	public UILabel shopLabel;

	private List<Shop> shops;

	public void SetShops(List<Shop> shops)
	{
		this.shops = shops;
		this.shopLabel.text = string.Join(", ", shops.ConvertAll(shop => shop.shopName));
	}

	/// <summary>
	/// Visits the first of the shops, coming back to the closet.
	/// </summary>
	public void CartPressed()
	{
		VisitShop.Visit(shops[0], "CLOSET");
		SceneManager.SharedManager.LoadScene(Scenes.SHOP, true);
	}
}
