using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The first scene (Scenes.INITDB): creates the persistent managers, opens the database and fills
/// it from the initial lists on first run, loads every table, loads or creates the main player
/// and moves on to the title scene.
/// </summary>
public class InitDBScene : MonoBehaviour {

	void Start () {
		// What reaches the servers in the player's language, the push token among it, goes in the
		// device's.
		Globals.langCode = UtilsHelper.GetDeviceLanguage().ToString();
		new GameObject("DatabaseManager").AddComponent<DatabaseManager>();
		new GameObject("SceneManager").AddComponent<SceneManager>();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		new GameObject("NetworkManager").AddComponent<NetworkManager>();
		new GameObject("SaveLoadManager").AddComponent<SaveLoadManager>();
		new GameObject("MunerisManager").AddComponent<MunerisManager>();
		new GameObject("DownloadManager").AddComponent<DownloadManager>();
		new GameObject("GameStateManager").AddComponent<GameStateManager>();
		// The event system keeps no object of its own across scenes, so the start keeps it.
		DontDestroyOnLoad(new GameObject("EventSystemController").AddComponent<EventSystemController>().gameObject);

		if(DatabaseManager.SharedManager.Open()){
			Log.Debug("Database created");
			FillDatabase();
		}
		LoadDatabase();

		Globals.mainPlayer = Player.LoadMainPlayer();
		if(Globals.mainPlayer == null){
			// A new player gets the starting wardrobe and the skills Friends gives a player without any.
			// Its game id, which nothing else hands out, is made from a new player number.
			string gameId = new GameID(Random.Range(1, int.MaxValue)).ID;
			Globals.mainPlayer = new Player(0, gameId, string.Empty, -1, Globals.DEFAULT_purchasedItems, Globals.DEFAULT_wearingItems, string.Empty, new Skill(new int[] { 1, 0, 0, 0, 0 }), 0);
			// It wears a random outfit of what it owns; the draw reads Globals.mainPlayer's items.
			Globals.mainPlayer.wearingItems = CharacterManager.GenerateRandomDefaultWearingItem();
			Globals.mainPlayer.Save();
			Log.Debug("Main player created");
		}
		Log.Debug("Main player level " + Globals.mainPlayer.Level + ", " + Globals.mainPlayer.owningItems.Count + " items owned");
		// Stored content newer than the player's version, which a download left unapplied, is applied
		// now that the version is known, before any scene uses the lists.
		DLCConfigs.Load();
		Log.Debug("Loaded " + DLCConfigs.allDlcConfigs.Count + " DLC configs to apply");
		DLCConfigs.ExecuteDLC();
		// Friends are the players other than the main one, so they load once it is known.
		Friends.Load();
		Log.Debug("Loaded " + Friends.friends.Count + " friends");
		// The social managers read the main player's accounts, so they come once it is known.
		new GameObject("GooglePlusManager").AddComponent<GooglePlusManager>();
		new GameObject("FacebookManager").AddComponent<FacebookManager>();
		new GameObject("TwitterManager").AddComponent<TwitterManager>();

		SceneManager.SharedManager.LoadScene(Scenes.TITLE, true);
	}

	/// <summary>
	/// Writes every initial list through its class's own Save; the items come first, as the shops
	/// and conflicts look their items up.
	/// </summary>
	private void FillDatabase () {
		Items.allItems = new List<Item>(Items.initialItemsList);
		Items.Save();
		Jobs.jobsList = new List<Job>(Jobs.initialJobsList);
		Jobs.Save();
		Trainings.trainingsList = new List<Training>(Trainings.initialTrainingsList);
		Trainings.Save();
		Quests.questsList = new List<Quest>(Quests.initialQuestsList);
		Quests.Save();
		QuestFlags.listOfFlags = new List<QuestFlag>(QuestFlags.initialListOfFlags);
		QuestFlags.Save();
		Rewards.rewardsList = new List<Reward>(Rewards.initialRewardsList);
		Rewards.Save();
		Shops.shopsList = new List<Shop>(Shops.initialShopsList);
		Shops.Save();
		Boyfriends.boyfriendsList = new List<Boyfriend>(Boyfriends.initialBoyfriendsList);
		Boyfriends.Save();
		Posters.postersList = new List<Poster>(Posters.initialPostersList);
		Posters.Save();
		ItemConflicts.allConflictDBs = new List<ItemConflictDB>(ItemConflicts.initialConflictDBs);
		ItemConflicts.Save();
		SkillTable.Save();
		// ExpTable has no Save: level n needs the n-th total, the first level none.
		for(int i = 0; i < ExpTable.initialExpTable.Length; i++){
			DatabaseManager.SharedManager.Save("INSERT INTO ExpTable (level, totalExp) VALUES (?, ?)", i + 1, ExpTable.initialExpTable[i]);
		}
	}

	/// <summary>
	/// Reads every table back into its list, items first.
	/// </summary>
	private void LoadDatabase () {
		Items.Load();
		Log.Debug("Loaded " + Items.allItems.Count + " items");
		Jobs.Load();
		Log.Debug("Loaded " + Jobs.jobsList.Count + " jobs");
		Trainings.Load();
		Log.Debug("Loaded " + Trainings.trainingsList.Count + " trainings");
		Quests.Load();
		Log.Debug("Loaded " + Quests.questsList.Count + " quests");
		QuestFlags.Load();
		Log.Debug("Loaded " + QuestFlags.listOfFlags.Count + " quest flags");
		Rewards.Load();
		Log.Debug("Loaded " + Rewards.rewardsList.Count + " rewards");
		Shops.Load();
		Log.Debug("Loaded " + Shops.shopsList.Count + " shops");
		Boyfriends.Load();
		Log.Debug("Loaded " + Boyfriends.boyfriendsList.Count + " boyfriends");
		Posters.Load();
		Log.Debug("Loaded " + Posters.postersList.Count + " posters");
		ItemConflicts.Load();
		Log.Debug("Loaded " + ItemConflicts.allConflictDBs.Count + " item conflicts");
		Features.Load();
		Log.Debug("Loaded " + Features.featuresList.Count + " features");
		SkillTable.Load();
		Log.Debug("Loaded " + SkillTable.allSkillTiers.Count + " skill tiers");
		ExpTable.Load();
		Log.Debug("Loaded " + (ExpTable.expTable.Count - 1) + " levels");
	}
}
