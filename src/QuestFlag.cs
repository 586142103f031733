/*
 * Holds one quest flag: an id, a description, and an int and a string value, filled in by the
 * constructor.
 */
using UnityEngine;

public class QuestFlag {
	public int flagId;
	public string description;
	public int intValue;
	public string strValue;

	public QuestFlag(int pFlagId, string pDescription, int pIntValue, string pStrValue) {
		flagId = pFlagId;
		description = pDescription;
		intValue = pIntValue;
		strValue = pStrValue;
	}
}
