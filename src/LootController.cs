using UnityEngine;
using System;

/// <summary>
/// Every item: who holds it, who owns it and what it is. A held item is where its holder is, and
/// offers inventoryOptions to the main character and forSaleOptions when anyone else holds it.
/// </summary>
public class LootController : MonoBehaviour
{
	public int MyActiveLvl;
	public bool hibernating;
	public bool alive = true;
	public bool owned;
	public bool poisoned;
	public bool drink;
	public string MyTradeOwner;
	public GameObject MyOwnerObj;
	public GameObject MyLocObj;
	public string MyLocation;
	public itemType myType;
	public spellType mySpellType;
	public GameObject mySummon;
	public Interact[] groundOptions;
	public Interact[] inventoryOptions;
	public Interact[] forSaleOptions;
	
	private bool dying;
	private float dieTimer;
	
	// Update is called once per frame
	void Update ()
	{
		UnitController holder = Holder();
		if (holder != null)
		{
			MyLocObj = holder.MyLocObj;
			MyLocation = holder.MyLocation;
		}
		if (dying)
		{
			dieTimer -= Time.deltaTime;
			if (dieTimer <= 0)
			{
				meDestroy(false);
			}
		}
	}
	
	/// <summary>
	/// The unit whose inventory holds this item, or null when it lies on the ground.
	/// </summary>
	UnitController Holder()
	{
		if (MyOwnerObj == null)
		{
			return null;
		}
		UnitController unit = MyOwnerObj.GetComponent<UnitController>();
		return unit != null && unit.hasItem(gameObject) ? unit : null;
	}
	
	/// <summary>
	/// Takes the item out of its holder's inventory and returns the slot it had, or -1.
	/// </summary>
	int Leave()
	{
		UnitController holder = Holder();
		if (holder == null)
		{
			return -1;
		}
		int slot = Array.IndexOf(holder.myInventory, gameObject);
		holder.myInventory[slot] = null;
		holder.inventoryCounter--;
		return slot;
	}
	
	void HeldBy(UnitController holder, int slot)
	{
		holder.myInventory[slot] = gameObject;
		holder.inventoryCounter++;
		MyOwnerObj = holder.gameObject;
		MyTradeOwner = holder.name;
		owned = holder.MainChar;
		MyLocObj = holder.MyLocObj;
		MyLocation = holder.MyLocation;
		GetComponent<Interactive>().options = owned ? inventoryOptions : forSaleOptions;
		Show(false);
	}
	
	/// <summary>
	/// The item leaves whoever held it for the holder's first free slot, and is hidden.
	/// </summary>
	public void MoveTo(UnitController holder)
	{
		int slot = Array.IndexOf(holder.myInventory, null);
		if (slot >= 0)
		{
			Leave();
			HeldBy(holder, slot);
		}
	}
	
	void Show(bool value)
	{
		GetComponent<Renderer>().enabled = value;
		GetComponent<BoxCollider>().enabled = value;
	}
	
	public void meHibernate()
	{
		hibernating = true;
		Show(false);
	}
	
	public void meUnHibernate()
	{
		hibernating = false;
		Show(true);
	}
	
	public void meMakeVisible()
	{
		GetComponent<Renderer>().enabled = true;
	}
	
	public void meTimedDie(float seconds)
	{
		dying = true;
		dieTimer = seconds;
	}
	
	/// <summary>
	/// The item is gone from the world and its holder's inventory; with summon, mySummon takes the
	/// freed slot (the light spell's torch, the alchemy spell's money).
	/// </summary>
	public void meDestroy(bool summon)
	{
		UnitController holder = Holder();
		int slot = Leave();
		alive = false;
		dying = false;
		Show(false);
		if (summon && mySummon != null && holder != null)
		{
			mySummon.GetComponent<LootController>().alive = true;
			mySummon.GetComponent<LootController>().HeldBy(holder, slot);
		}
	}
	
	public object[] save()
	{
		object[] state = new object[11];
		state[0] = alive;
		state[1] = owned;
		state[2] = poisoned;
		state[3] = MyTradeOwner;
		state[4] = MyOwnerObj;
		state[5] = MyLocObj;
		state[6] = MyLocation;
		state[7] = hibernating;
		state[8] = GetComponent<Renderer>().enabled;
		state[9] = GetComponent<BoxCollider>().enabled;
		state[10] = transform.position;
		return state;
	}
	
	/// <summary>
	/// Puts the item back as saved; a timed death under way is dropped.
	/// </summary>
	public void load(object[] state)
	{
		dying = false;
		alive = (bool) state[0];
		owned = (bool) state[1];
		poisoned = (bool) state[2];
		MyTradeOwner = (string) state[3];
		MyOwnerObj = (GameObject) state[4];
		MyLocObj = (GameObject) state[5];
		MyLocation = (string) state[6];
		hibernating = (bool) state[7];
		GetComponent<Renderer>().enabled = (bool) state[8];
		GetComponent<BoxCollider>().enabled = (bool) state[9];
		transform.position = (Vector3) state[10];
	}
}
