/*
 * Turns the guard's UnitController state into an animation each frame. Idle and walk fades come
 * first, then eating, trading, attacking and casting fades override them. Dying switches to dead2
 * after 0.65 s have built up in derpTimer.
 */
using UnityEngine;

public class animContGuard : MonoBehaviour
{
	private Animation myAnim;
	private UnitController myUnit;
	public string myState;
	private float derpTimer;
	
	// Use this for initialization
	void Start()
	{
		myAnim = GetComponentInChildren<Animation>();
		myUnit = GetComponent<UnitController>();
		myState = "IDLING";
		derpTimer = 0f;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (myUnit.MyState.Equals("IDLE"))
		{
			myState = "IDLING";
			myAnim.CrossFade("idle1");
		}
		// Walking needs both the MOVING state and SoftFacing; moving without SoftFacing falls back
		// to idle1.
		if (myUnit.MyState.Equals("MOVING") && myUnit.SoftFacing)
		{
			myAnim.CrossFade("walk1");
			animation["walk1"].speed = 1.45f;
		}
		else
			myAnim.CrossFade("idle1");
			
		if (myUnit.MyState.Equals("EATING"))
		{
			myAnim.CrossFade("action9");
		}
			
		if (myUnit.MyState.Equals("TAKING") || myUnit.MyState.Equals("GIVING"))
		{
			myAnim.CrossFade("action5");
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
			// At 60 frames per second, about 39 frames of DYING pass before dead2 starts, slowed
			// to 0.7 speed.
			if (derpTimer >= 0.65f)
			{
				myAnim.CrossFade("dead2");
				animation["dead2"].speed = 0.7f;
			}
		}
	}
}
