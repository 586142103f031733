using UnityEngine;
using System;

/// <summary>
/// One item row of the closet scroll list; tick marks the item being worn.
/// </summary>
public class ClosetItem : MonoBehaviour
{
	public Item item;
	public int sortOrder;
	public GameObject tick;

	public void AssignFindings(ClosetScrollListManager manager, GameObject scrollPanel, GameObject girl)
	{
		throw new NotImplementedException();
	}
}
