/*
 * Keeps an in-memory list of posters and mirrors it to a Posters table through the shared
 * DatabaseManager. Load clears the list and refills it from every table row. Save writes each
 * listed poster back, updating the row with the same posterId when one exists and inserting a new
 * row otherwise. The lookups only search postersList, so they find stored posters only after the
 * list has been filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class Posters {
	
	/// <summary>
	/// Shared state: GetPoster and GetPosterOfShop read it, Save writes it out, and Load replaces
	/// its contents.
	/// </summary>
	public static List<Poster> postersList = new List<Poster>();
	/// <summary>
	/// Seed data in Poster's constructor order: id, period, probability, redirect scene, reward id,
	/// URL, location and dlc id.
	/// </summary>
	public static Poster[] initialPostersList = {
		new Poster(1,"24/12/2013 - 25/12/2013",1,"HOME",1,"http://www.abc.com/",1,0)
	};
	
	/// <summary>
	/// Doubles each single quote so text can sit inside the single-quoted SQL literals built below,
	/// e.g. O'Neil becomes O''Neil. A null stays null and then concatenates as empty text.
	/// </summary>
	private static string EscapeSql(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}
	
	public static void Save()
	{
		// Nothing is written when the database is not initialized, and the skipped writes are not
		// queued for later.
		if(!DatabaseManager.SharedManager.IsInitialized){
			return;
		}
		foreach (Poster poster in postersList)
		{	
			// Only whether a row comes back matters, and the probe is released before either write
			// statement is issued.
			SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, "SELECT * FROM Posters WHERE posterId = '"+poster.posterId+"'");
			bool exists = query.Step();
			query.Release();
			if(exists)
			{
				DatabaseManager.SharedManager.Save("UPDATE Posters SET " +
				  " posterPeriod = '"+EscapeSql(poster.period)+
				 "' ,posterProbability = "+poster.probability+
				 " ,posterRedirectScene = '"+EscapeSql(poster.redirectScene)+
				 "' ,rewardId = "+poster.rewardId+
				 " ,posterURL = '"+EscapeSql(poster.posterURL)+
				 "' ,posterLocation = "+poster.posterLocation+
				 " ,dlcId = "+poster.dlcId +

				 " WHERE posterId = "+poster.posterId);
			}else{
				DatabaseManager.SharedManager.Save("INSERT INTO Posters " +
				 "(posterId, posterPeriod, posterProbability, posterRedirectScene, rewardId, posterURL, posterLocation, dlcId) "+
				           "VALUES ("
				 +poster.posterId+
				 " , '"+EscapeSql(poster.period)+
				 "' , "+poster.probability+
				 " , '"+EscapeSql(poster.redirectScene)+
				 "' , "+poster.rewardId+
				 " , '"+EscapeSql(poster.posterURL)+
				 "' , "+poster.posterLocation+
				 " , "+poster.dlcId+
				           ")"
				);
			}
		}
	}
	/// <summary>
	/// Returns the first poster, in list order, whose redirect scene points at the same shop as s,
	/// or null when none does.
	/// </summary>
	public static Poster GetPosterOfShop(Shop s)
	{
		Poster ans = null;
		
		for(int i=0 ;i<postersList.Count;i++)
		{
			Poster p = postersList[i];
			if(p.redirectScene.Trim().StartsWith("Shop"))
			{
				// Everything after the first four characters must parse as the shop id, e.g.
				// "Shop12" gives 12. Any other text makes int.Parse throw.
				int id = int.Parse(p.redirectScene.Trim().Remove(0,4));
				
				Shop shop = Shops.GetShopById(id);
				// Compares shopId values rather than references, so s may be a different object
				// standing for the same shop.
				if(shop.shopId == s.shopId)
				{
					ans = p;
					break;
				}
			}
		}
		return ans;
	}
	/// <summary>
	/// Linear search by id that returns the first match or null. A later poster with a duplicate id
	/// is never returned.
	/// </summary>
	public static Poster GetPoster(int id)
	{
		foreach(Poster poster in postersList)
		{
			if(poster.posterId ==  id)
			{
				return poster;
			}
		}
		return null;
	}
	
	public static void Load()
	{
		// Clearing first makes Load a full replace, so calling it twice does not double the list.
		postersList.Clear();
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, "SELECT * FROM Posters");
		while(query.Step())
		{
			postersList.Add(
				new Poster(
				query.GetInteger("posterId"),
				      query.GetString("posterPeriod"),
				      query.GetInteger("posterProbability"),
				      query.GetString("posterRedirectScene"),
				      query.GetInteger("rewardId"),
				      query.GetString("posterURL"),
				      query.GetInteger("posterLocation"),
				      query.GetInteger("dlcId")
				)
				);
		}	
		query.Release();
	}
}

public class Poster{
	
	public int posterId;
	public string period;
	public int probability;
	public string redirectScene;
	public int rewardId;
	public string posterURL;
	public int posterLocation;
	public int dlcId;
	
	public Poster(int pPosterId, string pPeriod, int pProbability, string pRedirectScne, int pRewardId, string pURL, int pLocation, int pDlcId)
	{
		posterId = pPosterId;
		period = pPeriod;
		probability = pProbability;
		redirectScene = pRedirectScne;
		rewardId = pRewardId;
		posterURL = pURL;
		posterLocation = pLocation;
		dlcId = pDlcId;
	}
}
