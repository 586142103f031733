/*
 * Fills the static trainingsList from the database, creating one Training per row of Trainings
 * joined to Activities.
 */
using UnityEngine;
using System.Collections.Generic;


public class Trainings{
		
	public static List<Training> trainingsList = new List<Training>();
	public static Training[] initialTrainingsList = new Training[]{};

	public static void Save() {
	}
	
	public static void Load() {
		// Clearing first makes a reload replace the list instead of appending to it.
		trainingsList.Clear ();
		// Because of the inner join, a training with no matching Activities row is not loaded.
		// Rows arrive in ascending sortOrder, which is the order trainingsList keeps.
		string queryString = "SELECT * FROM " + "Trainings " + "INNER JOIN Activities ON (Trainings.activityId = Activities.activityId)" + " ORDER BY " + "sortOrder ASC";
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, queryString);
		while (query.Step()) {
			trainingsList.Add(new Training(
					query.GetInteger("activityId"),
					query.GetInteger("sortOrder"),
					query.GetString("title"),
					query.GetString("description"),
					query.GetInteger("timeRequired"),
					query.GetInteger("timeLeft"),
					query.GetInteger("gemsToFinish"),
					query.GetInteger("rewardId")
					));
		}
		query.Release ();
	}
}
