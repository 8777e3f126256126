/*
 * Stores a level number together with spawn points, waypoints, destinations and handoff location
 * names.
 */
using UnityEngine;

public class spawnDataController : MonoBehaviour
{
	public int MyActiveLvl;
	public GameObject[] Spawnpoints;
	public GameObject[] Waypoints;
	public GameObject[] Destinations;
	public string[] handoffLocations;
}
