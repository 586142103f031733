using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Cart row at the end of the closet list that points to the shops selling the shown subcategories.
/// </summary>
public class ClosetCartItem : MonoBehaviour
{
	public void SetShops(List<Shop> shops)
	{
		throw new NotImplementedException();
	}
}
