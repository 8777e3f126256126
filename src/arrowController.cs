/*
 * Shows this arrow's mesh only while the main character stands idle in planning mode at the
 * location named by myLoc. It finds that character among objects tagged "characters" in Start, and
 * searches again in each later frame until one is found.
 */
using UnityEngine;

public class arrowController : MonoBehaviour
{
	public GameObject mainChar;
	public GameObject myLoc;
	public GameObject myDest;
	public bool arrowActive;
	public bool goalArrow;
	
	// Use this for initialization
	void Start ()
	{
		GameObject[] tempChars;
		tempChars = GameObject.FindGameObjectsWithTag("characters");
		// If several characters are flagged as MainChar, the last one in the search result is
		// kept.
		foreach (GameObject character in tempChars)
		{
			if (((UnitController)character.GetComponent("UnitController")).MainChar)
			{
				mainChar = character;
			}
		}
		arrowActive = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While no main character exists, the search is retried and the arrow's visibility is left
		// as it is.
		if (mainChar == null)
		{
			GameObject[] tempChars;
			tempChars = GameObject.FindGameObjectsWithTag("characters");
			foreach (GameObject character in tempChars)
			{
				if (((UnitController)character.GetComponent("UnitController")).MainChar)
				{
					mainChar = character;
				}
			}
		}
		else if (((UnitController)mainChar.GetComponent("UnitController")).MyState.Equals("IDLE") && BolaManager.planningMode)
		{
			// The match is by name: MyLocation must equal the myLoc object's name exactly.
			if (((UnitController)mainChar.GetComponent("UnitController")).MyLocation.Equals(myLoc.name))
			{
				GetComponentInChildren(typeof(MeshRenderer)).renderer.enabled = true;
				arrowActive = true;
			}
			else 
			{
				GetComponentInChildren(typeof(MeshRenderer)).renderer.enabled = false;
				arrowActive = false;
			}
		}
		else 
		{
			GetComponentInChildren(typeof(MeshRenderer)).renderer.enabled = false;
			arrowActive = false;
		}
	}
}
