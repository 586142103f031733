using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Persistent singleton that owns the game's SQLite database under Application.persistentDataPath;
/// every table class reads and writes through its db.
/// </summary>
public class DatabaseManager : MonoBehaviour {

	public const string DATABASE_FILE = "game.db";

	// One table per name the Save and Load methods use, with exactly the columns they read and
	// write. Integer keys let SQLite match ids written as quoted text, as several callers do.
	private static readonly string[] TABLES = {
		"CREATE TABLE Activities (activityId INTEGER PRIMARY KEY, title TEXT, description TEXT, timeRequired INTEGER, timeLeft INTEGER, gemsToFinish INTEGER, rewardId INTEGER)",
		"CREATE TABLE Quests (questId INTEGER PRIMARY KEY, sortOrder INTEGER, activityId INTEGER, isRunning TEXT, isCompleted TEXT, completedOnce TEXT, isNew TEXT, canRepeat TEXT, canSkip TEXT, actionClass TEXT, goToSceneName TEXT)",
		"CREATE TABLE Jobs (jobId INTEGER PRIMARY KEY, activityId INTEGER, sortOrder INTEGER, levelRequired INTEGER, expireTime INTEGER, visibleForSkill TEXT)",
		"CREATE TABLE Trainings (activityId INTEGER PRIMARY KEY, sortOrder INTEGER)",
		"CREATE TABLE QuestFlags (flagId INTEGER PRIMARY KEY, description TEXT, intValue INTEGER, strValue TEXT)",
		"CREATE TABLE Rewards (rewardId INTEGER PRIMARY KEY, remainder INTEGER, coins INTEGER, gems INTEGER, exp INTEGER, energy INTEGER, itemIds TEXT, skills TEXT)",
		"CREATE TABLE Items (itemId INTEGER PRIMARY KEY, itemName TEXT, visibility INTEGER, subCategoryId INTEGER, brandId INTEGER, price INTEGER, gems INTEGER, requiredLevel INTEGER, featureId INTEGER, sexy INTEGER, lively INTEGER, rewardId INTEGER, dlcId INTEGER, meta TEXT, texMeta TEXT, colorMeta TEXT, md5Hashs TEXT, bundleUrls TEXT, iconUrl TEXT, textureUrl TEXT)",
		"CREATE TABLE Shops (shopId INTEGER PRIMARY KEY, shopName TEXT, itemId TEXT, bgmFilename TEXT, iconName TEXT, hideSubcats TEXT)",
		"CREATE TABLE Boyfriends (boyfriendId INTEGER PRIMARY KEY, boyfriendName TEXT, meshName TEXT, title TEXT, meta TEXT, flirtExp INTEGER, flirtExpMax INTEGER, charismaRequired INTEGER, location TEXT, rewardIds TEXT, flirtCost TEXT, flirtRepeat TEXT, instantGiftCost TEXT, rewardClaimed TEXT, rewardTimer INTEGER, dlcId INTEGER)",
		"CREATE TABLE Players (playerId INTEGER PRIMARY KEY, gameId TEXT, playerName TEXT, boyfriendId INTEGER, profilePicURL TEXT, skills TEXT, titleSkill INTEGER)",
		"CREATE TABLE PlayersToItems (playerId INTEGER PRIMARY KEY, purchasedItems TEXT, wearingItems TEXT)",
		"CREATE TABLE PlayerMeta (playerId INTEGER, metaKey TEXT, intValue INTEGER, strValue TEXT, PRIMARY KEY (playerId, metaKey))",
		"CREATE TABLE PlayersToSocials (playerId INTEGER, socialType TEXT, socialId TEXT, appearName TEXT, loginName TEXT, loginPassword TEXT, PRIMARY KEY (playerId, socialType))",
		"CREATE TABLE MainPlayer (playerId INTEGER PRIMARY KEY, exp INTEGER, coins INTEGER, gems INTEGER, energy INTEGER, maxEnergy INTEGER, lastSyncDate TEXT, scrolledQuest INTEGER, currentDLCVersion INTEGER, apparentDLCVersion INTEGER, isIAP INTEGER, iapRecord TEXT)",
		"CREATE TABLE Features (featureId INTEGER PRIMARY KEY, featureName TEXT, featureType TEXT, coins INTEGER, gems INTEGER, discount INTEGER, period TEXT, itemIds TEXT, shopIds TEXT, subcategoryIds TEXT, iapPackageIds TEXT)",
		"CREATE TABLE Posters (posterId INTEGER PRIMARY KEY, posterPeriod TEXT, posterProbability INTEGER, posterRedirectScene TEXT, rewardId INTEGER, posterURL TEXT, posterLocation INTEGER, dlcId INTEGER)",
		"CREATE TABLE ItemConflicts (item1Id INTEGER, item2Id INTEGER, conflictType TEXT, conflictAction TEXT)",
		"CREATE TABLE Dlcs (dlcId INTEGER PRIMARY KEY, dlcVersion TEXT, dlcContent TEXT, dlcLevel INTEGER)",
		"CREATE TABLE ExpTable (level INTEGER PRIMARY KEY, totalExp INTEGER)"
	};

	private static DatabaseManager instance;

	public static DatabaseManager SharedManager {
		get{
			return instance;
		}
	}

	public SQLiteDB db;
	private bool isInitialized = false;

	public bool IsInitialized {
		get{
			return isInitialized;
		}
	}

	void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else{
			Destroy(this);
		}
	}

	void OnDestroy(){
		if(instance == this){
			if(db != null)
				db.Close();
			instance = null;
		}
	}

	/// <summary>
	/// Opens the database file, creating it and its tables on first run; returns true when it was
	/// created, so the caller fills it.
	/// </summary>
	public bool Open(){
		string path = Path.Combine(Application.persistentDataPath, DATABASE_FILE);
		bool created = !File.Exists(path);
		db = new SQLiteDB();
		db.Open(path);
		if(created){
			foreach(string table in TABLES){
				Save(table);
			}
		}
		isInitialized = true;
		return created;
	}

	/// <summary>
	/// Runs the update statements when the select finds a row, else the insert statements.
	/// </summary>
	public void UpdateOrInsert(string selectQuery, List<string> updateQueries, List<string> insertQueries){
		SQLiteQuery query = new SQLiteQuery(db, selectQuery);
		bool exists = query.Step();
		query.Release();
		foreach(string sql in exists ? updateQueries : insertQueries){
			Save(sql);
		}
	}

	/// <summary>
	/// Runs one statement, binding the values given to its ? parameters in order.
	/// </summary>
	public void Save(string query, params object[] values){
		SQLiteQuery q = new SQLiteQuery(db, query);
		foreach(object value in values){
			q.Bind(value);
		}
		q.Step();
		q.Release();
	}
}
