/*
 * Holds up to ten waypoint paths for a place and returns the path whose position in destNames
 * matches a destination name.
 */
using UnityEngine;

public class location : MonoBehaviour
{
	public GameObject[] destination1;
	public GameObject[] destination2;
	public GameObject[] destination3;
	public GameObject[] destination4;
	public GameObject[] destination5;
	public GameObject[] destination6;
	public GameObject[] destination7;
	public GameObject[] destination8;
	public GameObject[] destination9;
	public GameObject[] destination10;
	public string[] destNames;
	public GameObject locCam;
	public bool worldPortal;
	public int jumpScene;
	public bool hibernating;
	public bool dark;
	
	public GameObject[] getPath(string dest)
	{
		// The first matching name wins: destNames {"hall","gate"} with "gate" gives i = 1 and
		// returns destination2. A match at index 10 or later, or no match, returns null, and a
		// null dest throws on Equals.
		for (int i = 0; i < destNames.Length; i++)
		{
			if (dest.Equals(destNames[i]))
			{
				if (i == 0)
					return destination1;
				if (i == 1)
					return destination2;
				if (i == 2)
					return destination3;
				if (i == 3)
					return destination4;
				if (i == 4)
					return destination5;
				if (i == 5)
					return destination6;
				if (i == 6)
					return destination7;
				if (i == 7)
					return destination8;
				if (i == 8)
					return destination9;
				if (i == 9)
					return destination10;
			}
		}
		return null;
	}
}
