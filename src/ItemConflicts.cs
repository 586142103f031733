/*
 * Keeps clothing conflict rules in two forms. allConflictDBs holds rows as stored in the
 * ItemConflicts table, where either side may be an item or a whole subcategory. allConflicts holds
 * those rows expanded into one entry per item pair. Load fills allConflictDBs and then calls
 * GenerateConflictsByDB, and Save writes the rows back. Attack and NeedToAlternative read only
 * allConflicts, so new rows have no effect until GenerateConflictsByDB runs again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemConflicts
{
	/// <summary>
	/// Only DESTROY is acted on by Attack and only ALTERNATIVE by NeedToAlternative. NOTHING rows
	/// are still expanded, so they replace an earlier rule for the same pair.
	/// </summary>
	public enum ConflictAction
	{
		NULL,
		DESTROY, 
		ALTERNATIVE,
		NOTHING
	};
	
	/// <summary>
	/// The letters name the attacker then the defender: in S2I the attacker id is a subcategory id
	/// and the defender id an item id. NULL rows are skipped during expansion.
	/// </summary>
	public enum ConflictType
	{
		NULL,
		S2S,
		S2I,
		I2S,
		I2I
	};
	
	public static List<ItemConflictDB> initialConflictDBs;
	public static List<ItemConflict> allConflicts;
	public static List<ItemConflictDB> allConflictDBs;
	
	static ItemConflicts()
	{
		// The first four entries pair subcategories both ways, so TOP and DRESS (9 and 10) destroy
		// each other, as do DRESS and SKIRT (10 and 13).
		initialConflictDBs = new List<ItemConflictDB>()
		{	
			new ItemConflictDB(9, 10, ConflictType.S2S, ConflictAction.DESTROY), 
			new ItemConflictDB(10, 9, ConflictType.S2S, ConflictAction.DESTROY),
			new ItemConflictDB(10, 13, ConflictType.S2S, ConflictAction.DESTROY),
			new ItemConflictDB(13, 10, ConflictType.S2S, ConflictAction.DESTROY),
			
			new ItemConflictDB(12, 434, ConflictType.I2I, ConflictAction.ALTERNATIVE),
			new ItemConflictDB(13, 434, ConflictType.I2I, ConflictAction.ALTERNATIVE),
			new ItemConflictDB(12, 435, ConflictType.I2I, ConflictAction.ALTERNATIVE),
			new ItemConflictDB(13, 435, ConflictType.I2I, ConflictAction.ALTERNATIVE),
			new ItemConflictDB(12, 464, ConflictType.I2I, ConflictAction.ALTERNATIVE),
			new ItemConflictDB(13, 464, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            
            new ItemConflictDB(28, 463, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            new ItemConflictDB(56, 463, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            new ItemConflictDB(58, 463, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            new ItemConflictDB(59, 463, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            
            new ItemConflictDB(28, 464, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            new ItemConflictDB(56, 464, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            new ItemConflictDB(58, 464, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            new ItemConflictDB(59, 464, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            
            new ItemConflictDB(28, 466, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            new ItemConflictDB(56, 466, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            new ItemConflictDB(58, 466, ConflictType.I2I, ConflictAction.ALTERNATIVE),
            new ItemConflictDB(59, 466, ConflictType.I2I, ConflictAction.ALTERNATIVE)
		};
		
		allConflicts = new List<ItemConflict>();
		allConflictDBs = new List<ItemConflictDB>();
	}

#region database

	/// <summary>
	/// Returns at once if the database is not initialized. Each row is matched on attacker and
	/// defender ids. Enums are written by name, the form Load reads back with Enum.Parse.
	/// </summary>
	public static void Save()
	{	
		if(!DatabaseManager.SharedManager.IsInitialized)
		{
			return;
		}

		foreach(ItemConflictDB conflict in allConflictDBs)
		{
			List<string> updates = new List<string>
			{
				"UPDATE ItemConflicts SET  conflictType = '" + conflict.conflictType.ToString() + "',conflictAction = '" +

					conflict.action.ToString() + "' WHERE item1Id = " + conflict.attacker + " AND item2Id = " + conflict.defenser
			};
			List<string> inserts = new List<string>
			{
				"INSERT INTO ItemConflicts " +
					" (item1Id, item2Id, conflictType, conflictAction) " +
					"VALUES" +
					"(" + conflict.attacker + " , " + conflict.defenser + " , '" + conflict.conflictType.ToString() + "' , '" + conflict.action.ToString() + "')"
			};
			
			DatabaseManager.SharedManager.
				UpdateOrInsert("SELECT * FROM ItemConflicts WHERE item1Id = "+conflict.attacker+" AND item2Id = "+ conflict.defenser, updates, inserts);
		}
	}

	public static void Load()
	{	
		// Rows loaded earlier are dropped.
		allConflictDBs.Clear();
		
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, "SELECT * FROM ItemConflicts");
		while (true)
		{
			// An exception from Step is logged and ends reading, keeping the rows read so far. An
			// unknown enum name below throws outside this try.
			try
			{
				bool stepResult = query.Step();
				if (!stepResult) break;
			}
			catch(Exception e)
			{
                Log.Debug("Error occurs when loading itemsConflicts " + e.Message);
				break; 
			}
			
			allConflictDBs.Add(new ItemConflictDB( 
			    						query.GetInteger("item1Id"),
					                    query.GetInteger("item2Id"), 
					                    (ConflictType) Enum.Parse(typeof(ConflictType), query.GetString("conflictType")),
					                    (ConflictAction) Enum.Parse(typeof(ConflictAction), query.GetString("conflictAction"))
					));
		}
	    
		query.Release();
		GenerateConflictsByDB();
	}
	#endregion
	
	#region Generate conflicts
	
	/// <summary>
	/// Sorting by conflictType applies rows as S2S, S2I, I2S, then I2I. Each AddConflict replaces
	/// an existing entry for the same item pair, so later kinds win. For example, if an S2S row has
	/// every item in subcategory 10 destroy every item in 13, an I2I ALTERNATIVE row for one of
	/// those pairs changes only that pair. List.Sort is not stable, so among rows of the same type
	/// for the same pair, the winner is not fixed. The sort also reorders allConflictDBs itself.
	/// </summary>
	public static void GenerateConflictsByDB()
	{	
		allConflicts.Clear();
		allConflictDBs.Sort((x,y) => ((int)x.conflictType).CompareTo((int)y.conflictType));
		foreach (ItemConflictDB conflict in allConflictDBs)
		{
			if (conflict.conflictType.Equals(ConflictType.I2I))
			{
				AddConflict(Items.getItem(conflict.attacker), Items.getItem(conflict.defenser), conflict.action);
			}
			else if (conflict.conflictType.Equals(ConflictType.I2S))
			{
				AddConflict(Items.getItem(conflict.attacker), ItemSubcategories.getSubcategory(conflict.defenser), conflict.action);
			}
			else if (conflict.conflictType.Equals(ConflictType.S2I))
			{
				AddConflict(ItemSubcategories.getSubcategory(conflict.attacker), Items.getItem(conflict.defenser), conflict.action);
			}
			else if (conflict.conflictType.Equals(ConflictType.S2S))
			{
				AddConflict(ItemSubcategories.getSubcategory(conflict.attacker), ItemSubcategories.getSubcategory(conflict.defenser), conflict.action);
			}
		}
	}

	/// <summary>
	/// Skips the rule if either side is a none item. Removing any existing entry for the ordered
	/// pair first keeps one entry per pair, holding the newest action.
	/// </summary>
	public static void AddConflict(Item pAttacker, Item pDefenser, ConflictAction pAction)
	{	
		if (Items.isNoneItem(pAttacker) || Items.isNoneItem(pDefenser))
		{
			return;
		}
		
		if (getConflict(pAttacker.itemId, pDefenser.itemId) != null)
		{
			allConflicts.Remove(getConflict(pAttacker.itemId, pDefenser.itemId));
		}
		
		allConflicts.Add (new ItemConflict (pAttacker.itemId, pDefenser.itemId, pAction));
	}
	
	/// <summary>
	/// Expands to one entry per item of the defender subcategory, with the same skip and replace
	/// rules. An unknown subcategory id arrives as null and throws when its id is read.
	/// </summary>
	public static void AddConflict(Item pAttacker, ItemSubcategory pDefenser, ConflictAction pAction)
	{
		foreach (Item i in Items.getItemsFromSubcategory(pDefenser.subcategoryid))
		{
			if (Items.isNoneItem(pAttacker) || Items.isNoneItem(i))
			{
				continue;
			}
			
			if (getConflict(pAttacker.itemId, i.itemId) != null)
			{
				allConflicts.Remove(getConflict(pAttacker.itemId, i.itemId));
			}
			
			allConflicts.Add(new ItemConflict(pAttacker.itemId, i.itemId, pAction));
		}
	}
	
	public static void AddConflict(ItemSubcategory pAttacker, Item pDefenser, ConflictAction pAction)
	{
		foreach (Item i in Items.getItemsFromSubcategory(pAttacker.subcategoryid))
		{
			if (Items.isNoneItem(i) || Items.isNoneItem(pDefenser))
			{
				continue;
			}
			
			if (getConflict(i.itemId, pDefenser.itemId) != null)
			{
				allConflicts.Remove(getConflict(i.itemId, pDefenser.itemId));
			}
			
			allConflicts.Add(new ItemConflict(i.itemId, pDefenser.itemId, pAction));
		}
	}

	/// <summary>
	/// Cross product: subcategories with 3 and 4 items give up to 12 entries, fewer once none items
	/// are skipped.
	/// </summary>
	public static void AddConflict(ItemSubcategory pAttacker, ItemSubcategory pDefenser, ConflictAction pAction)
	{
		foreach (Item i1 in Items.getItemsFromSubcategory(pAttacker.subcategoryid))
		{
			foreach (Item i2 in Items.getItemsFromSubcategory(pDefenser.subcategoryid))
			{
				if (Items.isNoneItem(i1) || Items.isNoneItem(i2))
				{
					continue;
				}

				if (getConflict(i1.itemId, i2.itemId) != null)
				{
					allConflicts.Remove(getConflict(i1.itemId, i2.itemId));
				}

				allConflicts.Add(new ItemConflict(i1.itemId, i2.itemId, pAction));
			}
		}
	}
	
	#endregion

	#region Conflict function

	/// <summary>
	/// For each DESTROY rule with i as attacker, if the player wears the defender, wearItem is
	/// called with the none item of the defender's subcategory.
	/// </summary>
	public static void Attack(Item i, Player p)
	{	
		foreach (ItemConflict conflict in allConflicts)
		{
			if (conflict.attacker == i.itemId)
			{
				if (p.isWearingItem(Items.getItem(conflict.defenser)) && conflict.action.Equals(ConflictAction.DESTROY))
				{
					p.wearItem(Items.getNoneItemOfSubcategory(Items.getItem(conflict.defenser).subCategoryId));
				}
			}
		}
	}
	
	/// <summary>
	/// The opposite direction from Attack: i is the defender, and the result is true as soon as one
	/// ALTERNATIVE rule has an attacker the player wears. With attacker 12 and defender 434, asking
	/// about item 434 returns true while item 12 is worn.
	/// </summary>
	public static bool NeedToAlternative(Item i, Player p)
	{	
		foreach (ItemConflict conflict in allConflicts)
		{
			if (conflict.action.Equals(ConflictAction.ALTERNATIVE) && conflict.defenser == i.itemId && p.isWearingItem(Items.getItem(conflict.attacker)))
			{
				return true;
			}
		}
		return false;
	}
	#endregion
	
	#region "Getters"
	
	public static ItemConflict getConflict(int pAttacker, int pDefenser)
	{	
		foreach (ItemConflict conflict in allConflicts)
		{
			if (conflict.attacker == pAttacker && conflict.defenser == pDefenser)
			{
				return conflict;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Also matches conflictType, because the same id pair names items or subcategories depending
	/// on the type.
	/// </summary>
	public static ItemConflictDB getConflictDB(int pAttacker, int pDefenser, ConflictType pType)
	{
		foreach (ItemConflictDB conflict in allConflictDBs)
		{
			if (conflict.attacker == pAttacker && conflict.defenser == pDefenser && conflict.conflictType.Equals(pType))
			{
				return conflict;
			}
		}
		return null;
	}
	
	#endregion
}

public class ItemConflictDB
{
	public int attacker;
	public int defenser;
	public ItemConflicts.ConflictType conflictType;
	public ItemConflicts.ConflictAction action;
	
	public ItemConflictDB(int pAttacker, int pDefenser, ItemConflicts.ConflictType pType, ItemConflicts.ConflictAction pAction)
	{
		attacker = pAttacker;
		defenser = pDefenser;
		conflictType = pType;
		action = pAction;
	}
}
							
public class ItemConflict
{
	public int attacker;
	public int defenser;
	public ItemConflicts.ConflictAction action;

	public ItemConflict(int pAttacker, int pDefenser, ItemConflicts.ConflictAction pAction)
	{
		attacker = pAttacker;
		defenser = pDefenser;
		action = pAction;
	}
}
