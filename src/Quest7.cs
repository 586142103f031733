/*
 * Offers a one-item shopping quest. It picks a shop and an item subcategory once, keeps them in
 * quest flags 13 and 14 until the quest ends, and counts progress in flag 15. The quest counts as
 * finished once flag 15 reaches 1. Going to the quest opens the chosen shop, and stopping or
 * finishing the quest clears all three flags so that a new target is picked next time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Quest7 : QuestAction {

	public Quest7()
	{

	}


	/// <summary>
	/// The quest can appear only when quests 108 and 109 are not running and a target shop is
	/// already stored or can be chosen now. A shop is chosen only while flag 13 is zero, so the
	/// same target is kept across repeated checks.
	/// </summary>
	public override bool AppearRequirement()
	{
		if(Quests.currentQuests.Contains(Quests.GetQuest(108)))
			return false;

		if(Quests.currentQuests.Contains(Quests.GetQuest(109)))
			return false;

		if(QuestFlags.GetFlag(13).intValue == 0)
		{
			Shop levelShop = Shops.getRandomShop();

			if(levelShop != null)
			{
				Debug.Log("checking requiremtn of Q7 A");

				List<int> subcategoryIds = new List<int>();
				Dictionary<int, int> itemCounts = new Dictionary<int, int>();
				
				// Items are skipped if the player owns them, the player's level is below the
				// item's required level, or their subcategory was already chosen. For example, a
				// level-5 player skips an item that needs level 8.
				foreach(Item item in levelShop.items)
				{
					if((!Globals.mainPlayer.owningItems.Contains(item)) 
					   && (!(Globals.mainPlayer.Level < item.requiredLevel))
					   && (!subcategoryIds.Contains(item.subCategoryId))
					   )
					{
						if(!itemCounts.ContainsKey(item.subCategoryId)){
							itemCounts.Add(item.subCategoryId, 1);
						}
						else{
							itemCounts[item.subCategoryId] = itemCounts[item.subCategoryId] + 1;
						}
						
						// Each count is at least 1 right after it is incremented, so the first
						// qualifying item of a subcategory adds it at once.
						if(itemCounts[item.subCategoryId] >= 1){
							subcategoryIds.Add(item.subCategoryId);
						}
					}
				}
				
				// If no subcategory qualifies, no flag is set, flag 13 stays zero and the
				// requirement below fails.
				if(subcategoryIds.Count > 0)
				{
					QuestFlags.SetFlag(13, levelShop.shopId);

					// The upper bound of Random.Range for integers is exclusive, so any list index
					// can be drawn.
					QuestFlags.SetFlag(14, subcategoryIds[Random.Range(0,subcategoryIds.Count)]);
				}
			}
		}

		// This reads flag 13 again after the block above may have set it, so a target found during
		// this same call lets the quest appear.
		if(QuestFlags.GetFlag(13).intValue == 0)
			return false;

		return true;
	}
	
	
	
	public override bool FinishRequirement()
	{
		if(QuestFlags.GetFlag(15).intValue >= 1)
			return true;
		
		return false;
	}

	public override void OnQuestGo()
	{
		VisitShop.shop = Shops.GetShopById(QuestFlags.GetFlag(13).intValue);
		SceneManager.SharedManager.LoadScene(Scenes.SHOP,true);
	}

	public override void OnQuestStart()
	{
	}
	
	public override void OnQuestStop()
	{
		QuestFlags.SetFlag(13,0);
		QuestFlags.SetFlag(14,0);
		QuestFlags.SetFlag(15,0);
	}
	
	public override void OnFinishRequirementMeet()
	{
		QuestFlags.SetFlag(13,0);
		QuestFlags.SetFlag(14,0);
		QuestFlags.SetFlag(15,0);
	}
	
	public override string GetQuestDescription()
	{
		
		// In the localised text, %1 becomes the required count of 1, %2 the target subcategory's
		// description and %3 the target shop's name. All three come from flags 13 and 14.
		return Language.Get(this.quest.description).Replace("%1","1")
			.Replace("%2",ItemSubcategories.getSubcategory(QuestFlags.GetFlag(14).intValue).subcategoryDescription)
				.Replace("%3",Shops.GetShopById(QuestFlags.GetFlag(13).intValue).shopName+"");
	}

	public override string GetQuestProgress()
	{
		// The result has the form "done/1", for example "0/1".
		return QuestFlags.GetFlag(15).intValue + "/" +1;
	}
	
}
