/*
 * Offers a three-item shopping quest. It picks a shop and an item subcategory, stores them in
 * quest flags 13 and 14, and counts progress in flag 15. The quest is finished when flag 15
 * reaches 3. Going to the quest opens the stored shop, and stopping or finishing it clears the
 * three flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class Quest9 : QuestAction {

	public Quest9()
	{

	}
	
	/// <summary>
	/// The quest can appear only when quests 107 and 108 are not running. A new target is chosen
	/// only while flag 13 is zero, so an existing target is kept.
	/// </summary>
	public override bool AppearRequirement()
	{
		if(Quests.currentQuests.Contains(Quests.GetQuest(107)))
			return false;
		
		if(Quests.currentQuests.Contains(Quests.GetQuest(108)))
			return false;
		
		if(QuestFlags.GetFlag(13).intValue == 0)
		{
			Shop levelShop = Shops.getRandomShop();
			
			if(levelShop != null)
			{
				List<int> subcategoryIds = new List<int>();
				Dictionary<int, int> itemCounts = new Dictionary<int, int>();

				foreach(Item item in levelShop.items)
				{
					// An item counts only if the player does not own it and meets its required
					// level. Once a subcategory has been chosen, its later items are ignored.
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
						
						// A subcategory qualifies only after three eligible items are counted. For
						// example, with four eligible tops the subcategory is added on the third,
						// and the fourth is ignored.
						if(itemCounts[item.subCategoryId] >= 3){
							subcategoryIds.Add(item.subCategoryId);
						}
					}
				}
				
				// If no subcategory reaches three, no flag is set and the quest does not appear.
				if(subcategoryIds.Count > 0)
				{
					QuestFlags.SetFlag(13, levelShop.shopId);

					QuestFlags.SetFlag(14, subcategoryIds[Random.Range(0,subcategoryIds.Count)]);
				}
			}
		}
		
		// Flag 13 is checked again because the block above may have just set it.
		if(QuestFlags.GetFlag(13).intValue == 0)
			return false;
		
		return true;
	}
	
	
	
	public override bool FinishRequirement()
	{
		if(QuestFlags.GetFlag(15).intValue >= 3)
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
		
		// %1 is filled with the required count of 3, %2 with the target subcategory's description
		// and %3 with the target shop's name.
		return Language.Get(this.quest.description).Replace("%1","3")
				.Replace("%2",ItemSubcategories.getSubcategory(QuestFlags.GetFlag(14).intValue).subcategoryDescription)
				.Replace("%3",Shops.GetShopById(QuestFlags.GetFlag(13).intValue).shopName+"");
	}

	public override string GetQuestProgress()
	{
		// The result has the form "done/3", for example "2/3".
		return QuestFlags.GetFlag(15).intValue + "/" +3;
	}

	
}
