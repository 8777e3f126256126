using UnityEngine;
using System;

/// <summary>
/// Every character: where it is, what it holds and what it is doing. A timed state (TAKING,
/// GIVING, EATING, ATTACKING, CASTING, DYING) lasts one second of game time, so it stands still
/// while the game is paused; then its effect takes place and the unit is IDLE again.
/// </summary>
public class UnitController : MonoBehaviour
{
	public static readonly int invMax = 5;
	
	public int MyActiveLvl;
	public bool MainChar;
	public bool alive = true;
	public string MyState = "IDLE";
	public GameObject MyLocObj;
	public string MyLocation;
	public GameObject MyDestination;
	public GameObject MyHandoff;
	public bool teleporting;
	public bool hibernating;
	public bool SoftFacing;
	public GameObject[] myInventory = new GameObject[invMax];
	public int inventoryCounter;
	public float speed = 1000f;
	
	private GameObject[] path;
	private int waypoint;
	private float timer;
	private Action effect;
	
	// Update is called once per frame
	void Update ()
	{
		if (hibernating)
		{
			return;
		}
		if (path != null)
		{
			Walk();
		}
		else if (effect != null)
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
			{
				Action done = effect;
				effect = null;
				MyState = "IDLE";
				done();
			}
		}
	}
	
	/// <summary>
	/// The first frame of a walk only turns the unit; then it moves through the waypoints at speed
	/// and ends exactly on the last one, which becomes its location.
	/// </summary>
	void Walk()
	{
		if (!SoftFacing)
		{
			SoftFacing = true;
			return;
		}
		Vector3 target = path[waypoint].transform.position;
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (transform.position == target && ++waypoint == path.Length)
		{
			MyLocObj = path[path.Length - 1];
			MyLocation = MyLocObj.name;
			path = null;
			MyState = "IDLE";
		}
	}
	
	void Timed(string state, Action then)
	{
		MyState = state;
		timer = 1f;
		effect = then;
	}
	
	public void meHibernate()
	{
		SetHibernating(true);
	}
	
	public void meUnHibernate()
	{
		SetHibernating(false);
	}
	
	void SetHibernating(bool value)
	{
		hibernating = value;
		GetComponent<Renderer>().enabled = !value;
		GetComponent<BoxCollider>().enabled = !value;
	}
	
	public bool hasItem(GameObject item)
	{
		return Array.IndexOf(myInventory, item) >= 0;
	}
	
	public void MeMove(GameObject[] path)
	{
		if (path == null || path.Length == 0)
		{
			return;
		}
		this.path = path;
		waypoint = 0;
		MyDestination = path[path.Length - 1];
		MyState = "MOVING";
		SoftFacing = false;
	}
	
	public void mePickup(GameObject item)
	{
		Timed("TAKING", () => item.GetComponent<LootController>().MoveTo(this));
	}
	
	public void meGive(GameObject item, GameObject recipient)
	{
		Timed("GIVING", () => item.GetComponent<LootController>().MoveTo(recipient.GetComponent<UnitController>()));
	}
	
	/// <summary>
	/// Teleport puts the caster on the bridge, where the teleport option sends it.
	/// </summary>
	public void meCast(string kind, GameObject target)
	{
		if (!kind.Equals("teleport"))
		{
			Timed("CASTING", () => { });
			return;
		}
		Timed("CASTING-TELEPORT", () => {
			MyLocObj = GameObject.Find("bridge");
			MyLocation = MyLocObj.name;
			transform.position = MyLocObj.transform.position;
		});
	}
	
	public void meAttack(GameObject target)
	{
		Timed("ATTACKING", () => target.GetComponent<UnitController>().meAffected("kill"));
	}
	
	/// <summary>
	/// Only "kill" changes anything: the unit dies at once and is DEAD a second later; the main
	/// character's death is told by the sidebar.
	/// </summary>
	public void meAffected(string spell)
	{
		if (!spell.Equals("kill"))
		{
			return;
		}
		alive = false;
		path = null;
		Timed("DYING", () => {
			MyState = "DEAD";
			if (MainChar)
			{
				GameObject.Find("Sidebar").GetComponent<Frame>().GoblinKilled();
			}
		});
	}
	
	public void meEat(GameObject food)
	{
		Timed("EATING", () => {
			if (food.GetComponent<LootController>().poisoned)
			{
				meAffected("kill");
			}
		});
	}
	
	public void mePoison(GameObject poison, GameObject food)
	{
		Timed("TAKING", () => {
			food.GetComponent<LootController>().poisoned = true;
			poison.GetComponent<LootController>().meDestroy(false);
		});
	}
	
	public object[] save()
	{
		object[] state = new object[10];
		state[0] = transform.position;
		state[1] = MyState;
		state[2] = alive;
		state[3] = MyLocObj;
		state[4] = MyLocation;
		state[5] = MyDestination;
		state[6] = myInventory.Clone();
		state[7] = inventoryCounter;
		state[8] = hibernating;
		state[9] = SoftFacing;
		return state;
	}
	
	/// <summary>
	/// Puts the unit back as saved; a walk or timed state under way is dropped.
	/// </summary>
	public void load(object[] state)
	{
		path = null;
		effect = null;
		transform.position = (Vector3) state[0];
		MyState = (string) state[1];
		alive = (bool) state[2];
		MyLocObj = (GameObject) state[3];
		MyLocation = (string) state[4];
		MyDestination = (GameObject) state[5];
		myInventory = (GameObject[]) ((GameObject[]) state[6]).Clone();
		inventoryCounter = (int) state[7];
		SetHibernating((bool) state[8]);
		SoftFacing = (bool) state[9];
	}
}
