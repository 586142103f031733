/*
 * Builds the fixed list of subcategories once in the static constructor and provides lookups by id
 * or by code name. ItemCategories resolves its subcategory ids through getSubcategory(int), and
 * ItemConflicts expands its subcategory rules by id, so both depend on the ids set here.
 */
using System;
using System.Collections.Generic;

public class ItemSubcategories
{
	/// <summary>
	/// A member without its own value counts on from the one before it. That gives SHOES 14, BRA
	/// 15, SOCKS 16, HANDBAGS 17 to PHOTOSHOTBG 21, PANTIES 22, HAT 23 to NECKLACE 25, TROUSERS 26
	/// and LEGGINGS 27, so each of 1 to 27 is used once. A new member placed without an explicit
	/// value could duplicate an id.
	/// </summary>
	public enum Id
	{
		FRONTHAIR = 1,
		BACKHAIR,
		SKINCOLOR,
		EYEBROWS,
		EYESHAPE,
		EYEBALLS,
		ROUGE,
		LIPS,
		TOP,
		DRESS,
		COAT,
		ACCESSORIES,
		SKIRT,
		TROUSERS = 26,
		SHOES = 14,
		BRA,
		PANTIES = 22,
		HAT,
		GLASSES,
		NECKLACE,
		SOCKS = 16,
		LEGGINGS = 27,
		HANDBAGS = 17,
		HAIRCOLOR,
		LIPSCOLOR,
		EYESHAPECOLOR,
		PHOTOSHOTBG
	}

	public static List<ItemSubcategory> allSubcategories;
	
	static ItemSubcategories()
	{
		List<ItemSubcategory> allSubsTemp =  new List<ItemSubcategory>();
		
		// The second argument is the code name that getSubcategory(string) matches. The fourth
		// becomes shouldShowItemName, which is false for the hair, face, color and background
		// entries.
		allSubsTemp.Add(new ItemSubcategory((int)Id.FRONTHAIR, "FRONTHAIR", "Front Hair", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.BACKHAIR, "BACKHAIR", "Back Hair", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.SKINCOLOR, "SKINCOLOR", "Skin Color", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.EYEBROWS, "EYEBROWS", "Eye Brows", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.EYESHAPE, "EYESHAPE", "Eye Shape", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.EYEBALLS, "EYEBALL", "Eye Balls", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.ROUGE, "ROUGE", "Rouge", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.LIPS, "LIPS", "Lips", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.TOP, "TOP", "Top", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.DRESS, "DRESS", "One piece dress", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.COAT, "COAT", "Coat", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.ACCESSORIES, "Accessories", "Accessories", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.SKIRT, "SKIRT", "Skirt/Pants", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.TROUSERS, "TROUSERS", "Trousers", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.SHOES, "SHOES", "Shoes", true, string.Empty));
		// The last argument is stored unparsed in subcatsToHide. For BRA it holds TOP, DRESS, COAT
		// and SKIRT, and PANTIES adds LEGGINGS (27).
		allSubsTemp.Add(new ItemSubcategory((int)Id.BRA, "BRA", "Bra", true, "9,10,11,13"));
		allSubsTemp.Add(new ItemSubcategory((int)Id.PANTIES, "PANTIES", "Panty", true, "9,10,11,13,27"));
		allSubsTemp.Add(new ItemSubcategory((int)Id.HAT, "HAT", "Hair accessory", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.GLASSES, "GLASSES", "Glasses", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.NECKLACE, "NECKLACE", "Necklace", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.SOCKS, "SOCKS", "Socks", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.LEGGINGS, "LEGGINGS", "Leggings", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.HANDBAGS, "HANDBAG", "Handbag", true, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.HAIRCOLOR, "HAIRCOLOR", "Hair Color", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.LIPSCOLOR, "LIPSCOLOR", "Lips Color", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.EYESHAPECOLOR, "EYESHAPECOLOR", "Eye Shape Color", false, string.Empty));
		allSubsTemp.Add(new ItemSubcategory((int)Id.PHOTOSHOTBG, "PHOTOSHOTBG", "Photoshot Background", false, string.Empty));
		
		allSubcategories = allSubsTemp;
		
	}

	#region Getters
	
	public static ItemSubcategory getSubcategory(int id)
    {
		foreach (ItemSubcategory subcategory in allSubcategories)
		{
			if (subcategory.subcategoryid == id)
			{
				return subcategory;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Compares case-insensitively with subcategoryName, not the enum member name, so "eyeball"
	/// finds EYEBALLS but "eyeballs" returns null. A null name throws, because ToLowerInvariant is
	/// called on it.
	/// </summary>
	public static ItemSubcategory getSubcategory(string name)
    {
		foreach (ItemSubcategory subcategory in allSubcategories)
		{
			if (subcategory.subcategoryName.ToLowerInvariant().Equals(name.ToLowerInvariant()))
			{
				return subcategory;
			}
		}
		return null;
	}
	#endregion
}

public class ItemSubcategory
{
    public int subcategoryid;
    public string subcategoryName;
    public string subcategoryDescription;
    public bool shouldShowItemName;
    public string subcatsToHide;
    
    public ItemSubcategory(int pSubcategoryId, string pSubcategoryName, string pSubcategoryDescription, bool pShowItemName, string pHide)
	{
		subcategoryid = pSubcategoryId;
		subcategoryName = pSubcategoryName;
		subcategoryDescription = pSubcategoryDescription;
		shouldShowItemName = pShowItemName;
		subcatsToHide = pHide;
	}
}
