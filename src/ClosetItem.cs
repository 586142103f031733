using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One item row of the closet scroll list; tick marks the item being worn. Pressing the row wears
/// its item on the girl.
/// </summary>
public class ClosetItem : MonoBehaviour
{
	public Item item;
	public int sortOrder;
	public GameObject tick;

	private ClosetScrollListManager manager;
	private GameObject scrollPanel;
	private GameObject girl;

	public void AssignFindings(ClosetScrollListManager manager, GameObject scrollPanel, GameObject girl)
	{
		this.manager = manager;
		this.scrollPanel = scrollPanel;
		this.girl = girl;
	}

	/// <summary>
	/// Takes off what the item conflicts with, wears it and saves, regenerates that part with the
	/// closet pose for it, moves the tick and brings the row to the middle of the list.
	/// </summary>
	public void ItemPressed()
	{
		Player player = Globals.mainPlayer;
		ItemConflicts.Attack(item, player);
		player.wearItem(item);
		player.Save();

		ItemSubcategory subcategory = ItemSubcategories.getSubcategory(item.subCategoryId);
		CharacterManager characterManager = girl.GetComponent<CharacterManager>();
		characterManager.PartialGenerateCharacter(player, new List<ItemSubcategory> { subcategory });
		characterManager.InsertAnimation(characterManager.GetClosetAnimationString(subcategory));

		manager.refreshTicks();
		manager.showItemName(item);
		SpringPanel.Begin(scrollPanel, new Vector3(0f, -transform.localPosition.y, 0f), 5f);
	}
}
