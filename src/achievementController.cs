/*
 * Static counters for humans killed, unarmed humans killed, items stolen, spells cast and trades;
 * Reset sets all five back to zero.
 */
using UnityEngine;
using System.Xml.Serialization;

public class achievementController : MonoBehaviour {
	public static int numHumansKilled = 0;
	public static int numUnarmedHumansKilled;
	public static int numItemsStolen;
	public static int numSpellsCast;
	public static int numTrades;
	
	public static void Reset() {
		numHumansKilled = 0;
		numUnarmedHumansKilled = 0;
		numItemsStolen = 0;
		numSpellsCast = 0;
		numTrades = 0;
	}
}
