using UnityEngine;

/// <summary>
/// One entry of the closet's category scroll list; holds the category it stands for and shows its
/// icon.
/// </summary>
public class CategoryScrollListItem : MonoBehaviour
{
	public ItemCategory category;

	void Start()
	{
		GetComponent<UISprite>().spriteName = category.iconSpriteName;
	}
}
