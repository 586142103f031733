/*
 * Keeps timed promotions in one static list that Load fills from the SQLite Features table and
 * Save writes back row by row. Every lookup walks the list in order, skips any feature whose
 * period isRunning rejects, filters by featureType where relevant and returns the first match or
 * null. Id lists are stored as comma-separated text, so the string/list helpers here are the
 * format both Load and Save depend on. Feature parses its type name and a "start|end" period
 * string on demand each time it is asked.
 */
using System;
using System.Collections.Generic;

public class Features
{
	/// <summary>
	/// Shared by all lookups; Load clears and refills it, so lookups called before Load see an
	/// empty list and return null.
	/// </summary>
	public static List<Feature> featuresList;

	static Features()
	{
		Features.featuresList = new List<Feature>();
	}

	public Features()
	{
	}

	/// <summary>
	/// A matching id outside its period is skipped, so null means either unknown or not currently
	/// running.
	/// </summary>
	public static Feature GetFeature(int id)
	{
		foreach (Feature feature in Features.featuresList)
		{
			if (!feature.isRunning())
			{
				continue;
			}
			if (feature.featureId == id)
			{
				return feature;
			}
		}
		return null;
	}

	/// <summary>
	/// Ignores featureType: the item id is checked before the item's subcategory, and the first
	/// running feature matching either wins.
	/// </summary>
	public static Feature GetFeatureOfItem(Item item)
	{
		foreach (Feature feature in Features.featuresList)
		{
			if (!feature.isRunning())
			{
				continue;
			}
			if (feature.itemIds.Contains(item.itemId))
			{
				return feature;
			}
			if (feature.subcategoryIds.Contains(item.subCategoryId))
			{
				return feature;
			}
		}
		return null;
	}

	/// <summary>
	/// Only IAP-type features are considered; packageId must equal a stored entry exactly,
	/// including case and any spaces kept by stringToStringList.
	/// </summary>
	public static Feature GetFeatureOfIAPPackageId(string packageId)
	{
		foreach (Feature feature in Features.featuresList)
		{
			if (!feature.isRunning())
			{
				continue;
			}
			if (!feature.featureType.Equals(Feature.FEATURETYPE.IAP))
			{
				continue;
			}
			if (feature.iapPackageIds.Contains(packageId))
			{
				return feature;
			}
		}
		return null;
	}

	/// <summary>
	/// Only SHOP-type features whose shopIds contains the shop's id qualify.
	/// </summary>
	public static Feature GetFeatureOfShop(Shop shop)
	{
		foreach (Feature feature in Features.featuresList)
		{
			if (!feature.isRunning())
			{
				continue;
			}
			if (!feature.featureType.Equals(Feature.FEATURETYPE.SHOP))
			{
				continue;
			}
			if (feature.shopIds != null && !feature.shopIds.Equals(string.Empty) && feature.shopIds.Contains(shop.shopId))
			{
				return feature;
			}
		}
		return null;
	}

	/// <summary>
	/// Both the shop and the subcategory must match; shopIds and subcategoryIds are read without a
	/// null check here.
	/// </summary>
	public static Feature GetFeatureOfShopCat(Shop shop, ItemSubcategory subcat)
	{
		foreach (Feature feature in Features.featuresList)
		{
			if (!feature.isRunning())
			{
				continue;
			}
			if (!feature.featureType.Equals(Feature.FEATURETYPE.SHOPSUBCAT))
			{
				continue;
			}
			if (feature.shopIds.Contains(shop.shopId) && feature.subcategoryIds.Contains(subcat.subcategoryid))
			{
				return feature;
			}
		}
		return null;
	}

	/// <summary>
	/// Joins with commas and no spaces: [3, 12] gives "3,12"; an empty list gives the empty string,
	/// which stringToIntList reads back as an empty list.
	/// </summary>
	public static string intListToString(List<int> list)
	{
		string result = string.Empty;
		foreach (int value in list)
		{
			if (!result.Equals(string.Empty))
			{
				result = result + ",";
			}
			result = result + value;
		}
		return result;
	}

	/// <summary>
	/// Each row becomes one Feature; the four list columns are parsed from comma-separated text
	/// through the helpers below.
	/// </summary>
	public static void Load()
	{
		Features.featuresList.Clear();
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, string.Concat(new object[] { "SELECT * FROM ", "Features" }));
		while (query.Step())
		{
			Features.featuresList.Add(new Feature(query.GetInteger("featureId"), query.GetString("featureName"), query.GetString("featureType"), query.GetInteger("coins"), query.GetInteger("gems"), query.GetInteger("discount"), query.GetString("period"), Features.stringToIntList(query.GetString("itemIds")), Features.stringToIntList(query.GetString("shopIds")), Features.stringToIntList(query.GetString("subcategoryIds")), Features.stringToStringList(query.GetString("iapPackageIds"))));
		}
		Log.Warning("Feature List Count: " + Features.featuresList.Count);
		// Released only after the loop has stepped through every row.
		query.Release();
	}

	/// <summary>
	/// Does nothing until the database manager reports it is initialized. For each feature it
	/// builds one UPDATE and one INSERT and hands both, with a SELECT keyed on featureId, to
	/// UpdateOrInsert.
	/// </summary>
	public static void Save()
	{
		if (!DatabaseManager.SharedManager.IsInitialized)
		{
			return;
		}
		foreach (Feature feature in Features.featuresList)
		{
			List<string> updates = new List<string>();
			// featureName sits in double quotes and the other text columns in single quotes, so
			// SqlText doubles whichever quote encloses that value: a name containing "x" is
			// written as ""x"".
			updates.Add(string.Concat(new object[] { "UPDATE Features SET   featureName = \"", Features.SqlText(feature.featureName, "\""), "\" ,featureType = '", feature.featureType.ToString(), "' ,coins = ", feature.coins, " ,gems = ", feature.gems, " ,discount = ", feature.discount, " ,period = '", Features.SqlText(feature.period, "'"), "' ,itemIds = '", Features.intListToString(feature.itemIds), "' ,shopIds = '", Features.intListToString(feature.shopIds), "' ,subcategoryIds = '", Features.intListToString(feature.subcategoryIds), "' ,iapPackageIds = '", Features.SqlText(Features.stringListToString(feature.iapPackageIds), "'"), "' WHERE featureId = ", feature.featureId }));
			List<string> inserts = new List<string>();
			inserts.Add(string.Concat(new object[] { "INSERT INTO Features (featureId, featureName, featureType, coins, gems, discount, period, itemIds, shopIds, subcategoryIds, iapPackageIds) VALUES (", feature.featureId, " , \"", Features.SqlText(feature.featureName, "\""), "\" , '", feature.featureType.ToString(), "' , ", feature.coins, " , ", feature.gems, " , ", feature.discount, " , '", Features.SqlText(feature.period, "'"), "' , '", Features.intListToString(feature.itemIds), "' , '", Features.intListToString(feature.shopIds), "' , '", Features.intListToString(feature.subcategoryIds), "' , '", Features.SqlText(Features.stringListToString(feature.iapPackageIds), "'"), "')" }));
			DatabaseManager.SharedManager.UpdateOrInsert(string.Concat("SELECT * FROM Features WHERE featureId = '", feature.featureId, "'"), updates, inserts);
		}
	}

	/// <summary>
	/// Doubling the enclosing quote keeps the value inside one SQL literal; null stays null, and
	/// string.Concat then writes it as empty text.
	/// </summary>
	private static string SqlText(string value, string quote)
	{
		return (value == null ? null : value.Replace(quote, quote + quote));
	}

	/// <summary>
	/// Null or empty input gives an empty list; each part is parsed on its own and unparseable
	/// parts are logged and dropped, so "1,x,3" and "1,,3" both give [1, 3].
	/// </summary>
	public static List<int> stringToIntList(string st)
	{
		List<int> nums = new List<int>();
		if (st == null)
		{
			return nums;
		}
		if (!st.Equals(string.Empty))
		{
			string[] parts = st.Split(',');
			foreach (string part in parts)
			{
				try
				{
					nums.Add(int.Parse(part));
				}
				catch (Exception exception)
				{
					Log.Warning(exception);
				}
			}
		}
		return nums;
	}

	/// <summary>
	/// Parts are kept as they are, spaces and empty parts included: "a,,b" gives ["a", "", "b"].
	/// </summary>
	public static List<string> stringToStringList(string st)
	{
		List<string> strs = new List<string>();
		if (st == null)
		{
			return strs;
		}
		if (!st.Equals(string.Empty))
		{
			string[] parts = st.Split(',');
			foreach (string part in parts)
			{
				try
				{
					strs.Add(part);
				}
				catch (Exception exception)
				{
					Log.Exception(exception);
				}
			}
		}
		return strs;
	}

	/// <summary>
	/// The comma is added only once the result is non-empty, so leading empty strings disappear:
	/// ["", "b"] gives "b"; a value containing a comma splits into two on reload.
	/// </summary>
	public static string stringListToString(List<string> list)
	{
		string result = string.Empty;
		foreach (string value in list)
		{
			if (!result.Equals(string.Empty))
			{
				result = result + ",";
			}
			result = result + value;
		}
		return result;
	}
}

/// <summary>
/// One promotion row; its period string decides, through isRunning, whether the Features lookups
/// see it at all.
/// </summary>
public class Feature
{
	public int featureId;

	public string featureName;

	/// <summary>
	/// Set from a type name in the constructor and written back as the enum name by Features.Save.
	/// </summary>
	public Feature.FEATURETYPE featureType;

	public int coins;

	public int gems;

	public int discount;

	/// <summary>
	/// Two date parts separated by '|': isRunning needs year-month-day with dashes, while
	/// StartDate, EndDate and CalculateRemainSeconds use Convert.ToDateTime.
	/// </summary>
	public string period;

	public List<int> itemIds;

	public List<int> shopIds;

	public List<int> subcategoryIds;

	public List<string> iapPackageIds;

	/// <summary>
	/// Leaves iapPackageIds null; the eleven-argument overload chains here and then sets it.
	/// </summary>
	public Feature(int pFeatureId, string pFeatureName, string pType, int pCoins, int pGems, int pDiscount, string pPeriod, List<int> pItemIds, List<int> pShopIds, List<int> pSubcategoryIds)
	{
		this.featureId = pFeatureId;
		this.featureName = pFeatureName;
		// Save writes the enum's own name, which TryParse reads back; the lower-case names are
		// matched below. A string that neither reads leaves featureType at ITEM, the enum's
		// default. A null pType throws.
		Enum.TryParse(pType, out this.featureType);
		// These checks run after TryParse and overwrite its result; "subcategories" is the plural
		// form mapped to SUBCATEGORY.
		if (pType.Equals("item"))
		{
			this.featureType = Feature.FEATURETYPE.ITEM;
		}
		else if (pType.Equals("shop"))
		{
			this.featureType = Feature.FEATURETYPE.SHOP;
		}
		else if (pType.Equals("subcategories"))
		{
			this.featureType = Feature.FEATURETYPE.SUBCATEGORY;
		}
		else if (pType.Equals("iap"))
		{
			this.featureType = Feature.FEATURETYPE.IAP;
		}
		else if (pType.Equals("shopsubcat"))
		{
			this.featureType = Feature.FEATURETYPE.SHOPSUBCAT;
		}
		this.coins = pCoins;
		this.gems = pGems;
		this.discount = pDiscount;
		this.period = pPeriod;
		this.itemIds = pItemIds;
		this.shopIds = pShopIds;
		this.subcategoryIds = pSubcategoryIds;
	}

	public Feature(int pFeatureId, string pFeatureName, string pType, int pCoins, int pGems, int pDiscount, string pPeriod, List<int> pItemIds, List<int> pShopIds, List<int> pSubcategoryIds, List<string> pIAPPackageIds) : this(pFeatureId, pFeatureName, pType, pCoins, pGems, pDiscount, pPeriod, pItemIds, pShopIds, pSubcategoryIds)
	{
		this.iapPackageIds = pIAPPackageIds;
	}

	/// <summary>
	/// Returns a TimeSpan, negative once the end has passed; the end part is parsed in the current
	/// culture and compared with UtcNow, and a period without '|' throws.
	/// </summary>
	public TimeSpan CalculateRemainSeconds()
	{
		string[] parts = this.period.Split('|');
		DateTime endDate = Convert.ToDateTime(parts[1]);
		DateTime utcNow = DateTime.UtcNow;
		return endDate - utcNow;
	}

	/// <summary>
	/// Both dates are taken at midnight, so the end day itself is excluded. Each difference is
	/// truncated to whole seconds and must exceed 0, so during the first second after start, and
	/// within the last second before end, this returns false.
	/// </summary>
	public bool isRunning()
	{
		string[] parts = this.period.Split('|');
		string[] startParts = parts[0].Split('-');
		string[] endParts = parts[1].Split('-');
		DateTime start = new DateTime(int.Parse(startParts[0]), int.Parse(startParts[1]), int.Parse(startParts[2]), 0, 0, 0);
		DateTime end = new DateTime(int.Parse(endParts[0]), int.Parse(endParts[1]), int.Parse(endParts[2]), 0, 0, 0);
		DateTime utcNow = DateTime.UtcNow;
		TimeSpan sinceStart = utcNow - start;
		TimeSpan untilEnd = end - utcNow;
		return (int)sinceStart.TotalSeconds > 0 && (int)untilEnd.TotalSeconds > 0;
	}

	/// <summary>
	/// Unlike isRunning, this keeps any time of day written in the period and depends on the
	/// current culture's date format.
	/// </summary>
	public DateTime StartDate
	{
		get
		{
			string[] parts = this.period.Split('|');
			return Convert.ToDateTime(parts[0]);
		}
	}

	public DateTime EndDate
	{
		get
		{
			string[] parts = this.period.Split('|');
			return Convert.ToDateTime(parts[1]);
		}
	}

	/// <summary>
	/// Save writes these names via ToString and TryParse reads them back, so renaming a member
	/// changes both the stored text and what Load accepts.
	/// </summary>
	public enum FEATURETYPE
	{
		ITEM,
		SHOP,
		SUBCATEGORY,
		SHOPSUBCAT,
		IAP
	}
}
