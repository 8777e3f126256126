/*
 * Chooses the crocodile's animation each frame from the state string on its UnitController. A
 * CrossFade issued by a later check in Update replaces an earlier one in the same frame. Once the
 * unit is dying, the death clip starts after half a second.
 */
using UnityEngine;

public class animContCroc : MonoBehaviour
{
	private Animation myAnim;
	private UnitController myUnit;
	public string myState;
	/// <summary>
	/// Counts the seconds spent in DYING, starting from zero in Start.
	/// </summary>
	private float derpTimer;
	
	// Use this for initialization
	void Start ()
	{
		myAnim = GetComponentInChildren<Animation>();
		myUnit = GetComponent<UnitController>();
		myState = "IDLING";
		derpTimer = 0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (myUnit.MyState.Equals("IDLE"))
		{
			myState = "IDLING";
			myAnim.CrossFade("swim");
		}
		if (myUnit.MyState.Equals("MOVING") && myUnit.SoftFacing)
		{
			myAnim.CrossFade("walk");
			animation["walk"].speed = 1.45f;
		}
		else 
			myAnim.CrossFade("swim");
			
		if (myUnit.MyState.Equals("ATTACKING"))
		{
			myAnim.CrossFade("biteLow");
			// A speed of 0.45 stretches the bite: a 1 s clip would take about 2.2 s.
			animation["biteLow"].speed = 0.45f;
			
		}
		if (myUnit.MyState.Equals("DYING"))
		{
			derpTimer += Time.deltaTime;
			if (derpTimer >= 0.5f)
			{
				myAnim.CrossFade("death");
			}
		}
	}
}
