/*
 * Builds a fixed in-memory table of wardrobe categories once, in the static constructor, and
 * offers linear lookups over it by id or by name. Each category resolves its subcategory ids
 * through ItemSubcategories.getSubcategory while it is constructed, so the first use of this class
 * also initializes ItemSubcategories. Lookups hand back the shared objects in allCategories, so a
 * change made through a returned category is seen by every later lookup.
 */
using System;
using System.Collections.Generic;
public class ItemCategories
{
	
	/// <summary>
	/// Values run without gaps from TOP = 1 to PHOTOSHOTBG = 22, and the casts below store them as
	/// categoryId, so reordering members changes the ids.
	/// </summary>
	public enum Id
	{
		TOP = 1,
		DRESS,
		COAT,
		HAT,
		GLASSES,
		NECKLACE,
		HANDBAGS,
		BOTTOM,
		BRA,
		PANTIES,
		SOCKS,
		LEGGINGS,
		SHOES,
		FRONTHAIR,
		BACKHAIR,
		SKINCOLOR,
		EYEBROWS,
		EYEMAKEUP,
		EYEBALLS,
		ROUGE,
		LIPS,
		PHOTOSHOTBG,
	}

	public static List<ItemCategory> allCategories;
	
	static ItemCategories()
	{
		List<ItemCategory> allCategoriesTemp = new List<ItemCategory>();
		
		// The fifth argument is a comma-separated list of subcategory ids. Bottom's "13" resolves
		// to SKIRT, and Bra's "15" resolves to BRA, which follows SHOES = 14. Every string here
		// holds one id, so each category gets exactly one subcategory.
		ItemCategory category1 = new ItemCategory((int)Id.TOP, "Top", "Top", "closet_09_top_a", "9", false);
		ItemCategory category8 = new ItemCategory((int)Id.BOTTOM, "Bottom", "Bottom", "closet_13_bottom_a", "13", false);
		ItemCategory category2 = new ItemCategory((int)Id.DRESS, "Dress", "Dress", "closet_10_dress_a", "10", false);
		ItemCategory category3 = new ItemCategory((int)Id.COAT, "Coat", "Coat", "closet_11_coat_a", "11", false);
		ItemCategory category9 = new ItemCategory((int)Id.BRA, "Bra", "Bra", "closet_20_underwear_a", "15", false);
		ItemCategory category10 = new ItemCategory((int)Id.PANTIES, "Panties", "Panties", "closet_21_underwearL_a", "22", false);
		ItemCategory category7 = new ItemCategory((int)Id.HANDBAGS, "Hand Bags", "Hand Bags", "closet_17_handBags_a", "17", false);
		ItemCategory category11 = new ItemCategory((int)Id.SOCKS, "Socks", "Socks", "closet_22_shortsock_a", "16", false);
		ItemCategory category12 = new ItemCategory((int)Id.LEGGINGS, "Leggings", "Leggings", "closet_16_garter_a", "27", false);
		ItemCategory category13 = new ItemCategory((int)Id.SHOES, "Shoes", "Shoes", "closet_14_shoes_a", "14", false);
		ItemCategory category4 = new ItemCategory((int)Id.HAT, "Hat", "Hat", "closet_19_crown_a", "23", true);
		ItemCategory category5 = new ItemCategory((int)Id.GLASSES, "Glasses", "Glasses", "closet_18_glasses_a", "24", true);
		ItemCategory category6 = new ItemCategory((int)Id.NECKLACE, "Necklace", "Necklace", "closet_12_accessories_a", "25", true);
		ItemCategory category14 = new ItemCategory((int)Id.FRONTHAIR, "Front Hair", "Front Hair", "closet_01_frontHair_a", "1", true);
		ItemCategory category15 = new ItemCategory((int)Id.BACKHAIR, "Back Hair", "Back Hair", "closet_02_backlHair_a", "2", true);
		ItemCategory category16 = new ItemCategory((int)Id.SKINCOLOR, "Skin Color", "Skin Color", "closet_03_skinColor_a", "3", true);
		ItemCategory category17 = new ItemCategory((int)Id.EYEBROWS, "Eye Brows", "Eye Brows", "closet_04_eyeBrows_a", "4", true);
		ItemCategory category18 = new ItemCategory((int)Id.EYEMAKEUP, "Eye Makeup", "Eye Makeup", "closet_05_eyeMakeup_a", "5", true);
		ItemCategory category19 = new ItemCategory((int)Id.EYEBALLS, "Eye Balls", "Eye Balls", "closet_06_eyesBall_a", "6", true);
		ItemCategory category20 = new ItemCategory((int)Id.ROUGE, "Rouge", "Rouge", "closet_07_rouge_a", "7", true);
		ItemCategory category21 = new ItemCategory((int)Id.LIPS, "Lips", "Lips", "closet_08_lips_a", "8", true);	
		// The background category has no icon sprite name. Its id "21" is PHOTOSHOTBG, counted up
		// from HANDBAGS = 17.
		ItemCategory category22 = new ItemCategory((int)Id.PHOTOSHOTBG, "BG", "Backgound", string.Empty, "21", false);
		
		// List position follows these Add calls, not the enum: Bottom is second although its id is
		// 8.
		allCategoriesTemp.Add(category1);
		allCategoriesTemp.Add(category8);
		allCategoriesTemp.Add(category2);
		allCategoriesTemp.Add(category3);
		allCategoriesTemp.Add(category9);
		allCategoriesTemp.Add(category10);
		allCategoriesTemp.Add(category7);
		allCategoriesTemp.Add(category11);
		allCategoriesTemp.Add(category12);
		allCategoriesTemp.Add(category13);
		allCategoriesTemp.Add(category4);
		allCategoriesTemp.Add(category5);
		allCategoriesTemp.Add(category6);
		allCategoriesTemp.Add(category14);
		allCategoriesTemp.Add(category15);
		allCategoriesTemp.Add(category16);
		allCategoriesTemp.Add(category17);
		allCategoriesTemp.Add(category18);
		allCategoriesTemp.Add(category19);
		allCategoriesTemp.Add(category20);
		allCategoriesTemp.Add(category21);
		allCategoriesTemp.Add(category22);
		
		allCategories = allCategoriesTemp;

	}
	
	/// <summary>
	/// Returns the first category whose categoryId equals id, or null if none matches.
	/// </summary>
	public static ItemCategory getCategory(int id)
    {
		foreach (ItemCategory category in allCategories)
		{
			if (category.categoryId == id)
				{
					return category;
				}
		}
		return null;
	}
	
	/// <summary>
	/// Matches categoryName exactly and case-sensitively, so "Hand Bags" is found but "hand bags"
	/// returns null, as does a null s.
	/// </summary>
	public static ItemCategory getCategory(string s)
    {
		foreach (ItemCategory category in allCategories)
		{
			if (category.categoryName.Equals(s))
				{
					return category;
				}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the category's own list rather than a copy, so editing the result changes that
	/// category for later callers. An unknown id gives null, not an empty list.
	/// </summary>
	public static List<ItemSubcategory> getListOfSubcategoriesByCategory(int id)
    {
		foreach (ItemCategory category in allCategories)
		{
			if (category.categoryId == id)
				{
					return category.listOfSubcategories;
				}
		}
		return null;
	}
}

public class ItemCategory
{
	public int categoryId;
	public string categoryName;
	public string categoryDescription;
	public string iconSpriteName;
	public List<ItemSubcategory> listOfSubcategories;
	public bool willZoom;
	
	//Constructor
	public ItemCategory(int pCategoryId, string pCategoryName, string pCategoryDescription, string pIconSpriteName, string pListOfSubcategories, bool pWillZoom)
	{
		categoryId = pCategoryId;
		categoryName = pCategoryName;
		categoryDescription = pCategoryDescription;
		iconSpriteName = pIconSpriteName;
		willZoom = pWillZoom;
		
		listOfSubcategories = new List<ItemSubcategory>();
		// "9,10" splits into two entries and "9" into one. An empty string yields one empty entry,
		// which int.Parse rejects with a FormatException. An id with no matching subcategory adds
		// null rather than failing.
		foreach (string s in pListOfSubcategories.Split(','))
		{
			listOfSubcategories.Add(ItemSubcategories.getSubcategory(int.Parse(s)));
		}
	}
}
