/*
 * Turns one DLC download, given as nested Hashtables of records, into typed game records, checks
 * them, and merges them into the game's shared stores. The usual order is: construct with the raw
 * tables, run ConvertToList or ConvertToListInside to fill the typed lists, call CheckValidity,
 * then call Commit. CommitAppUpdate is a separate path that runs a bundled SQL script instead of
 * merging the lists. Every numeric field goes through TryToParse, which turns a missing or
 * unparsable value into the sentinel invalidCode, and CheckValidity rejects any record that
 * carries that sentinel in a required field. Cross-references are resolved against the global
 * stores, this config and every config in DLCConfigs.allDlcConfigs; both commit paths end by
 * setting the global DLC version to dlcId, saving the player and logging an analytics event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one DLC's raw tables alongside the typed lists built from them; the lists start empty and
/// only ConvertToListInside fills them.
/// </summary>
public class DLCConfig
{
    /// <summary>
    /// Both commit paths copy this into Globals.currentDLCVersion and Globals.apparentDLCVersion,
    /// and CommitAppUpdate uses it to name its query file, so 12 loads dlc_queryfile_12.
    /// </summary>
    public int dlcId;
    public string dlcVersion = string.Empty;
    public string dlcContent = string.Empty;
    public bool isAppUpdate;
    public int dlcLevel;

    /// <summary>
    /// Raw input tables. Conversion reads only their Values, so the outer keys are ignored. Each
    /// value must itself be a Hashtable, or the foreach cast throws InvalidCastException. A null
    /// table is skipped.
    /// </summary>
    public Hashtable itemsHT;   
    public Hashtable rewardsHT;
    public Hashtable jobsHT;
    public Hashtable itemConflictsHT;
    public Hashtable shopsHT;
    public Hashtable boyfriendsHT;
    public Hashtable packagesHT;
    
    /// <summary>
    /// Typed results. ConvertToListInside appends to these lists and nothing here clears them, so
    /// converting twice doubles every record.
    /// </summary>
    public List<Item> items = new List<Item>();
    public List<Reward> rewards = new List<Reward> ();
    public List<Job> jobs = new List<Job> ();
    public List<ItemConflictDB> itemConflictDBs = new List<ItemConflictDB>();
    public List<Shop> shops = new List<Shop> ();
    public List<Boyfriend> boyfriends = new List<Boyfriend> ();
    public List<DLCPackage> packages = new List<DLCPackage> ();
    
	/// <summary>
	/// Sentinel for a missing or unparsable number. TryToParse returns it and CheckValidity tests
	/// for it. A source value that is literally -99999999 cannot be told apart from a failed parse.
	/// </summary>
	private int invalidCode = -99999999;

    /// <summary>
    /// Leaves every raw table null, so conversion adds nothing and the lists stay empty unless they
    /// are filled directly.
    /// </summary>
    public DLCConfig ()
    {

    }

    /// <summary>
    /// Keeps references to the given tables without reading them; parsing waits until conversion
    /// runs. Any table may be null, and that record kind is then skipped.
    /// </summary>
    public DLCConfig (int pDlcId, string pDlcVersion, Hashtable pItemsHT, Hashtable pRewardsHT, Hashtable pJobsHT, Hashtable pItemConflictsHT, Hashtable pShopsHT, Hashtable pBoyfriendsHT, Hashtable pPackagesHT)
    {
        dlcId = pDlcId;
        dlcVersion = pDlcVersion;

        itemsHT = pItemsHT;
        rewardsHT = pRewardsHT;
        jobsHT = pJobsHT;
        itemConflictsHT = pItemConflictsHT;
        shopsHT = pShopsHT;
        boyfriendsHT = pBoyfriendsHT;
        packagesHT = pPackagesHT;
    }

    /// <summary>
    /// Coroutine wrapper. All conversion happens synchronously on the first MoveNext. It then
    /// yields once, so a caller running it as a Unity coroutine resumes on the next frame.
    /// </summary>
    public IEnumerator ConvertToList ()
    {
        ConvertToListInside ();
        yield return null;
    }

    /// <summary>
    /// Builds one typed record per entry of each raw table, in the order Hashtable.Values returns,
    /// which is neither insertion nor key order. Text fields fall back to an empty string when
    /// absent, and numbers go through TryToParse so bad input becomes invalidCode instead of
    /// throwing. Some keys are read with a bare ToString and must be present: an item's or
    /// package's dlcId, a reward's skills, and a conflict's conflictType and conflictAction. If one
    /// is missing, a NullReferenceException ends the method and leaves the lists partly filled.
    /// </summary>
    public void ConvertToListInside ()
    {
        if (itemsHT != null)
        {
            ArrayList arrItem = new ArrayList (itemsHT.Values);
            foreach (Hashtable itemHT in arrItem)
            {
                // A missing or non-numeric itemId yields invalidCode, which CheckValidity rejects.
                Item newItem = new Item (TryToParse (itemHT ["itemId"]));
                newItem.itemName = itemHT ["itemName"] == null ? string.Empty : itemHT ["itemName"].ToString ();
                // Only the exact lowercase string "true" makes the item visible. "True", "1" or a
                // missing key all give false.
                newItem.visibility = (itemHT ["visibility"] == null ? 0 : (itemHT ["visibility"].ToString ().Equals ("true") ? 1 : 0)) == 1;
                newItem.subCategoryId = TryToParse (itemHT ["subcategoryId"]);
                // brandId and featureId default to 0 when absent. A missing price, gems or
                // requiredLevel instead becomes invalidCode and fails validation.
                newItem.brandId = itemHT ["brandId"] == null ? 0 : TryToParse (itemHT ["brandId"]);
                newItem.price = TryToParse (itemHT ["price"]);
                newItem.gems = TryToParse (itemHT ["gems"]);
                newItem.requiredLevel = TryToParse (itemHT ["requiredLevel"]);
                newItem.featureId = itemHT ["featureId"] == null ? 0 : TryToParse (itemHT ["featureId"]);
                // charisma must have exactly two comma-separated parts. "12,5" gives sexy 12 and
                // lively 5, while "12" or "1,2,3" set both to invalidCode, so the item fails
                // CheckValidity.
                if (itemHT ["charisma"] != null && itemHT ["charisma"].ToString ().Split (new char[] { ',' }).Length == 2)
                {
                    newItem.sexy = TryToParse (itemHT ["charisma"].ToString ().Split (new char[] { ',' }) [0]);
                    newItem.lively = TryToParse (itemHT ["charisma"].ToString ().Split (new char[] { ',' }) [1]);
                }
                else
                {
                    newItem.sexy = invalidCode;
                    newItem.lively = invalidCode;
                }
                // DLC items always start with rewardId -1; the table is not consulted for it.
                newItem.rewardId = -1;
                newItem.dlcId = TryToParse (itemHT ["dlcId"].ToString ());
                newItem.meta = itemHT ["meta"] == null ? string.Empty : itemHT ["meta"].ToString ();
                newItem.texMeta = itemHT ["texMeta"] == null ? string.Empty : itemHT ["texMeta"].ToString ();
                newItem.colorMeta = itemHT ["colorMeta"] == null ? string.Empty : itemHT["colorMeta"].ToString ();

                // itemPackages must be a Hashtable of package Hashtables. Each entry that has both
                // hashValue and url adds one hash and one url at the same index, so md5Hashs and
                // bundleUrls stay parallel. An entry missing either field is dropped from both
                // lists.
                if (itemHT ["itemPackages"] != null)
                {
                    ArrayList arrPackage = new ArrayList (((Hashtable)itemHT ["itemPackages"]).Values);
                    foreach (Hashtable packageHT in arrPackage)
                    {
                        if (packageHT ["hashValue"] != null && packageHT ["url"] != null)
                        {
                            newItem.md5Hashs.Add(packageHT ["hashValue"].ToString ());
                            // Every backslash is removed, so an escaped path such as a\/b becomes
                            // a/b.
                            newItem.bundleUrls.Add (packageHT ["url"].ToString ().Replace ("\\", string.Empty));
                        }
                    }
                }

                newItem.iconUrl = itemHT ["iconURL"] == null ? string.Empty : itemHT ["iconURL"].ToString ();
                newItem.textureUrl = itemHT ["textureURL"] == null ? string.Empty : itemHT ["textureURL"].ToString ();

                items.Add (newItem);
            }
        }

        if (rewardsHT != null)
        {
            ArrayList arrReward = new ArrayList (rewardsHT.Values);
            foreach (Hashtable rewardHT in arrReward)
            {				
                // Numeric reward fields all parse to ints. itemIds stays as the raw comma string
                // and is split only in CheckValidity.
                Reward newReward = new Reward (TryToParse (rewardHT["rewardId"]));

                newReward.remainder = TryToParse (rewardHT["remainder"]);
                newReward.coins = TryToParse (rewardHT["coins"]);
                newReward.gems = TryToParse (rewardHT["gems"]);
                newReward.exp = TryToParse (rewardHT["exp"]);
                newReward.energy = TryToParse (rewardHT["energy"]);
                newReward.itemIds = rewardHT["itemIds"] == null ? string.Empty : rewardHT["itemIds"].ToString ();
                // skills is read without a null test, so a reward row must carry that key.
                newReward.skills = new Skill (rewardHT["skills"].ToString ());

                rewards.Add (newReward);				
            }			
        }

        if (jobsHT != null)
        {
            ArrayList arrJob = new ArrayList (jobsHT.Values);
            foreach (Hashtable jobHT in arrJob)
            {				
                // visibleForSkill, title and description default to empty strings. CheckValidity
                // requires only visibleForSkill to be non-empty.
                Job newJob = new Job (TryToParse (jobHT["jobId"]));

                newJob.sortOrder = TryToParse (jobHT["sortOrder"]);
                newJob.levelRequired = TryToParse (jobHT["levelRequired"]);
                newJob.expireTime = TryToParse (jobHT["expireTime"]);
                newJob.visibleForSkill = jobHT["visibleForSkill"] == null ? string.Empty : jobHT["visibleForSkill"].ToString ();
                newJob.title = jobHT["title"] == null ? string.Empty : jobHT["title"].ToString ();
                newJob.description = jobHT["description"] == null ? string.Empty : jobHT["description"].ToString ();
                newJob.timeRequired = TryToParse (jobHT["timeRequired"]);
                newJob.timeLeft = TryToParse (jobHT["timeLeft"]);
                newJob.gemsToFinish = TryToParse (jobHT["gemsToFinish"]);
                newJob.rewardId = TryToParse (jobHT["rewardId"]);
                newJob.activityId = TryToParse (jobHT["activityId"]);				

                jobs.Add (newJob);
            }			
        }

        if (itemConflictsHT != null)
        {
            ArrayList arrConflicts = new ArrayList (itemConflictsHT.Values);
            foreach (Hashtable itemConflictHT in arrConflicts)
            {
                // conflictId1 and conflictId2 are item ids or subcategory ids depending on
                // conflictType; CheckValidity decides which kind each must be.
                int attacker = TryToParse (itemConflictHT["conflictId1"]);
                int defender = TryToParse (itemConflictHT["conflictId2"]);
                ItemConflicts.ConflictType conflictType = ItemConflicts.ConflictType.NULL;
                ItemConflicts.ConflictAction conflictAction = ItemConflicts.ConflictAction.NULL;
                // Enum.IsDefined with a string matches member names exactly and case-sensitively.
                // An unknown name, a differently cased name or a numeric string leaves the value
                // NULL, which CheckValidity rejects. Checking first also keeps Enum.Parse from
                // throwing.
                if (Enum.IsDefined (typeof(ItemConflicts.ConflictType), itemConflictHT["conflictType"].ToString ()))
                {
                    conflictType = (ItemConflicts.ConflictType)Enum.Parse (typeof(ItemConflicts.ConflictType), itemConflictHT["conflictType"].ToString ());
                }

                if (Enum.IsDefined (typeof(ItemConflicts.ConflictAction), itemConflictHT["conflictAction"].ToString ()))
                {
                    conflictAction = (ItemConflicts.ConflictAction)Enum.Parse (typeof(ItemConflicts.ConflictAction), itemConflictHT["conflictAction"].ToString ());
                }

                itemConflictDBs.Add (new ItemConflictDB (attacker, defender, conflictType, conflictAction));
            }
        }

        if (shopsHT != null)
        {
            ArrayList arrShops = new ArrayList (shopsHT.Values);
            foreach (Hashtable shopHT in arrShops)
            {
                // items is a comma list, so "3,7,9" gives [3,7,9]. An empty piece, as in "3,,9",
                // is kept as invalidCode, and IsValidItemId later rejects it. When the key is
                // absent, itemIds keeps whatever the Shop constructor set.
                Shop newShop = new Shop (TryToParse (shopHT ["shopId"]));
                if (shopHT ["items"] != null)
                {
                    List<int> tempIds = new List<int> ();
                    foreach (string itemId in shopHT ["items"].ToString ().Split (new char[] { ',' }))
                    {
                        tempIds.Add (TryToParse (itemId));
                    }
                    newShop.itemIds = tempIds;
                }

                shops.Add (newShop);
            }
        }

        if (boyfriendsHT != null)
        {
            ArrayList arrBoyfriends = new ArrayList (boyfriendsHT.Values);
            foreach (Hashtable boyfriendHT in arrBoyfriends)
            {
                // Some table keys differ from field names: boyfriendTitle feeds title and
                // flirtExpMax feeds maxFlirtExp.
                Boyfriend newBoyfriend = new Boyfriend(TryToParse(boyfriendHT["boyfriendId"]));

                newBoyfriend.boyfriendName = boyfriendHT["boyfriendName"] == null ? string.Empty : boyfriendHT["boyfriendName"].ToString();
                newBoyfriend.title = boyfriendHT["boyfriendTitle"] == null ? string.Empty : boyfriendHT["boyfriendTitle"].ToString();
                newBoyfriend.meta = boyfriendHT["meta"] == null ? string.Empty : boyfriendHT["meta"].ToString();
                newBoyfriend.flirtExp = TryToParse(boyfriendHT["flirtExp"]);
                newBoyfriend.maxFlirtExp = TryToParse(boyfriendHT["flirtExpMax"]);
                newBoyfriend.charismaRequired = TryToParse(boyfriendHT["charismaRequired"]);
                newBoyfriend.rewardTimer = TryToParse(boyfriendHT["rewardTimer"]);
                newBoyfriend.meshName = boyfriendHT["meshName"] == null ? string.Empty : boyfriendHT["meshName"].ToString();
                newBoyfriend.dlcId = TryToParse(boyfriendHT["dlcId"]);
                newBoyfriend.iconURL = boyfriendHT["iconURL"] == null ? string.Empty : boyfriendHT["iconURL"].ToString();

                // Only one bundle is kept. Each usable package overwrites md5Hash and bundleUrl,
                // so with several entries the last one in Values order wins.
                if (boyfriendHT["boyfriendPackages"] != null)
                {
                    ArrayList arrPackage = new ArrayList (((Hashtable)boyfriendHT["boyfriendPackages"]).Values);
                    foreach (Hashtable packageHT in arrPackage)
                    {
                        if (packageHT ["hashValue"] != null && packageHT ["url"] != null)
                        {
                            newBoyfriend.md5Hash = packageHT ["hashValue"].ToString ();
                            newBoyfriend.bundleUrl = packageHT ["url"].ToString ().Replace ("\\", string.Empty);
                        }
                    }
                }

                // Each list from here on starts empty and keeps only pieces that parse, so
                // "10,,20" yields [10,20]. Most of these lists must hold exactly three entries in
                // CheckValidity, so a dropped piece fails validation rather than leaving a gap.
                newBoyfriend.flirtCost = new List<int> ();
                if (boyfriendHT["flirtCost"] != null)
                {
                    foreach (string flirtCost in boyfriendHT["flirtCost"].ToString().Split(new char[] { ',' }))
                    {
                        // TryToParse runs twice per piece, once to test and once to store; both
                        // calls return the same value.
                        if (TryToParse (flirtCost) != invalidCode)
                        {
                            newBoyfriend.flirtCost.Add (TryToParse (flirtCost));
                        }
                    }
                }

                newBoyfriend.flirtRepeat = new List<int> ();
                if (boyfriendHT["flirtRepeat"] != null)
                {
                    foreach (string flirtRepeat in boyfriendHT["flirtRepeat"].ToString().Split(new char[] { ',' }))
                    {
                        if (TryToParse (flirtRepeat) != invalidCode)
                        {
                            newBoyfriend.flirtRepeat.Add (TryToParse (flirtRepeat));
                        }
                    }
                }

                newBoyfriend.instantGiftCost = new List<int> ();
                if (boyfriendHT["instantGiftCost"] != null)
                {
                    foreach (string instantGiftCost in boyfriendHT["instantGiftCost"].ToString().Split(new char[] { ',' }))
                    {
                        if (TryToParse (instantGiftCost) != invalidCode)
                        {
                            newBoyfriend.instantGiftCost.Add (TryToParse (instantGiftCost));
                        }
                    }
                }

                // location only needs at least one entry to pass validation, unlike the
                // three-entry lists around it.
                newBoyfriend.location = new List<int> ();
                if (boyfriendHT["location"] != null)
                {
                    foreach (string location in boyfriendHT["location"].ToString().Split(new char[] { ',' }))
                    {
                        if (TryToParse (location) != invalidCode)
                        {
                            newBoyfriend.location.Add (TryToParse (location));
                        }
                    }
                }

                newBoyfriend.rewardIds = new List<int> ();
                if (boyfriendHT["rewardIds"] != null)
                {
                    foreach (string rewardId in boyfriendHT["rewardIds"].ToString().Split(new char[] { ',' }))
                    {
                        if (TryToParse (rewardId) != invalidCode)
                        {
                            newBoyfriend.rewardIds.Add (TryToParse (rewardId));
                        }
                    }
                }

                newBoyfriend.rewardClaimed = new List<int> ();
                if (boyfriendHT["rewardClaimed"] != null)
                {
                    foreach (string rewardClaimed in boyfriendHT["rewardClaimed"].ToString().Split(new char[] { ',' }))
                    {
                        if (TryToParse (rewardClaimed) != invalidCode)
                        {
                            newBoyfriend.rewardClaimed.Add (TryToParse (rewardClaimed));
                        }
                    }
                }

                boyfriends.Add (newBoyfriend);
            }
        }

        if (packagesHT != null)
        {
            ArrayList arrPackages = new ArrayList (packagesHT.Values);
            foreach (Hashtable packageHT in arrPackages)
            {
                // The package id comes from the itemPackageId key. Text fields default to empty
                // strings, and CheckValidity rejects any empty one.
                DLCPackage newPackage = new DLCPackage(TryToParse(packageHT["itemPackageId"]));
                newPackage.platform = packageHT["platform"] == null ? string.Empty : packageHT["platform"].ToString();
                newPackage.hashValue = packageHT["hashValue"] == null ? string.Empty : packageHT["hashValue"].ToString();
                newPackage.url = packageHT["url"] == null ? string.Empty : packageHT["url"].ToString();
                newPackage.dlcId = TryToParse(packageHT["dlcId"].ToString());

                packages.Add (newPackage);
            }
        }
    }

    /// <summary>
    /// Looks the id up in the global Items store, then in this config's items, then in each config
    /// in DLCConfigs.allDlcConfigs, and returns true on the first hit. This lets a reward, shop or
    /// conflict refer to an item brought by the same or another loaded DLC before anything is
    /// committed. invalidCode is rejected up front so a failed parse never matches.
    /// </summary>
    private bool IsValidItemId (int id)
    {
        if (id == invalidCode)
        {
            return false;
        }

        if (Items.getItem(id) != null)
        {
            return true;
        }

        foreach (Item item in items)
        {
            if (item.itemId == id)
            {
                return true;
            }
        }

        foreach (DLCConfig config in DLCConfigs.allDlcConfigs)
        {
            foreach (Item item in config.items)
            {
                if (item.itemId == id)
                {
                    return true;
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Same three-step search as IsValidItemId, applied to rewards: Rewards.getReward first, then
    /// this config's rewards, then every loaded DLC config.
    /// </summary>
    private bool IsValidRewardId (int id)
    {
        if (id == invalidCode)
        {
            return false;
        }

        if (Rewards.getReward(id) != null)
        {
            return true;
        }
        
        foreach (Reward reward in rewards)
        {
            if (reward.rewardId == id)
            {
                return true;
            }
        }

        foreach (DLCConfig config in DLCConfigs.allDlcConfigs)
        {
            foreach (Reward reward in config.rewards)
            {
                if (reward.rewardId == id)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false at the first bad record and true only if every record passes. It checks items,
    /// rewards, jobs, conflicts, shops, boyfriends and packages in that order. It reads only the
    /// typed lists, so it must run after conversion. With all lists empty it returns true.
    /// </summary>
    public bool CheckValidity ()
    {	
        // Each section logs a header before its loop, and most failures return without logging, so
        // the last header in the debug log marks the section that failed.
        Log.Debug ("DLC Config: check Items");
        foreach (Item item in items)
        {
            if (item.itemId == invalidCode)
            {
                return false;
            }

            if (item.itemName.Equals (string.Empty))
            {
                return false;
            }
            
            //Check SubcategoryId
            if (ItemSubcategories.getSubcategory (item.subCategoryId) == null)
            {
                return false;
            }				

            if (item.price == invalidCode)
            {
                return false;
            }

            if (item.gems == invalidCode)
            {
                return false;
            }

            if (item.requiredLevel == invalidCode)
            {
                return false;
            }

            if (item.featureId == invalidCode)
            {
                return false;
            }

            if (item.sexy == invalidCode)
            {
                return false;
            }

            if (item.lively == invalidCode)
            {
                return false;
            }		

            if (item.dlcId == invalidCode)
            {
                return false;
            }
        }
        
        Log.Debug ("DLC Config: check Rewards");
        foreach (Reward reward in rewards)
        {
            if (reward.rewardId == invalidCode)
            {
                return false;
            }

            if (reward.remainder == invalidCode)
            {
                return false;
            }

            if (reward.coins == invalidCode)
            {
                return false;
            }

            if (reward.gems == invalidCode)
            {
                return false;
            }

            if (reward.exp == invalidCode)
            {
                return false;
            }

            if (reward.energy == invalidCode)
            {
                return false;
            }

            // An empty itemIds means the reward grants no items. Otherwise every comma piece must
            // parse and resolve: "5,6" needs both ids known, and "5," fails on its empty trailing
            // piece.
            if (!reward.itemIds.Equals (string.Empty))
            {
                string[] itemIds = reward.itemIds.Split (new char[] {','});

                foreach (string itemId in itemIds)
                {
                    if (!IsValidItemId (TryToParse (itemId)))
                    {
                        return false;
                    }
                }
            }
        }
        
        Log.Debug ("DLC Config: check Jobs");
        foreach (Job job in jobs)
        {
            if (job.sortOrder == invalidCode)
            {
                return false;
            }

            if (job.levelRequired == invalidCode)
            {
                return false;
            }

            if (job.expireTime == invalidCode)
            {
                return false;
            }

            if (job.visibleForSkill.Equals (string.Empty))
            {
                return false;
            }

            if (job.timeRequired == invalidCode)
            {
                return false;
            }

            if (job.timeLeft == invalidCode)
            {
                return false;
            }

            if (job.gemsToFinish == invalidCode)
            {
                return false;
            }

            // The job's reward must already exist globally or in a loaded DLC config; invalidCode
            // also fails here.
            if (!IsValidRewardId (job.rewardId))
            {
                return false;
            }

            if (job.activityId == invalidCode)
            {
                return false;
            }			
        }
        
        Log.Debug ("DLC Config: check ItemConflicts");
        foreach (ItemConflictDB itemConflict in itemConflictDBs)
        {
            // An unknown type or action was left as NULL during conversion and fails here.
            if (itemConflict.action.Equals (ItemConflicts.ConflictAction.NULL) || itemConflict.conflictType.Equals (ItemConflicts.ConflictType.NULL))
            {
                return false;
            }

            if (itemConflict.conflictType.Equals (ItemConflicts.ConflictType.S2S))
            {
                if (ItemSubcategories.getSubcategory (itemConflict.attacker) == null 
                    || ItemSubcategories.getSubcategory (itemConflict.defenser) == null)
                {
                    Log.Debug ("DLC Config subcat/subcat id is null: " + itemConflict.attacker + " " + itemConflict.defenser);
                    return false;
                }
            }

            if (itemConflict.conflictType.Equals (ItemConflicts.ConflictType.S2I))
            {
                if (ItemSubcategories.getSubcategory (itemConflict.attacker) == null
                    || !IsValidItemId (itemConflict.defenser))
                {
                    Log.Debug ("DLC Config subcat/itemId id is null: " + itemConflict.attacker + " " + itemConflict.defenser);
                    return false;
                }
            }

            if (itemConflict.conflictType.Equals (ItemConflicts.ConflictType.I2S))
            {
                if (!IsValidItemId (itemConflict.attacker)
                    || ItemSubcategories.getSubcategory (itemConflict.defenser) == null)
                {
                    Log.Debug ("DLC Config item/subcat id is null: " + itemConflict.attacker + " " + itemConflict.defenser);
                    return false;
                }
            }

            if (itemConflict.conflictType.Equals (ItemConflicts.ConflictType.I2I))
            {
                if (!IsValidItemId (itemConflict.attacker)
                    || !IsValidItemId (itemConflict.defenser))
                {
                    Log.Debug ("DLC Config item id is null: " + itemConflict.attacker + " " + itemConflict.defenser);
                    return false;
                }
            }
        }
        
        Log.Debug ("DLC Config: check Shops");
        foreach (Shop shop in shops)
        {
            if (shop.shopId == invalidCode)
            {
                return false;
            }
            // Every listed item id must resolve; a shop with an empty itemIds list passes.
            if (shop.itemIds.Count > 0)
            {
                foreach (int itemId in shop.itemIds)
                {
                    if (!IsValidItemId (itemId))
                    {
                        Log.Debug ("DLC Config: shop's itemId is null: " + itemId);
                        return false;
                    }
                }
            }
        }
        
        Log.Debug ("DLC Config: check Boyfriends");
        foreach (Boyfriend boyfriend in boyfriends)
        {
            if (boyfriend.boyfriendId == invalidCode)
            {
                return false;
            }

            if (boyfriend.boyfriendName.Equals (string.Empty))
            {
                return false;
            }

            if (boyfriend.flirtExp == invalidCode)
            {
                return false;
            }

            if (boyfriend.maxFlirtExp == invalidCode)
            {
                return false;
            }

            if (boyfriend.charismaRequired == invalidCode)
            {
                return false;
            }

            if (boyfriend.rewardTimer == invalidCode)
            {
                return false;
            }

            if (boyfriend.meshName.Equals (string.Empty))
            {
                return false;
            }

            if (boyfriend.dlcId == invalidCode)
            {
                return false;
            }

            // flirtCost, flirtRepeat, instantGiftCost, rewardIds and rewardClaimed must each hold
            // exactly three parsed numbers, while location needs at least one.
            if (boyfriend.flirtCost.Count != 3)			
            {
                return false;
            }

            if (boyfriend.flirtRepeat.Count != 3)			
            {
                return false;
            }

            if (boyfriend.instantGiftCost.Count != 3)			
            {
                return false;
            }

            if (boyfriend.location.Count <= 0)			
            {
                return false;
            }

            if (boyfriend.rewardIds.Count != 3)			
            {
                return false;
            }

            // The count test above already guarantees three entries, so each of the three reward
            // ids must resolve.
            if (boyfriend.rewardIds.Count > 0)
            {
                foreach (int rewardId in boyfriend.rewardIds)
                {
                    if (!IsValidRewardId (rewardId))
                    {
                        Log.Debug ("DLC Config boyfriend's reward is null: " + rewardId);
                        return false;
                    }
                }
            }

            if (boyfriend.rewardClaimed.Count != 3)			
            {
                return false;
            }			
        }
        
        Log.Debug ("DLC Config Check Packages");
        // Packages need all three text fields non-empty and both ids parsed.
        foreach (DLCPackage package in packages)
        {
            if (package.packageId == invalidCode)
            {
                return false;
            }

            if (package.platform.Equals (string.Empty))
            {
                return false;
            }

            if (package.hashValue.Equals (string.Empty))
            {
                return false;
            }

            if (package.url.Equals (string.Empty))
            {
                return false;
            }

            if (package.dlcId == invalidCode)
            {
                return false;
            }
        }
        
        return true;
    }
    
    /// <summary>
    /// Applies a SQL script shipped in Resources instead of merging the parsed lists. It loads the
    /// TextAsset at DLC Query/dlc_queryfile_&lt;dlcId&gt;; if none exists, nothing changes, not
    /// even the version. A non-empty script runs inside one transaction, and the version moves only
    /// after COMMIT. An empty script moves the version straight away.
    /// </summary>
    public void CommitAppUpdate ()
    {
        string relativeFileName = "dlc_queryfile_" + dlcId;
        TextAsset textAsset = Resources.Load ("DLC Query/" + relativeFileName) as TextAsset;
        if (textAsset != null)
        {
            string queryfile = textAsset.text;
            Log.Debug ("what have i loaded?" + queryfile);
            if (queryfile != null && !queryfile.Equals (string.Empty))
            {
                // The script is split on every ';', so it must not contain ';' inside a string
                // literal. Text after the last ';' also becomes a statement of its own.
                string[] queries = queryfile.Split (new char[] { ';' });

                bool commitSuccess = false;
                SQLiteQuery updateQuery = null;
                
                // BEGIN, every statement and COMMIT run on the shared DatabaseManager connection,
                // so a failure anywhere rolls back every statement of this script.
                try {
                    updateQuery = new SQLiteQuery (DatabaseManager.SharedManager.db, "BEGIN TRANSACTION");
                    updateQuery.Step ();
                    updateQuery.Release ();
                    // Clearing the reference after each Release keeps the catch block from
                    // releasing a statement a second time.
                    updateQuery = null;
                    
                    foreach (string query in queries) {
                        Log.Debug("DLC queries: " + query);
                        // Newlines become spaces, so tokens separated only by a line break stay apart.
                        updateQuery = new SQLiteQuery (DatabaseManager.SharedManager.db, query.Replace("\n", " "));
                        updateQuery.Step ();
                        updateQuery.Release ();		
                        updateQuery = null;
                    }	
                    
                    updateQuery = new SQLiteQuery (DatabaseManager.SharedManager.db, "COMMIT");
                    updateQuery.Step ();
                    updateQuery.Release ();				
                    // Set only once COMMIT has stepped without throwing.
                    commitSuccess = true;
                } catch (Exception e) {
                    //	Rollback yah'; the failing statement is released first.
                    commitSuccess = false;
                    Log.Debug ("ROLLLLLBACK: " + e.Message);
                    if (updateQuery != null)
                        updateQuery.Release ();
                    // ROLLBACK runs outside any try, so an exception here propagates to the
                    // caller.
                    updateQuery = new SQLiteQuery (DatabaseManager.SharedManager.db, "ROLLBACK");
                    updateQuery.Step ();
                    updateQuery.Release ();
                }
                
                // After a rollback, the versions, the player save and the event are all left
                // untouched.
                if (commitSuccess)
                {
                    // Supposed to show message, theres no popups here
                    string message = Language.Get ("dlc_committing");
                    // Same finishing steps as Commit: both version globals become dlcId, the
                    // player is saved, and a DLC_State event is logged with Success set to
                    // New_<dlcId>, for example New_12.
                    Globals.currentDLCVersion = dlcId;
                    Globals.apparentDLCVersion = dlcId;
                    
                    Globals.mainPlayer.Save ();
                    Log.Warning ("AFTER APP UPDATE, NOW DLC IS : " + dlcId);

                    Hashtable logEvent = new Hashtable();
                    logEvent["Success"] = "New_" + dlcId;
                    MunerisManager.SharedManager.LogFlurryEventWithParams(MunerisManager.FlurryEvent.DLC_State, logEvent);	
                }
            }
            else
            {
                // Supposed to show message, theres no popups here
                string message = Language.Get ("dlc_committing");
                // An empty script still counts as applied, so the version moves to dlcId with no
                // database change.
                Globals.currentDLCVersion = dlcId;
                Globals.apparentDLCVersion = dlcId;
                
                Globals.mainPlayer.Save ();
                Log.Warning ("AFTER APP UPDATE, NOW DLC IS : " + dlcId);

                Hashtable logEvent = new Hashtable();
                logEvent["Success"] = "New_" + dlcId;
                MunerisManager.SharedManager.LogFlurryEventWithParams(MunerisManager.FlurryEvent.DLC_State, logEvent);	
            }
        }
    }

    /// <summary>
    /// Merges each typed list into its global store by replacing the entry with the same key, or
    /// appending when there is none, and then saves that store. Items are merged before shops
    /// because shop items are resolved through Items.getItem, which must already see the new items.
    /// It does not call CheckValidity itself, so the caller must check first.
    /// </summary>
    public void Commit ()
    {	
        if (items != null)
        {
            Log.Debug ("DLCConfig - Commit: Start Save Items");
            foreach (Item newItem in items)
            {
                // Replacement removes the old entry and appends the new one, so a replaced item
                // moves to the end of Items.allItems.
                Item oldItem = Items.getItem (newItem.itemId);
                if (oldItem != null)						
                {
                    Items.allItems.Remove (oldItem);
                    Items.allItems.Add (newItem);
                }
                else
                {
                    Items.allItems.Add (newItem);
                }
            }
            Items.Save ();
            Log.Debug ("DLCConfig - Commit: Saved Items");
        }
        
        if (rewards != null)
        {
            Log.Debug ("DLCConfig - Commit: Start Save Rewards");
            foreach (Reward newReward in rewards)
            {
                Reward oldReward = Rewards.getReward (newReward.rewardId);
                if (oldReward != null)						
                {
                    Rewards.rewardsList.Remove (oldReward);
                    Rewards.rewardsList.Add (newReward);
                }
                else
                {
                    Rewards.rewardsList.Add (newReward);
                }
            }
            Rewards.Save ();
            Log.Debug ("DLCConfig - Commit: Saved Rewards");
        }
        
        if (jobs != null)
        {
            Log.Debug ("DLCConfig - Commit: Start Save Jobs");
            foreach (Job newJob in jobs)
            {
                // The existing job is found by passing the new job's activityId to Jobs.getJob,
                // and that entry is swapped for the new job.
                Job oldJob = Jobs.getJob (newJob.activityId);
                if (oldJob != null)						
                {
                    Jobs.jobsList.Remove (oldJob);
                    Jobs.jobsList.Add (newJob);
                }
                else
                {
                    Jobs.jobsList.Add (newJob);
                }
            }
            Jobs.Save ();
            Log.Debug ("DLCConfig - Commit: Saved Jobs");
        }
        
        if (itemConflictDBs != null)
        {
            Log.Debug ("DLCConfig - Commit: Start Save ItemConfict");
            foreach (ItemConflictDB newItemConflictDB in itemConflictDBs)
            {
                // Conflicts are matched on both ids plus the type, so the same pair with a
                // different type adds a new entry.
                ItemConflictDB oldItemConflictDB = ItemConflicts.getConflictDB (newItemConflictDB.attacker, newItemConflictDB.defenser, newItemConflictDB.conflictType);
                if (oldItemConflictDB != null)						
                {
                    ItemConflicts.allConflictDBs.Remove (oldItemConflictDB);
                    ItemConflicts.allConflictDBs.Add (newItemConflictDB);
                }
                else
                {
                    ItemConflicts.allConflictDBs.Add (newItemConflictDB);
                }
            }
            ItemConflicts.Save ();
            // Rebuilds the derived conflict data from the updated list after saving.
            ItemConflicts.GenerateConflictsByDB ();
            Log.Debug ("DLCConfig - Commit: Saved ItemConficts");
        }
        
        if (shops != null)
        {
            Log.Debug ("DLCConfig - Commit: Start Save Shops");
            foreach (Shop customerShop in shops)
            {
                // The shop's item objects are rebuilt from itemIds. An id that Items.getItem
                // cannot find adds its null result to the list.
                customerShop.items = new List<Item> ();
                foreach (int itemId in customerShop.itemIds)
                {
                    customerShop.items.Add (Items.getItem (itemId));
                }

                Shop realShop = Shops.GetShopById (customerShop.shopId);
                // The DLC table carries only the id and items, so an existing shop keeps its name,
                // music, icon and hidden subcategories, and the new object then replaces the old
                // one.
                if (realShop != null)						
                {
                    customerShop.shopName = realShop.shopName;
                    customerShop.bgmFilename = realShop.bgmFilename;
                    customerShop.iconName = realShop.iconName;
                    customerShop.hideSubcats = realShop.hideSubcats;

                    Shops.shopsList.Remove (realShop);
                    Shops.shopsList.Add (customerShop);
                }
                else
                {
                    // A new shop gets an empty music file, icon and hidden-subcategory string;
                    // shopName stays as the Shop constructor set it.
                    customerShop.bgmFilename = string.Empty;
                    customerShop.iconName = string.Empty;
                    customerShop.hideSubcats = string.Empty;
                    Shops.shopsList.Add (customerShop);
                }
            }
            
            Shops.Save ();
            Log.Debug ("DLCConfig - Commit: Saved Shops");
        }
        
        if (boyfriends != null)
        {
            Log.Debug ("DLCConfig - Commit: Start Save Boyfriends");
            foreach (Boyfriend newBoyfriend in boyfriends)
            {
                Boyfriend oldBoyfriend = Boyfriends.GetBoyfriend (newBoyfriend.boyfriendId);
                if (oldBoyfriend != null)						
                {
                    Boyfriends.boyfriendsList.Remove (oldBoyfriend);
                    Boyfriends.boyfriendsList.Add (newBoyfriend);
                }
                else
                {
                    Boyfriends.boyfriendsList.Add (newBoyfriend);
                }
            }
            Boyfriends.Save ();
            Log.Debug ("DLCConfig - Commit: Saved Boyfriends");
        }

        // Version globals, the player save and the analytics event come after all store saves, so
        // they change only if every Save above returned normally.
        Globals.currentDLCVersion = dlcId;
        Globals.apparentDLCVersion = dlcId;
        
        Globals.mainPlayer.Save ();
        Log.Warning ("NOW DLC IS : " + dlcId);

        Hashtable logEvent = new Hashtable();
        logEvent["Success"] = "New_" + dlcId;
        MunerisManager.SharedManager.LogFlurryEventWithParams(MunerisManager.FlurryEvent.DLC_State, logEvent);	
    }

    /// <summary>
    /// A null value becomes invalidCode; anything else is parsed through its string form. A boxed
    /// int 7 gives 7, while a boxed double 4.5 gives invalidCode.
    /// </summary>
    private int TryToParse (object v)
    {
        if (v != null)
        {
            return TryToParse (v.ToString ());
        }
        return invalidCode;
    }

    /// <summary>
    /// int.TryParse with default styles accepts surrounding spaces and a sign, so " 42" gives 42
    /// and "-3" gives -3. "4.5", "abc", an empty string, or a value beyond int range such as
    /// "3000000000" all give invalidCode.
    /// </summary>
    private int TryToParse (string v)
    {
        int ret = 0;
        if (int.TryParse (v, out ret))
            return ret;
        else
            return invalidCode;
    }
}
