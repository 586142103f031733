using UnityEngine;
using System.Collections;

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
	/// Takes off what the item conflicts with, wears it and saves, marks the clothes changed for the
	/// quest, regenerates the girl with the closet pose for it, moves the tick of its list and
	/// brings the row to the middle of the list.
	/// </summary>
	public void ItemPressed()
	{
		Player player = Globals.mainPlayer;
		ItemConflicts.Attack(item, player);
		player.wearItem(item);
		player.Save();
		QuestFlags.SetFlag(1, true);
		QuestFlags.Save();

		ItemSubcategory subcategory = ItemSubcategories.getSubcategory(item.subCategoryId);
		CharacterManager characterManager = girl.GetComponent<CharacterManager>();
		characterManager.StartCoroutine(RegenerateWithClosetPose(characterManager, player, subcategory));

		manager.refreshTicks(scrollPanel);
		manager.showItemName(item);
		SpringPanel.Begin(scrollPanel, new Vector3(0f, -transform.localPosition.y, 0f), 5f);
	}

	/// <summary>
	/// The regeneration ends on the default pose, so the closet pose comes once it has finished. It
	/// runs on the girl, so a row that goes meanwhile does not stop it.
	/// </summary>
	private static IEnumerator RegenerateWithClosetPose(CharacterManager characterManager, Player player, ItemSubcategory subcategory)
	{
		yield return characterManager.StartCoroutine(characterManager.EnumGenerateCharacter(player));
		characterManager.InsertAnimation(characterManager.GetClosetAnimationString(subcategory));
	}
}
