/*
 * Keeps the witch's Animation in step with her UnitController state each frame. Clips for idle,
 * walk, trading, eating, attacking and casting are faded in by separate checks, and the last
 * matching check wins. The dying clip is held back for half a second.
 */
using UnityEngine;

public class animContWitch : MonoBehaviour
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
		// Any state other than MOVING with SoftFacing set fades back to idle1 here, before the
		// action checks below run.
		if (myUnit.MyState.Equals("MOVING") && myUnit.SoftFacing)
		{
			myAnim.CrossFade("walk1");
			animation["walk1"].speed = 1.45f;
		}
		else 
			myAnim.CrossFade("idle1");
			
		if (myUnit.MyState.Equals("TAKING") || myUnit.MyState.Equals("GIVING"))
		{
			myAnim.CrossFade("action5");
		}
		if (myUnit.MyState.Equals("EATING"))
		{
			myAnim.CrossFade("action9");
		}
		if (myUnit.MyState.Equals("ATTACKING"))
		{
			myAnim.CrossFade("1h_attack2");
			animation["1h_attack2"].speed = 0.275f;
			
		}
		if (myUnit.MyState.Equals("CASTING") || myUnit.MyState.Equals("CASTING-TELEPORT"))
		{
			myAnim.CrossFade("action5");
		}
		if (myUnit.MyState.Equals("DYING"))
		{
			derpTimer += Time.deltaTime;
			// The state must stay DYING for 0.5 s in total before dead2 fades in at 0.7 speed.
			if (derpTimer >= 0.5f)
			{
				myAnim.CrossFade("dead2");
				animation["dead2"].speed = 0.7f;
			}
		}
	}
}
