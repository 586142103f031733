/*
 * Keeps an in-memory list of downloadable content configs, stores each one in a Dlcs table in
 * SQLite, and rebuilds the list from that table. Load clears the list and adds only rows whose
 * content decodes as JSON and whose id is above Globals.currentDLCVersion. Save writes every
 * listed config back with an update-or-insert keyed on dlcId, and does nothing until the database
 * manager is initialized. ExecuteDLC applies configs either all in ascending id order or by a
 * single id, using a content commit or an app-update commit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Text;

public class DLCConfigs
{

	public static List<DLCConfig> allDlcConfigs = new List<DLCConfig>();


	public static void Save()
	{
		if(!DatabaseManager.SharedManager.IsInitialized){
			return;
		}

		foreach(DLCConfig myConfig in allDlcConfigs)
		{
			// Doubling single quotes keeps the version inside its quoted SQL literal; a null
			// version stays null and adds as empty text.
			string safeVersion = myConfig.dlcVersion == null ? null : myConfig.dlcVersion.Replace("'", "''");

			List<string> updateCommand = new List<string>();
			// Apostrophes in the content are swapped for the marker text instead, which Load swaps
			// back; the numeric fields go in unquoted.
			updateCommand.Add("UPDATE Dlcs SET " +
			   " dlcVersion = '" + safeVersion +
			   "',  dlcContent = '" + (myConfig.dlcContent).Replace("'", "DaSh0123456789") +
			   "',  dlcLevel = " + myConfig.dlcLevel +
			   " WHERE dlcId = " + myConfig.dlcId);
			   
			List<string> insertCommand = new List<string>();
			insertCommand.Add("INSERT INTO Dlcs (dlcId, dlcVersion, dlcContent, dlcLevel) VALUES ("+ myConfig.dlcId+" , '"+safeVersion+"' , '"+ (myConfig.dlcContent).Replace("'", "DaSh0123456789") 
			                  +"' , " + myConfig.dlcLevel +")");
			
			// The result of this select decides which of the two command lists runs for this
			// config.
			DatabaseManager.SharedManager.UpdateOrInsert("SELECT * FROM Dlcs WHERE dlcId = '" + myConfig.dlcId + "'",
			                                             updateCommand,
			                                             insertCommand);
			
		}
	}


	public static void Load()
	{
		allDlcConfigs.Clear();
		
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, "SELECT * FROM Dlcs");
		
		while (query.Step()) {
			// dlcId is read as a string and then parsed, so a non-numeric value throws.
			int dlcId = int.Parse((query.GetString ("dlcId")));
			string dlcVersion = query.GetString ("dlcVersion");
			string dlcContent = (query.GetString ("dlcContent")).Replace ("DaSh0123456789", "'");
			int dlcLevel = query.GetInteger("dlcLevel");
		   
			if(dlcContent != null && !dlcContent.Equals(string.Empty)){
				Hashtable dlcHashTable = (Hashtable)SuperstarFashionMiniJSON.JsonDecode(dlcContent);
				// With currentDLCVersion 3, rows with ids 1 to 3 are dropped and id 4 is kept.
				if(dlcHashTable!=null && dlcId > Globals.currentDLCVersion)
				{
					DLCConfig config = FromContent(dlcHashTable);
					 // The level and the restored content come from the row, not from the decoded
					 // JSON.
					 config.dlcLevel = dlcLevel;
					 config.dlcContent = dlcContent;

					
					allDlcConfigs.Add(config);

				}
			}             
		}
		query.Release();
	}

	/// <summary>
	/// The config that decoded content describes, its tables not yet converted.
	/// </summary>
	public static DLCConfig FromContent(Hashtable dlcHashTable)
	{
		// Every table comes from the nested dlcItems object; a missing dlcId, dlcVersion or
		// dlcItems key throws.
		DLCConfig config = new DLCConfig (int.Parse (dlcHashTable ["dlcId"].ToString ()),
		                                 dlcHashTable["dlcVersion"].ToString (),
		                                 (Hashtable)((Hashtable)dlcHashTable ["dlcItems"]) ["Items"],
		                                 (Hashtable)((Hashtable)dlcHashTable ["dlcItems"]) ["Rewards"],
		                                 (Hashtable)((Hashtable)dlcHashTable ["dlcItems"]) ["Jobs"],
		                                 (Hashtable)((Hashtable)dlcHashTable ["dlcItems"]) ["ItemConflicts"],
		                                 (Hashtable)((Hashtable)dlcHashTable ["dlcItems"]) ["Shops"],
		                                 (Hashtable)((Hashtable)dlcHashTable ["dlcItems"]) ["Boyfriends"],
		                                 (Hashtable)((Hashtable)dlcHashTable ["dlcItems"]) ["Packages"]);

		// Only the value 1 marks an app update; any other integer leaves it false.
		config.isAppUpdate = int.Parse (dlcHashTable ["isAppUpdate"].ToString ()) == 1;
		return config;
	}

	public static void ExecuteDLC()
	{
		// The list is sorted in place, so later calls also see it in id order.
		allDlcConfigs.Sort ((x, y) => x.dlcId.CompareTo( y.dlcId));
		foreach(DLCConfig config in allDlcConfigs)
		{
			

			if (config.dlcId > Globals.currentDLCVersion) {

				if (!config.isAppUpdate) {
					// The tables are converted before Commit runs.
					config.ConvertToListInside ();
					config.Commit();
					
				} else {
					config.CommitAppUpdate();
				}
			}
		}
	}


	public static void ExecuteDLC(int dlcId)
	{
		
		// Every config with a matching id runs, with no version check, so duplicate ids run more
		// than once.
		for(int i = 0; i<allDlcConfigs.Count;i++){
			DLCConfig config = allDlcConfigs[i];

			if(config.dlcId == dlcId){
				
				Log.Debug("DLC Config ExecuteDLC with DLCId: " + dlcId);

				if (!config.isAppUpdate) {
					config.ConvertToListInside ();
					config.Commit();
				} else {
					config.CommitAppUpdate();
				}
			}
		}

	}
}
