/*
 * Holds the full quest catalogue and the small set of quests currently offered, and persists the
 * catalogue to the Quests and Activities tables. Load fills questsList from a join of both tables
 * ordered by sortOrder. Save hands each quest's update pair and insert pair to
 * DatabaseManager.UpdateOrInsert. RefreshQuestList and SkipQuest keep currentQuests at up to three
 * entries by drawing from the catalogue with GetAQuest, which takes the first eligible quest from
 * a reordered copy of the catalogue. The remaining helpers convert integer lists to and from
 * comma-separated text and create action objects from a type name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Quests {
	
	/// <summary>
	/// The catalogue every draw comes from. Load replaces it, and Save writes all of it out.
	/// </summary>
	public static List<Quest> questsList = new List<Quest>();
	
	/// <summary>
	/// The quests on offer now. RefreshQuestList rebuilds it, SkipQuest swaps entries in place, and
	/// GetAQuest tests membership against it with List.Contains.
	/// </summary>
	public static List<Quest> currentQuests = new List<Quest>();
	
	
	/// <summary>
	/// Seed catalogue. Arguments follow the column order Load uses: activity id, sort order, title,
	/// description, six flags (running, completed, completed once, new, can repeat, can skip),
	/// action class, scene name, time required, time left, gems to finish and reward id.
	/// </summary>
	public static Quest[] initialQuestsList = {
		
		new Quest(
			101,
			1,
			string.Empty,
			"quest_q101",
			false,
			false,
			false,
			true,
			false,
			false,
			"Quest1",
			string.Empty,
			0,
			-1,2,
			101
			),
		new Quest(102,
			2,
			string.Empty,
				  "quest_q102",
			false,
			false,
			false,
			true,
			false,
			false,
			"Quest2",
			string.Empty,
			0,
			-1,2,
			102
			),
	
		new Quest(
			103,
			3,
			string.Empty,
				  "quest_q103",
			false,
			false,
			false,
			true,
			false,
			false,
			"Quest3",
			string.Empty,
			0,
			-1,2,
			103
			),
		new Quest(
			104,
			4,
			string.Empty,
				  "quest_q104",
			false,
			false,
			false,
			true,
			false,
			false,
			"Quest4",
			string.Empty,
			0,
			-1,2,
			104
			),
		new Quest(
			105,
			5,
			string.Empty,
				  "quest_q105",
			false,
			false,
			false,
			true,
			false,
			false,
			"Quest5",
			string.Empty,
			0,
			-1,2,
			105
			),
		new Quest(
			106,
			6,
			string.Empty,
				  "quest_q106",
			false,
			false,
			false,
			true,
			false,
			false,
			"Quest6",
			string.Empty,
			0,
			-1,2,
			106
			),
		new Quest(
			107,
			7,
			string.Empty,
				  "quest_q107",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest7",
			string.Empty,
			0,
			-1,2,
			107
			),
		new Quest(
			108,
			8,
			string.Empty,
				  "quest_q107",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest8",
			string.Empty,
			0,
			-1,2,
			108
			),
		new Quest(
			109,
			9,
			string.Empty,
				  "quest_q107",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest9",
			string.Empty,
			0,
			-1,2,
			109
			),
		new Quest(
			110,
			10,
			string.Empty,
				  "quest_q110",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest10",
			string.Empty,
			0,
			-1,2,
			110
			),
		new Quest(
			111,
			11,
			string.Empty,
				  "quest_q111",
			false,
			false,
			false,
			true,
			false,
			true,
			"Quest11",
			string.Empty,
			0,
			-1,2,
			111
			),
		new Quest(
			112,
			12,
			string.Empty,
				  "quest_q111",
			false,
			false,
			false,
			true,
			false,
			true,
			"Quest12",
			string.Empty,
			0,
			-1,2,
			112
			),
		new Quest(
			113,
			13,
			string.Empty,
				  "quest_q113",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest13",
			string.Empty,
			0,
			-1,2,
			113
			),
		new Quest(
			114,
			14,
			string.Empty,
				  "quest_q114",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest14",
			string.Empty,
			0,
			-1,2,
			114
			),
		new Quest(
			115,
			15,
			string.Empty,
				  "quest_q114",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest15",
			string.Empty,
			0,
			-1,2,
			115
			),
		new Quest(
			116,
			16,
			string.Empty,
				  "quest_q114",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest16",
			string.Empty,
			0,
			-1,2,
			116
			),
		new Quest(
			117,
			16,
			string.Empty,
				  "quest_q117",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest17",
			string.Empty,
			0,
			-1,2,
			117
			),
		new Quest(
			118,
			18,
			string.Empty,
				  "quest_q118",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest18",
			string.Empty,
			0,
			-1,2,
			118
			),
		new Quest(
			119,
			19,
			string.Empty,
				  "quest_q118",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest19",
			string.Empty,
			0,
			-1,2,
			119
			),
		new Quest(
			120,
			20,
			string.Empty,
				  "quest_q118",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest20",
			string.Empty,
			0,
			-1,2,
			120
			),
		new Quest(
			121,
			21,
			string.Empty,
				  "quest_q121",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest21",
			string.Empty,
			0,
			-1,2,
			121
			),
		new Quest(
			122,
			22,
			string.Empty,
				  "quest_q121",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest22",
			string.Empty,
			0,
			-1,2,
			122
			),
		new Quest(
			123,
			23,
			string.Empty,
				  "quest_q121",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest23",
			string.Empty,
			0,
			-1,2,
			123
			),
		new Quest(
			124,
			24,
			string.Empty,
				  "quest_q124",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest24",
			string.Empty,
			0,
			-1,2,
			124
			),
		new Quest(
			125,
			25,
			string.Empty,
				  "quest_q124",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest25",
			string.Empty,
			0,
			-1,2,
			125
			),
		new Quest(
			126,
			26,
			string.Empty,
				  "quest_q124",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest26",
			string.Empty,
			0,
			-1,2,
			126
			),
		new Quest(
			127,
			27,
			string.Empty,
				  "quest_q127",
			false,
			false,
			false,
			true,
			true,
			true,
			"Quest27",
			string.Empty,
			0,
			-1,2,
			127
			),
		new Quest(
			132,
			32,
			string.Empty,
				  "quest_q132",
			false,
			false,
			false,
			true,
			false,
			false,
			"Quest32",
			string.Empty,
			0,
			-1,2,
			132
			),
		new Quest(
			133,
			33,
			string.Empty,
				  "quest_q133",
			false,
			false,
			false,
			true,
			false,
			false,
			"Quest33",
			string.Empty,
			0,
			-1,2,
			133
			),

		                               
	};
	
	/// <summary>
	/// Doubles single quotes so text fits inside the single-quoted SQL literals built in Save; null
	/// stays null and concatenates as empty text.
	/// </summary>
	private static string EscapeSql(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}
	
	public static void Save()
	{
		// Writes nothing when the database is not initialized.
		if(!DatabaseManager.SharedManager.IsInitialized){
			return;
		}
		foreach (Quest quest in questsList)
		{	
			
			List<string> insertStrings;
			List<string> updateStrings = new List<string>();
			// The booleans are stored as their ToString text, True or False, which Load reads back
			// with bool.Parse.
			updateStrings.Add("UPDATE Quests SET " +
				" sortOrder = "+quest.sortOrder+
				 " ,isRunning = '"+quest.isRunning.ToString()+
				 "' ,isCompleted = '"+quest.isCompleted.ToString()+
				 "' ,completedOnce = '"+quest.completedOnce.ToString()+
				 "' ,isNew = '"+quest.isNew.ToString()+
				 "' ,canRepeat = '"+quest.canRepeat.ToString()+
				 "' ,canSkip = '"+quest.canSkip.ToString()+
				 "' ,actionClass = '"+EscapeSql(quest.stringAction)+
				 "' ,goToSceneName = '"+EscapeSql(quest.goToSceneName)+
				                                  	
				 "' WHERE questId = "+quest.activityId);
			// Title, description, timing, gem cost and reward link belong to the Activities row
			// keyed by activityId.
			updateStrings.Add("UPDATE Activities SET "+
				" title = '" +EscapeSql(quest.title)+
				"' ,description = '" +EscapeSql(quest.description)+
				"' ,timeRequired = "+quest.timeRequired+
				" ,timeLeft = "+quest.timeLeft+
				" ,gemsToFinish = "+quest.gemsToFinish+
				" ,rewardId = "+quest.rewardId+
				" WHERE activityId = "+quest.activityId
			);
			// The update pair moves to insertStrings and updateStrings is reused for the insert
			// pair, which becomes whereClauseList. UpdateOrInsert therefore receives the UPDATE
			// statements as its second argument and the INSERT statements as its third.
			insertStrings = updateStrings;
			updateStrings = new List<string> ();
			// activityId fills both questId and activityId, so the Quests row and its Activities
			// row share one key, the key Load joins on.
			updateStrings.Add("INSERT INTO Quests (questId, sortOrder, activityId, isRunning, isCompleted, completedOnce, isNew, canRepeat, canSkip, actionClass, goToSceneName) " +
				          "VALUES( "+
				 quest.activityId +
				" "+
				 " , "+quest.sortOrder+
				 " "+
				 " , "+quest.activityId+
				 " "+
				 " , '"+quest.isRunning.ToString()+"' "+
				 " , '"+quest.isCompleted.ToString()+"' "+
				 " , '"+quest.completedOnce.ToString()+"' "+
				 " , '"+quest.isNew.ToString()+"' "+
				 " , '"+quest.canRepeat.ToString()+"' "+
				 " , '"+quest.canSkip.ToString()+"' "+
				 " , '"+EscapeSql(quest.stringAction)+"' "+
				 " , '"+EscapeSql(quest.goToSceneName)+"')"
			);
			updateStrings.Add("INSERT INTO Activities (activityId, title, description, timeRequired, timeLeft, gemsToFinish, rewardId) " +
			                  "VALUES( "+
				 quest.activityId+ 
				 ", '"+ EscapeSql(quest.title) +"' "+
				 ", '"+ EscapeSql(quest.description)+"' "+
				 ", " + quest.timeRequired +" "+
				 ", "+ quest.timeLeft+" "+
				 "," + quest.gemsToFinish +" "+
				 ", "+ quest.rewardId +" )"
			);

			List<string> whereClauseList = updateStrings;
			
			// The probe SELECT on questId decides which of the two statement lists is run.
			DatabaseManager.SharedManager.UpdateOrInsert("SELECT * FROM Quests WHERE questId = '"+quest.activityId+"'",insertStrings, whereClauseList);
		}
	}
	
	
	public static void Load()
	{
		questsList.Clear();
		// The inner join leaves out any Quests row without a matching Activities row, and ORDER BY
		// sortOrder fixes the order of questsList.
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, "SELECT * FROM Quests INNER JOIN Activities ON (Quests.activityId = Activities.activityId) ORDER BY sortOrder ASC");
		
		while(query.Step())
		{
			// bool.Parse accepts True or False in any case. Any other stored text makes Load
			// throw.
			questsList.Add(
				new Quest(
				query.GetInteger("activityId"),
				query.GetInteger("sortOrder"),
				query.GetString("title"),
				query.GetString("description"),
				bool.Parse(query.GetString("isRunning")),
				bool.Parse(query.GetString("isCompleted")),
				bool.Parse(query.GetString("completedOnce")),
				bool.Parse(query.GetString("isNew")),
				bool.Parse (query.GetString("canRepeat")),
				bool.Parse (query.GetString("canSkip")),
				query.GetString("actionClass"),
				query.GetString("goToSceneName"),
			    query.GetInteger("timeRequired"),
			    query.GetInteger("timeLeft"),
			    query.GetInteger("gemsToFinish"),
			    query.GetInteger("rewardId")
				)
				);
		}
		query.Release();
		
	}
	
	
	
	/// <summary>
	/// Linear search on activityId, which also serves as the quest's id in both tables. Returns the
	/// first match or null.
	/// </summary>
	public static Quest GetQuest(int id)
	{
		foreach(Quest quest in questsList)
		{
			if(quest.activityId ==  id)
			{
				return quest;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Drops finished quests from the offered set, then tops it back up to three by drawing new
	/// ones.
	/// </summary>
	public static void RefreshQuestList()
	{
		List<Quest> questHold = new List<Quest>();
		foreach(Quest q in currentQuests)
		{
			// A completed quest is never kept. A repeatable one is also reset to not completed and
			// new, so later draws can pick it again.
			if(q.isCompleted)
			{
				if(q.canRepeat)
				{
					q.isCompleted = false;
					q.isNew = true;
				}
			}else{
				questHold.Add(q);
			}
		}
		
		// The appear rules read currentQuests, so the quests kept and drawn so far count in each draw.
		currentQuests = questHold;
		// For example, keeping two unfinished quests gives 1 draw. Keeping more than three gives a
		// negative count, and no draw runs.
		int amountNeeded = 3 - questHold.Count;
		for(int i = 0; i < amountNeeded; i++)
		{
			// Passing questHold as the exclusion list stops a kept or just-drawn quest from being
			// drawn again. A null draw leaves the set short of three.
			Quest q = GetAQuest(questHold);
			if(q != null)
			{
				questHold.Add(q);
			}
		}
		
		// Kept and newly drawn quests alike get ContinueQuest.
		foreach(Quest q in currentQuests)
		{
			q.ContinueQuest();
		}
	}
	
	/// <summary>
	/// Replaces q in the offered set with a fresh draw. When nothing is eligible, q stays in place
	/// and its action is not stopped.
	/// </summary>
	public static void SkipQuest(Quest q)
	{
		
		for(int i = 0; i < currentQuests.Count; i++)
		{
			if(currentQuests[i].activityId == q.activityId)
			{
				// currentQuests still holds q, so the draw can return neither q nor any other
				// offered quest.
				Quest newQuest = GetAQuest(currentQuests);
				if(newQuest != null)
				{
					currentQuests[i] = newQuest;
					// The old action is stopped only after its slot has been filled.
					q.action.OnQuestStop();
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first quest in reordered order that is not excluded, not completed and passes
	/// its action's AppearRequirement, or null if none does.
	/// </summary>
	public static Quest GetAQuest(List<Quest> exclude)
	{
		// Because ShuffleList puts non-skippable quests first in catalogue order, the first
		// eligible non-skippable quest always wins. A random skippable quest is picked only when
		// no non-skippable one qualifies.
		List<Quest> qPool = ShuffleList(questsList);
		Log.Debug("get a quest pool length"+qPool.Count);
		foreach(Quest qP in qPool)
		{
			if(!exclude.Contains(qP) && qP.action.AppearRequirement() && !qP.isCompleted)
			{
				return qP;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Type.GetType resolves the name, and Activator calls the parameterless constructor. A name
	/// that does not resolve, or a type that is not a QuestAction, makes this throw.
	/// </summary>
	public static QuestAction getAction(string actionName){
		return (QuestAction)Activator.CreateInstance(Type.GetType(actionName));
		
	}
	
	/// <summary>
	/// Joins with commas, e.g. [3,7,9] gives "3,7,9"; an empty list gives an empty string.
	/// </summary>
	public static string intListToString(List<int> list){
		string s =string.Empty;
		foreach(int i in list){
			if(!s.Equals(string.Empty))
			{
				s+=",";
			}
			s+=i;
		}
		return s;
	}
	/// <summary>
	/// Reverses intListToString. Null or empty text gives an empty list, and each piece that fails
	/// int.Parse is logged and skipped, e.g. "4,x,6" gives [4,6].
	/// </summary>
	public static List<int> stringToIntList(string st){
		List<int> newList = new List<int>();
		if(st == null)
			return newList;
		if(!st.Equals(string.Empty))
		{
			string[] sts = st.Split(',');
			foreach(string s in sts)
			{
				try{
					newList.Add(int.Parse(s));
				}catch(Exception e)
				{
					Log.Debug(e);
				}
			}
		}
		return newList;
	}
	/// <summary>
	/// Returns a new list. Every element whose quest has canSkip false comes first, in input order,
	/// followed by the rest in random order. The input must hold Quest objects, since each element
	/// is converted to Quest.
	/// </summary>
	static List<E> ShuffleList<E>(List<E> inputList) {

		List<E> randomList = new List<E>();
		List<E> closetList = new List<E>();
		
		foreach(E element in inputList) 
		{
			closetList.Add(element);
		}
		foreach(E element in closetList)
		{

			if(((Quest)System.Convert.ChangeType(element, typeof(Quest))).canSkip == false)
			{
				randomList.Add(element);
			}
		}
		System.Random r = new System.Random();
		int randomIndex = 0;
		// Each pass removes one element from closetList, so the loop runs once per input element.
		// Non-skippable elements drawn here are skipped as already present, so each element
		// appears once.
		while (closetList.Count > 0) {

			randomIndex = r.Next(0, closetList.Count); //Choose a random object in the list
			if(!randomList.Contains(closetList[randomIndex])) //ensure no duplicate items
			{
				randomList.Add(closetList[randomIndex]);
			}
			closetList.RemoveAt(randomIndex); //remove to avoid duplicates

		}
		return randomList; //return the new random list

	}
	
	
	
}
