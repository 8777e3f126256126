/*
 * Decides, on each level load, which characters, loot and location controllers are active for the
 * current level index, and places arriving characters at spawn points. Awake runs first: for a
 * sublevel it copies the spawn, waypoint, destination and handoff arrays from the matching spawn
 * data controller, then wakes or hibernates units and items by their MyActiveLvl. Start then
 * toggles location controllers and finds or creates the main character, moving it to the spawn
 * point whose index matches its handoff name. handoffLocations, Spawnpoints and Destinations are
 * read as parallel arrays sharing one index.
 */
using UnityEngine;
using System;

public class LevelController : MonoBehaviour
{
	public GameObject mainChar;
	public GameObject mainCharPattern;
	
	/// <summary>
	/// Name of the main character's handoff object; set only when its MyHandoff is non-null,
	/// otherwise the earlier value stays.
	/// </summary>
	public string mainCharHandoffLoc;
	public string CharHandoffLoc;
		
	public GameObject[] Spawnpoints;
	public GameObject[] Waypoints;
	public GameObject[] Destinations;
	public string[] handoffLocations;
	
	public GameObject CineCont;
	
	public bool sublevel;
	
	public GameObject[] tempNodes;
	
	/// <summary>
	/// Index shared by both handoff searches; it is not reset between searches, so a name with no
	/// match reuses the last found or preset index.
	/// </summary>
	public int handoffLocationIndex;
	
	void Awake()
	{
		// Only sublevels take their arrays from a spawn data controller; other levels keep the
		// arrays set on this component.
		if ( sublevel )
		{
			GameObject[] spawnDataControllers = GameObject.FindGameObjectsWithTag("spawnController");
			foreach ( GameObject spawnDataCont in spawnDataControllers )
			{
				// Every controller whose level matches overwrites the arrays, so if several match,
				// the last one found wins.
				if ( ((spawnDataController) spawnDataCont.GetComponent("spawnDataController")).MyActiveLvl == Application.loadedLevel)
				{
					Spawnpoints = ((spawnDataController) spawnDataCont.GetComponent("spawnDataController")).Spawnpoints;	
					Waypoints = ((spawnDataController) spawnDataCont.GetComponent("spawnDataController")).Waypoints;
					Destinations = ((spawnDataController) spawnDataCont.GetComponent("spawnDataController")).Destinations;
					handoffLocations = ((spawnDataController) spawnDataCont.GetComponent("spawnDataController")).handoffLocations;
				}
			}	
		}
		
		CineCont = GameObject.FindGameObjectWithTag("CinematicController");
		GameObject[] units = GameObject.FindGameObjectsWithTag("characters");
		foreach ( GameObject unit in units )
		{
			// Units belonging to this level are woken; units of any other level are put to sleep
			// in the else branch below.
			if ( ((UnitController) unit.GetComponent("UnitController")).MyActiveLvl == Application.loadedLevel)
			{
				if ( ((UnitController) unit.GetComponent("UnitController")).hibernating )
				{
					((UnitController) unit.GetComponent("UnitController")).meUnHibernate();
				}
				// Only non-main units that are mid-teleport and in the MOVING state are
				// repositioned here; the main character is handled in Start.
				if ( ((UnitController) unit.GetComponent("UnitController")).MyState.Equals("MOVING") && !((UnitController) unit.GetComponent("UnitController")).MainChar && ((UnitController) unit.GetComponent("UnitController")).teleporting)
				{
					CharHandoffLoc = ((UnitController) unit.GetComponent("UnitController")).MyHandoff.name;
					// Linear search for the first handoff name equal to the unit's handoff
					// object's name.
					for ( int y=0; y<handoffLocations.Length; y++ )
					{
						if ( handoffLocations[y].Equals(CharHandoffLoc) )
						{
							handoffLocationIndex=y;
							break;
						}
					}
					// Acts as a bounds-checked lookup of Spawnpoints[handoffLocationIndex]; an
					// index past the end moves nothing, e.g. index 3 with two spawn points.
					for ( int b=0; b<Spawnpoints.Length; b++ )
					{	
						if ( b == handoffLocationIndex )
						{
							unit.transform.position = Spawnpoints[b].transform.position;
							// The destination at the same index supplies the camera that is
							// switched on for the arrival.
							GameObject destinationCam = ((location) Destinations[b].GetComponent("location")).locCam;
							((Camera) destinationCam.GetComponent("Camera")).enabled = true;
							((UnitController) unit.GetComponent("UnitController")).MyState = "MOVING";
							((UnitController) unit.GetComponent("UnitController")).teleporting = false;
							break;
						}
					}
				}
			}
			else if ( ((UnitController) unit.GetComponent("UnitController")).MyActiveLvl != Application.loadedLevel && !((UnitController) unit.GetComponent("UnitController")).hibernating )
			{
				((UnitController) unit.GetComponent("UnitController")).meHibernate();
			}
		}
		
		GameObject[] items = GameObject.FindGameObjectsWithTag("items");
		foreach ( GameObject itm in items )
		{
			if ( ((LootController) itm.GetComponent("LootController")).MyActiveLvl == Application.loadedLevel)
			{
				// Dead loot stays hibernated even in its own level, while loot of other levels is
				// hibernated whether alive or not.
				if ( ((LootController) itm.GetComponent("LootController")).hibernating && ((LootController) itm.GetComponent("LootController")).alive)
				{
						((LootController)itm.GetComponent("LootController")).meUnHibernate();
				}
			}
			else if ( !((LootController) itm.GetComponent("LootController")).hibernating )
			{
				((LootController) itm.GetComponent("LootController")).meHibernate();
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		GameObject[] controllers = GameObject.FindGameObjectsWithTag("locationController");
		foreach ( GameObject cont in controllers )
		{
			// Location controllers are switched here in Start, after every Awake has run.
			if ( ((locationSysController) cont.GetComponent("locationSysController")).MyActiveLvl != Application.loadedLevel )
			{
				((locationSysController) cont.GetComponent("locationSysController")).meHibernate();
			}
			else
			{
				((locationSysController) cont.GetComponent("locationSysController")).meUnHibernate();
			}
		}
		
		GameObject[] units = GameObject.FindGameObjectsWithTag("characters");
		foreach( GameObject unit in units )
		{
			// If several units are flagged as main character, the last one found is kept.
			if ( ((UnitController) unit.GetComponent("UnitController")).MainChar )
			{
				mainChar = unit;
				if ( ((UnitController) mainChar.GetComponent("UnitController")).MyHandoff != null )
				{
					mainCharHandoffLoc =  ((UnitController) mainChar.GetComponent("UnitController")).MyHandoff.name;
				}
			}
		}
		
		
		if ( mainChar == null )
		{	
			// With no existing main character a new one is made from the pattern at the first
			// spawn point, so Spawnpoints must hold at least one entry.
			mainChar = Instantiate(mainCharPattern, Spawnpoints[0].transform.position, Quaternion.identity) as GameObject;
			mainChar.name = "goblin";
			if ( !((UnitController) mainChar.GetComponent("UnitController")).hibernating && ((UnitController) mainChar.GetComponent("UnitController")).MyActiveLvl != Application.loadedLevel )
			{
				((UnitController) mainChar.GetComponent("UnitController")).meHibernate();
			}
		}
		else if (mainChar != null && !((UnitController) mainChar.GetComponent("UnitController")).hibernating && ((UnitController) mainChar.GetComponent("UnitController")).MyState.Equals("MOVING") && !((UnitController) mainChar.GetComponent("UnitController")).hibernating && ((UnitController) mainChar.GetComponent("UnitController")).MyActiveLvl == Application.loadedLevel)
		{
			// Same handoff-name search as in Awake, using the main character's handoff name.
			for ( int y=0; y<handoffLocations.Length; y++ )
				{
					if ( handoffLocations[y].Equals(mainCharHandoffLoc) )
					{
						handoffLocationIndex=y;
						break;
					}
				}
				for ( int b=0; b<Spawnpoints.Length; b++ )
				{	
					if ( b == handoffLocationIndex )
					{
						
						// Moves the main character to the matched spawn point, sets the cinematic
						// controller to IDLE and enables the destination camera at that index.
						mainChar.transform.position = Spawnpoints[b].transform.position;
						
						((CinematicController) CineCont.GetComponent("CinematicController")).camState = "IDLE";
						
						GameObject destinationCam = ((location) Destinations[b].GetComponent("location")).locCam;
						((Camera) destinationCam.GetComponent("Camera")).enabled = true;
						
						((UnitController) mainChar.GetComponent("UnitController")).MyState = "MOVING";
						break;
					}
				}
			
		}
		
		// Final wake-up for a main character that belongs to this level but is still hibernating,
		// whether found or newly created.
		if ( ((UnitController) mainChar.GetComponent("UnitController")).hibernating && ((UnitController) mainChar.GetComponent("UnitController")).MyActiveLvl == Application.loadedLevel )
		{
			((UnitController) mainChar.GetComponent("UnitController")).meUnHibernate();
		}
	}

}
