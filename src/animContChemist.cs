/*
 * Picks the chemist's animation each frame from the UnitController's state string. Start caches
 * the child Animation and the unit. Update checks the state against each name in turn and
 * cross-fades the matching clip, and TAKING and GIVING are kept out of the idle fallback.
 */
using UnityEngine;

public class animContChemist : MonoBehaviour {

	public Animation myAnim;
	UnitController myUnit;
	public string myState;
	
	float derpTimer;

	// Use this for initialization
	void Start () {
		myAnim = GetComponentInChildren<Animation>();
		myUnit = GetComponent<UnitController>();
		myState = "IDLING";
		
		derpTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Idling
		if(myUnit.MyState.Equals("IDLE")) {
			myState = "IDLING";
			myAnim.CrossFade("idle1");
		}
		
		// Taking - holding out a hand
		if(myUnit.MyState.Equals("TAKING") || myUnit.MyState.Equals("GIVING")) {
			myAnim.CrossFade("action5");
		}
		
		// Moving
		if((myUnit.MyState.Equals("MOVING")) && myUnit.SoftFacing) {
			myAnim.CrossFade("walk1");
			animation["walk1"].speed = 1.45f;
		}
		else if(!myUnit.MyState.Equals("TAKING") && !myUnit.MyState.Equals("GIVING")) {
			myAnim.CrossFade("idle1");
		}
		
		// Eating
		if(myUnit.MyState.Equals("EATING")) {
			myAnim.CrossFade("action9");
		}
		
		// Attacking
		if(myUnit.MyState.Equals("ATTACKING")) {
			myAnim.CrossFade("1h_attack2");
			animation["1h_attack2"].speed = 0.275f;
		}
		
		// Casting
		if(myUnit.MyState.Equals("CASTING") || myUnit.MyState.Equals("CASTING-TELEPORT")) {
			myAnim.CrossFade("action5");
		}
		
		// Dying
		if(myUnit.MyState.Equals("DYING")) {
			// The death clip waits while dying time adds up. At 60 fps, 0.5 s takes about 30
			// frames, and then dead2 plays at 0.7 speed.
			derpTimer += Time.deltaTime;
			if(derpTimer >= 0.5f) {
				myAnim.CrossFade("dead2");
				animation["dead2"].speed = 0.7f;
			}
		}
	}
}
