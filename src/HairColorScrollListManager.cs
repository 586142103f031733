using UnityEngine;
using System;

/// <summary>
/// Closet colour list for hair, lips or eye shape; SetSubcategory picks which subcategory's colours it shows.
/// </summary>
public class HairColorScrollListManager : MonoBehaviour
{
	public void SetSubcategory(ItemSubcategory subcategory)
	{
		throw new NotImplementedException();
	}
}
