/*
 * Chooses the wolf's clip each frame from its UnitController state: idleLookAround at rest, walk
 * while moving with SoftFacing, standBite when attacking. The death clip follows half a second of
 * dying.
 */
using UnityEngine;

public class animContWolf : MonoBehaviour
{
	private Animation myAnim;
	private UnitController myUnit;
	public string myState;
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
			myAnim.CrossFade("idleLookAround");
		}
		if (myUnit.MyState.Equals("MOVING") && myUnit.SoftFacing)
		{
			myAnim.CrossFade("walk");
			animation["walk"].speed = 1.2f;
		}
		else 
			myAnim.CrossFade("idleLookAround");
			
		// This check comes after the idle fallback, so its fade replaces idleLookAround in the
		// same frame.
		if (myUnit.MyState.Equals("ATTACKING"))
		{
			myAnim.CrossFade("standBite");
			animation["standBite"].speed = 0.45f;
			
		}
		if (myUnit.MyState.Equals("DYING"))
		{
			derpTimer += Time.deltaTime;
			// The dead clip is faded in only once derpTimer reaches half a second of DYING.
			if (derpTimer >= 0.5f)
			{
				myAnim.CrossFade("dead");
			}
		}
	}
}
