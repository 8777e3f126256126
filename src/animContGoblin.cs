/*
 * Drives the goblin's Animation from its UnitController state every frame, with separate clips for
 * trading, eating, casting, attacking and dying. Each later matching check issues its own
 * CrossFade, which replaces the idle fade that the MOVING test's else branch starts for every
 * state that is not moving.
 */
using UnityEngine;

public class animContGoblin : MonoBehaviour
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
			myAnim.CrossFade("idle1");
		}
		if (myUnit.MyState.Equals("MOVING") && myUnit.SoftFacing)
		{
			myAnim.CrossFade("walk1");
			animation["walk1"].speed = 1.8f;
		}
		else
			myAnim.CrossFade("idle1");
			
		if (myUnit.MyState.Equals("TAKING") || myUnit.MyState.Equals("GIVING"))
		{
			myAnim.CrossFade("action5");
		}
		if (myUnit.MyState.Equals("ATTACKING"))
		{
			myAnim.CrossFade("2h_attack2");
			// At 0.245 the two-handed attack plays at roughly a quarter of normal speed.
			animation["2h_attack2"].speed = 0.245f;
		}
		if (myUnit.MyState.Equals("EATING"))
		{
			myAnim.CrossFade("action9");
		}
		if (myUnit.MyState.Equals("CASTING") || myUnit.MyState.Equals("CASTING-TELEPORT"))
		{
			myAnim.CrossFade("action5");
		}
		if (myUnit.MyState.Equals("DYING"))
		{
			derpTimer += Time.deltaTime;
			// The death clip waits 0.65 s of DYING and then plays at 1.5 times normal speed.
			if (derpTimer >= 0.65f)
			{
				myAnim.CrossFade("dead1");
				animation["dead1"].speed = 1.5f;
			}
		}
		if (myUnit.MyState.Equals("DEAD"))
		{
			// Clearing the timer in DEAD makes a later DYING phase wait the full 0.65 s again.
			derpTimer = 0f;
		}
		
	}
}
