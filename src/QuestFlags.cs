/*
 * Keeps quest flags in memory as a list of id/description/int/string records and syncs them with a
 * SQLite QuestFlags table. The static constructor fills a list of the initial flags, and the
 * working list stays empty until Load reads the table. Quest code reads the working list with
 * GetFlag and changes it with the SetFlag overloads. Save writes every flag back to the table, one
 * row per flag id.
 */
using System;
using System.Collections.Generic;

public class QuestFlags
{
	/// <summary>
	/// This is the working set. Load fills it, and GetFlag, SetFlag and Save act on it.
	/// </summary>
	public static List<QuestFlag> listOfFlags;
	/// <summary>
	/// These are the initial flag records, all with an int value of 0. The string value is empty or
	/// "false".
	/// </summary>
	public static List<QuestFlag> initialListOfFlags;

	static QuestFlags(){
		listOfFlags = new List<QuestFlag>();
		initialListOfFlags = new List<QuestFlag>(); 
		
		initialListOfFlags.Add(new QuestFlag(-101, "var-1_tutorialjob", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(-102, "var-2_tutorialgift", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(-103, "var-3_tutorialfriend", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(-104, "var-4_tutorialbf", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(-105, "var-5_tutorialindex", 0, string.Empty));

		initialListOfFlags.Add(new QuestFlag(1, "var1_changedCloth", 0, "false"));
		initialListOfFlags.Add(new QuestFlag(2, "var2_tennisFirstJob", 0, "false"));
		initialListOfFlags.Add(new QuestFlag(3, "var3_flirtedBf", 0, "false"));
		initialListOfFlags.Add(new QuestFlag(4, "var4_droppedCoin", 0, "false"));
		initialListOfFlags.Add(new QuestFlag(5, "var5_connectedToSocial", 0, "false"));
		initialListOfFlags.Add(new QuestFlag(6, "var6_shootPhoto", 0, "false"));
		initialListOfFlags.Add(new QuestFlag(7, "var7_coinsDropped", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(8, "var8_playedRunwayTimes", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(9, "var9_sharedPhoto", 0, "false"));
		
		initialListOfFlags.Add(new QuestFlag(10, "var10_targetBfId", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(11, "var11_targetJobId", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(12, "var12_targetJobDoneCount", 0, string.Empty));
		
		initialListOfFlags.Add(new QuestFlag(13, "var13_targetShopId", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(14, "var14_targetSubcategoryId", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(15, "var15_targetItemDoneCount", 0, string.Empty));

		initialListOfFlags.Add(new QuestFlag(16, "var16_highestChain", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(17, "var17_winnedGift", 0, "false"));
		initialListOfFlags.Add(new QuestFlag(18, "var18_friendsIncrement", 0, string.Empty));
		initialListOfFlags.Add(new QuestFlag(19, "var19_broughtCelebrityPiece", 0, "false"));
		
	}
	
	/// <summary>
	/// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
	/// "it's" becomes "it''s". A null value is returned unchanged, and concatenating null produces
	/// an empty string.
	/// </summary>
	private static string EscapeSql(string value){
		return value == null ? value : value.Replace("'", "''");
	}
	
	/// <summary>
	/// Does nothing until the database manager reports it is initialised.
	/// </summary>
	public static void Save(){
		if(!DatabaseManager.SharedManager.IsInitialized){
			return;
		}
		
		foreach(QuestFlag flag in listOfFlags)
		{
			List<string> sql;
			List<string> sqlInsert;
			sql = new List<string>(); sql.Add("UPDATE QuestFlags SET	 description = '"+ EscapeSql(flag.description) +
				"' ,intValue = "+ flag.intValue +
				" ,strValue = '"+ EscapeSql(flag.strValue) +
				"' WHERE flagId = "+flag.flagId );
			
			sqlInsert = new List<string>(); sqlInsert.Add("INSERT INTO QuestFlags ("
				+ "flagId"
					+ ", description"
					+ ", intValue"
					+ ", strValue"
					+ ") VALUES( "
					+ flag.flagId
					+ "  , '" + EscapeSql(flag.description) + "'"
					+ "  , " + flag.intValue + ""
					+ "  , '" + EscapeSql(flag.strValue) + "'"
					+ ")");
			// Each flag is passed as a lookup by flagId, an UPDATE statement and an INSERT
			// statement.
			DatabaseManager.SharedManager.UpdateOrInsert("SELECT * FROM QuestFlags WHERE flagId = '" + flag.flagId + "'",sql,sqlInsert);
		}
	}
	
	
	/// <summary>
	/// The working list is cleared first, so after loading it holds exactly the rows in the table.
	/// </summary>
	public static void Load(){
		listOfFlags.Clear();
		
		
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, "SELECT * FROM QuestFlags");
		while(query.Step()) 
		{
			
			
			listOfFlags.Add(new QuestFlag(query.GetInteger("flagId"), query.GetString("description"), query.GetInteger("intValue"), query.GetString("strValue")
				));
		}
		// The query is released only after the loop finishes.
		query.Release();
	}
	
	

	
	/// <summary>
	/// This is a linear search. It returns null when no flag has that id, for example when Load has
	/// not run.
	/// </summary>
	public static QuestFlag GetFlag(int id){
		foreach(QuestFlag flag in listOfFlags)
		{
			if(flag.flagId == id) return flag;
		}
		return null;
	}
	
	/// <summary>
	/// An unknown id changes nothing. If several records share an id, each one is updated.
	/// </summary>
	public static void SetFlag(int id, int v){
		foreach(QuestFlag flag in listOfFlags)
		{
			if(flag.flagId == id) flag.intValue = v;
		}
	}
	
	public static void SetFlag(int id, string v){
		foreach(QuestFlag flag in listOfFlags)
		{
			if(flag.flagId == id) flag.strValue = v;
		}
	}
	
	/// <summary>
	/// Stores the text form of the bool, "True" or "False", with capital letters. This differs from
	/// the lowercase "false" in the initial list.
	/// </summary>
	public static void SetFlag(int id, bool v){
		foreach(QuestFlag flag in listOfFlags)
		{
			if(flag.flagId == id) flag.strValue = v.ToString();
		}
	}
}
