/*
 * Pairs a game id with its last visit time, and provides a lookup and a text export over
 * Globals.visitedGameIds.
 */
using UnityEngine;

public class VisitRecord {
	public string gameId;
	public System.DateTime lastVisitTime;
	public VisitRecord(string pGameId, System.DateTime pLastVisitTime) {
		gameId = pGameId;
		lastVisitTime = pLastVisitTime;
	}

	public static VisitRecord FindRecordOfId(string pGameId) {
		foreach(VisitRecord record in Globals.visitedGameIds) {
			if (record.gameId.Equals(pGameId)) {
				return record;
			}
		}
		return null;
	}

	public static string GetRecordsAsString() {
		string output = string.Empty;
		foreach (VisitRecord record in Globals.visitedGameIds) {
			if (! output.Equals(string.Empty))
				output+="|";
			// Records are joined with |, each written as id,year-month-day-hour-minute-second with
			// no zero padding, so five minutes prints as 5, not 05. With no records the result is
			// an empty string.
			output+=record.gameId+","+record.lastVisitTime.Year+"-"+record.lastVisitTime.Month+"-"+record.lastVisitTime.Day+"-"+record.lastVisitTime.Hour+"-"+record.lastVisitTime.Minute+"-"+record.lastVisitTime.Second;
		}
		return output;
	}
}
