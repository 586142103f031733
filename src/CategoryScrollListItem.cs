using UnityEngine;

/// <summary>
/// One entry of the closet's category scroll list; holds the category it stands for.
/// </summary>
public class CategoryScrollListItem : MonoBehaviour
{
	public ItemCategory category;
}
