/*
 * Keeps the in-memory reward catalogue, looks rewards up by id, merges several rewards into one,
 * and persists the catalogue to a Rewards table through DatabaseManager. Load clears rewardsList
 * and rebuilds it from every row, turning the stored skills text back into a Skill. Save writes
 * each reward as an update-or-insert, turning skills into text with Skill.GetSkillAsString.
 * CombineRewards adds the listed rewards into a freshly built Reward, so the inputs themselves are
 * left unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rewards {
	
	/// <summary>
	/// getReward and CombineRewards' callers read from this list, Save writes it out, and Load
	/// replaces its contents.
	/// </summary>
	public static List<Reward> rewardsList = new List<Reward>();
	
	/// <summary>
	/// Item ids are comma-separated text, empty when a reward grants no items. CombineRewards
	/// indexes each Skill array up to Skill.skillTypes, so every array needs at least that many
	/// entries.
	/// </summary>
	public static Reward[] initialRewardsList = {
		//new Reward(id, Player requirement remainder, coins, gems, exp, energy, item ids, skill)
		new Reward(1,-1, 75, 0, 20, 0, string.Empty, new Skill(new int[]{2,0,0,0,0})),
		new Reward(2,-1, 345, 0, 100, 0, string.Empty, new Skill(new int[]{10,0,0,0,0})),
		new Reward(3,-1, 990, 0, 270, 0, string.Empty, new Skill(new int[]{30,0,0,0,0})),
		new Reward(4,-1, 1875, 0, 500, 0, string.Empty, new Skill(new int[]{60,0,0,0,0})),
		new Reward(5,-1, 4800, 0, 1350, 0, string.Empty, new Skill(new int[]{180,0,0,0,0})),
		new Reward(6,-1, 8700, 0, 2300, 0, string.Empty, new Skill(new int[]{360,0,0,0,0})),
		new Reward(7,-1, 13950, 0, 3700, 0, string.Empty, new Skill(new int[]{600,0,0,0,0})),
		new Reward(8,-1, 21000, 0, 5600, 0, string.Empty, new Skill(new int[]{960,0,0,0,0})),
		new Reward(9,-1, 180, 0, 50, 0, string.Empty, new Skill(new int[]{0,5,0,0,0})),
		new Reward(10,-1, 510, 0, 140, 0, string.Empty, new Skill(new int[]{0,15,0,0,0})),
		new Reward(11,-1,1470, 0, 400, 0, string.Empty, new Skill(new int[]{0,45,0,0,0})),
		new Reward(12,-1, 3600, 0, 960, 0, string.Empty, new Skill(new int[]{0,120,0,0,0})),
		new Reward(13,-1, 6000, 0, 1600, 0, string.Empty, new Skill(new int[]{0,240,0,0,0})),
		new Reward(14,-1, 11250, 0, 3000, 0, string.Empty, new Skill(new int[]{0,480,0,0,0})),
		new Reward(15,-1, 16500, 0, 4400, 0, string.Empty, new Skill(new int[]{0,720,0,0,0})),
		new Reward(16,-1, 25500, 0, 6200, 0, string.Empty, new Skill(new int[]{0,1200,0,0,0})),
		new Reward(17,-1, 510, 0, 150, 0, string.Empty, new Skill(new int[]{0,0,0,0,15})),
		new Reward(18,-1, 990, 0, 270, 0, string.Empty, new Skill(new int[]{0,0,0,0,30})),
		new Reward(19,-1, 1875, 0, 500, 0, string.Empty, new Skill(new int[]{0,0,0,0,60})),
		new Reward(20,-1, 3600, 0, 960, 0, string.Empty, new Skill(new int[]{0,0,0,0,120})),
		new Reward(21,-1, 6000, 0, 1600, 0, string.Empty, new Skill(new int[]{0,0,0,0,240})),
		new Reward(22,-1, 11250, 0, 3000, 0, string.Empty, new Skill(new int[]{0,0,0,0,480})),
		new Reward(23,-1, 16500, 0, 4400, 0, string.Empty, new Skill(new int[]{0,0,0,0,720})),
		new Reward(24,-1, 30000, 0, 7400, 0, string.Empty, new Skill(new int[]{0,0,0,0,1440})),
		new Reward(26,-1, 1400, 0, 0, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(29,-1, 1800, 0, 0, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(32,-1, 2500, 0, 0, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		
		new Reward(34,-1, 50, 0, 0, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(35,-1, 3000, 0, 0, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		
		new Reward(37,-1, 0, 0, 0, 0 , "252", new Skill(new int[]{00,0,0,0,0})),
		new Reward(38,-1, 0, 0, 0, 0 , "475", new Skill(new int[]{00,0,0,0,0})),
		new Reward(39,-1, 0, 0, 0, 0 , "471", new Skill(new int[]{00,0,0,0,0})),
		new Reward(40,-1, 0, 0, 0, 0 , "93", new Skill(new int[]{00,0,0,0,0})),
		new Reward(41,-1, 0, 0, 0, 0 , "101", new Skill(new int[]{00,0,0,0,0})),
			
		new Reward(42,-1, 0, 0, 0, 0 , "104", new Skill(new int[]{00,0,0,0,0})),
		new Reward(43,-1, 0, 0, 0, 0 , "229", new Skill(new int[]{00,0,0,0,0})),
		new Reward(44,-1, 0, 0, 0, 0 , "233", new Skill(new int[]{00,0,0,0,0})),
		new Reward(45,-1, 0, 0, 0, 0 , "285", new Skill(new int[]{00,0,0,0,0})),
		new Reward(46,-1, 0, 0, 0, 0 , "286", new Skill(new int[]{00,0,0,0,0})),
		
		new Reward(47,-1, 0, 0, 0, 0 , "287", new Skill(new int[]{00,0,0,0,0})),
		new Reward(48,-1, 0, 0, 0, 0 , "291", new Skill(new int[]{00,0,0,0,0})),
		new Reward(49,-1, 0, 0, 0, 0 , "482", new Skill(new int[]{00,0,0,0,0})),
		new Reward(50,-1, 0, 0, 0, 0 , "473", new Skill(new int[]{00,0,0,0,0})),
		new Reward(51,-1, 0, 0, 0, 0 , "480", new Skill(new int[]{00,0,0,0,0})),
			
		new Reward(52,-1, 0, 0, 0, 0 , "478", new Skill(new int[]{00,0,0,0,0})),
		new Reward(53,-1, 0, 0, 0, 0 , "399", new Skill(new int[]{00,0,0,0,0})),
		new Reward(54,-1, 0, 0, 0, 0 , "483", new Skill(new int[]{00,0,0,0,0})),
		new Reward(55,-1, 0, 0, 0, 0 , "476", new Skill(new int[]{00,0,0,0,0})),
		new Reward(56,-1, 0, 0, 0, 0 , "481", new Skill(new int[]{00,0,0,0,0})),
			
		new Reward(57,-1, 0, 0, 0, 0 , "346", new Skill(new int[]{00,0,0,0,0})),
		new Reward(58,-1, 0, 0, 0, 0 , "441", new Skill(new int[]{00,0,0,0,0})),
		new Reward(59,-1, 0, 0, 0, 0 , "472", new Skill(new int[]{00,0,0,0,0})),
		new Reward(60,-1, 0, 0, 0, 0 , "426", new Skill(new int[]{00,0,0,0,0})),
		new Reward(61,-1, 0, 0, 0, 0 , "479", new Skill(new int[]{00,0,0,0,0})),
			
		new Reward(62,-1, 0, 0, 0, 0 , "474", new Skill(new int[]{00,0,0,0,0})),
		new Reward(63,-1, 0, 0, 0, 0 , "477", new Skill(new int[]{00,0,0,0,0})),
		
		new Reward(101,-1, 500, 0, 10, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(102,-1, 500, 0, 20, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(103,-1, 500, 0, 30, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		
		new Reward(104,-1, 500, 0, 40, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		
		new Reward(105,-1, 500, 0, 40, 0, string.Empty, new Skill(new int[]{0,0,0,0,0})),
		new Reward(106,-1, 2000,0,0,0,string.Empty,new Skill(new int[]{0,0,0,0,0})),
		new Reward(107,-1, 1000, 0, 300, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(108,-1, 1000, 0, 600, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(109,-1, 1000, 0, 1000, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),	
		
		new Reward(110,-1, 0, 0, 200, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(111,-1, 10000, 0, 0, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(112,-1, 20000, 0, 0, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(113,-1, 0, 0, 100, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(114,-1, 0, 0, 200, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		
		new Reward(115,-1, 0, 0, 300, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(116,-1, 0, 0, 400, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(117,-1, 0, 0, 500, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(118,-1, 0, 0, 100, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(119,-1, 0, 0, 150, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		
		new Reward(120,-1, 0, 0, 200, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(121,-1, 0, 0, 100, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(122,-1, 0, 0, 200, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(123,-1, 0, 0, 300, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
	
		
		new Reward(127,-1, 500, 0, 1000, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		
		new Reward(132,-1, 2000, 0, 10, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(133,-1, 5000, 0, 0, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		new Reward(168,-1, 10, 0, 0, 0, string.Empty, new Skill(new int[]{00,0,0,0,0})),
		
	};

	/// <summary>
	/// Doubles single quotes so item id text fits inside the single-quoted literals in Save; null
	/// stays null.
	/// </summary>
	private static string EscapeSql(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}
	
	/// <summary>
	/// Linear search returning the first reward with that id, or null.
	/// </summary>
	public static Reward getReward(int rId)
	{
		foreach(Reward reward in rewardsList)
		{
			if(reward.rewardId == rId)
			{
				return reward;
			}
		}
		return null;
	}
	/// <summary>
	/// Starts from an all-zero Reward with id 100000 and remainder 1, then sums every listed reward
	/// into it. Combining reward 1 (75 coins, 20 exp, skills {2,0,0,0,0}) with reward 9 (180 coins,
	/// 50 exp, {0,5,0,0,0}) gives 255 coins, 70 exp and {2,5,0,0,0}. An empty list returns the zero
	/// reward.
	/// </summary>
	public static Reward CombineRewards(List<Reward> list)
	{
		Reward r = new Reward(100000,1,0,0,0,0,string.Empty,new Skill(new int[]{0,0,0,0,0}));
		foreach( Reward e in list)
		{
			r.coins += e.coins;
			r.gems += e.gems;
			r.exp += e.exp;
			r.energy += e.energy;
			// Non-empty item lists are joined with commas and empty ones are skipped, e.g. "252"
			// then "475" gives "252,475".
			if(!e.itemIds.Equals(string.Empty))
			{
				if(!r.itemIds.Equals(string.Empty))
				{
					r.itemIds+=",";
				}
				r.itemIds+=e.itemIds;
			}
			// Adds skill amounts slot by slot into the combined reward's own Skill, so the inputs'
			// arrays are not touched.
			for(int i = 0; i < Skill.skillTypes; i ++)
			{
				r.skills.skill[i] += e.skills.skill[i];
			}
		}
		return r;
	}
	
	public static void Save()
	{
		// Writes nothing when the database is not initialized.
		if(!DatabaseManager.SharedManager.IsInitialized){
			return;
		}
		foreach (Reward reward in rewardsList)
		{	
			
			
			List<string> insertStrings;
			List<string> updateStrings = new List<string>();
			// Skills are stored as the text from Skill.GetSkillAsString, the same column Load
			// later passes to the Skill(string) constructor.
			updateStrings.Add("UPDATE Rewards SET " +
				  " remainder = "+reward.remainder+
				 " ,coins = "+reward.coins+
				 " ,gems = "+reward.gems+
				 " ,exp = "+reward.exp+
				  " ,energy = "+reward.energy+
				  " ,itemIds = '"+EscapeSql(reward.itemIds)+"' "+
				  " ,skills = '"+Skill.GetSkillAsString(reward.skills)+"' "+
				 " WHERE rewardId = "+reward.rewardId);
			// The update statement moves to insertStrings and updateStrings is reused for the
			// insert statement, which becomes whereClauseList. UpdateOrInsert receives the UPDATE
			// as its second argument and the INSERT as its third.
			insertStrings = updateStrings;
			
			updateStrings = new List<string> ();
			updateStrings.Add("INSERT INTO Rewards (rewardId, remainder, coins, gems, exp, energy, itemIds, skills) " +
				 "VALUES( "+
				 reward.rewardId +
				" "+
				 " , "+reward.remainder+
				 " , "+reward.coins+
				 " , "+reward.gems+
				 " , "+reward.exp+
				 " , "+reward.energy+
				 " , '"+EscapeSql(reward.itemIds)+"' "+
				 " , '"+Skill.GetSkillAsString(reward.skills)+"')"
			);
			List<string> whereClauseList = updateStrings;
			
			// The probe SELECT on rewardId decides which of the two statement lists is run.
			DatabaseManager.SharedManager.UpdateOrInsert("SELECT * FROM Rewards WHERE rewardId = '"+reward.rewardId+"'",insertStrings, whereClauseList);
		}
	}
	
	public static void Load()
	{
		// Clearing first makes Load a full replace rather than an append.
		rewardsList.Clear();
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, "SELECT * FROM Rewards");
		
		while(query.Step())
		{
			// Columns are read back in the same order the seed entries pass to the constructor.
			rewardsList.Add(
				new Reward(
				query.GetInteger("rewardId"),
				query.GetInteger("remainder"),
				query.GetInteger("coins"),
				query.GetInteger("gems"),
				query.GetInteger("exp"),
				query.GetInteger("energy"),
				query.GetString("itemIds"),
				new Skill(query.GetString("skills"))
				)
				);
		}
		query.Release();
		
	}
}
