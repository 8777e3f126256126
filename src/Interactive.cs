/*
 * Holds the interaction options a game object offers, with its texts, icon and the names of items
 * it wants in exchange. Awake picks the option set from the object's LootController, and Start
 * counts the options into numOptions. hide, show and RadialInit later reset that count. trade
 * matches wanted names against an inventory, pddl turns one option and an actor into an action
 * string, and save and load carry the options, count and bloodMoney flag.
 */
using UnityEngine;
using System;
using Bola;

public class Interactive : MonoBehaviour {
	
	public Interact[] options;
	public string[] exchange;
	public int numOptions;
	public int hiddenOptions;
	public bool bloodMoney;
	
	public string talk;
    public string description;
	public string shortDescription;
	public Texture2D icon;
	
	void Awake () {
		// Objects without a LootController keep the options assigned to them; otherwise a
		// non-empty MyTradeOwner wins over owned, which wins over ground options.
		if (gameObject.GetComponent<LootController>() != null)
		{
			if (gameObject.GetComponent<LootController>().MyTradeOwner != null && !gameObject.GetComponent<LootController>().MyTradeOwner.Equals(string.Empty))
				options = gameObject.GetComponent<LootController>().forSaleOptions;
			else if (gameObject.GetComponent<LootController>().owned)
				options = gameObject.GetComponent<LootController>().inventoryOptions;
			else
				options = gameObject.GetComponent<LootController>().groundOptions;

			// Objects named money_2 or torch end on ground options with the object named bandit as
			// owner, whatever was chosen above.
			if (this.gameObject.name.Equals("money_2") || this.gameObject.name.Equals("torch")) {
				this.gameObject.GetComponent<LootController>().MyOwnerObj = GameObject.Find("bandit");
				options = this.gameObject.GetComponent<LootController>().groundOptions;
			}
		}
	}
	
	/// <summary>
	/// The outer loop runs over exchange, so the earliest wanted name that the inventory holds
	/// wins: with exchange {a, b} and an inventory holding b then a, it returns a. Null slots are
	/// skipped, and null means no match.
	/// </summary>
	public GameObject trade(GameObject[] inventory) {
		foreach (string want in exchange) {
			foreach (GameObject g in inventory) {
				if (g == null)
					continue;
				if (want.Equals(g.name)) {
					return g;
				}
			}
		}
		
		return null;
	}
	
	bool contains(Interact option)
	{
		foreach(Interact curr in options)
			if(curr == option)
				return true;
		return false;
	}

	// Use this for initialization
	void Start () {
		if(options == null){
			return;	
		}
		// Adds one per option to whatever numOptions already holds, so a starting value of 0 ends
		// as options.Length.
		foreach(Interact option in options)
		{
			numOptions++;	
		}
	}
	
	public void hide() {
		// With 5 options and hiddenOptions 2, for example, this leaves 3.
		numOptions = options.Length - hiddenOptions;
	}
	
	public void show(GameObject[] inventory) {
		numOptions = options.Length;
	}
	
	public void RadialInit(GameObject mainChar)
	{
		// When the main character holds nothing this object wants and Trade is one of the options,
		// one option is dropped from the count, so 4 becomes 3.
		numOptions = options.Length;
		// adjust the fact that the goblin doesn't have the object...yet
		GameObject temp = trade(mainChar.GetComponent<UnitController>().myInventory);
		if(temp == null) {
			if (contains(Interact.Trade)) {
				numOptions = options.Length - 1;
			}
		}
	}
	
	public object[] save() {
		// Slots 0 to 2 hold options, numOptions and bloodMoney; load reads back the same indices
		// with casts, so both methods must keep this layout.
		object[] state = new object[9];
		state[0] = options;
		state[1] = numOptions;
		state[2] = bloodMoney;
		return state;
	}
	
	public void load(object[] state) {
		options = (Interact[]) state[0];
		numOptions = (int) state[1];
		bloodMoney = (bool) state[2];
	}
	
	/// <summary>
	/// Builds the action string for option i with actor as the character and this object as item,
	/// target or partner. Some results begin with @, I2 or #, or hold the literal word something;
	/// they are returned as written.
	/// </summary>
	public string pddl(Interact i, GameObject actor) {
		switch (i) {
		case Interact.Attack:
				return "(action=attack character=" + actor.transform.name + " target=" + this.gameObject.transform.name + " location=" + actor.GetComponent<UnitController>().MyLocation + ")";
		case Interact.Walk:
			return "(action=walk character=" + actor.transform.name + " from=" + actor.GetComponent<UnitController>().MyLocation + " to=" + this.gameObject.transform.name + ")";
		case Interact.Take:
				return "(action=pickup character=" + actor.transform.name + " item=" + this.gameObject.transform.name + " location=" + (this.gameObject.GetComponent<LootController>().MyLocObj).name + ")";
		case Interact.Give:
			return "@(action=give character=" + actor.transform.name + " item=" + this.gameObject.transform.name + " receiver=something location=" + actor.GetComponent<UnitController>().MyLocation + ")";
		case Interact.Poison:
			return "I2(action=poison character=" + actor.transform.name + " poison=" + this.gameObject.transform.name + " food=something)";
		case Interact.Eat:
			return "(action=eat character=" + actor.transform.name + " food=" + this.gameObject.transform.name + ")";
		case Interact.TalkTo:
			return "(action=talkto character=" + actor.transform.name + " partner=" + this.gameObject.transform.name + ")";
		case Interact.Cast:
			// A spell type with no case here falls to the break and ends with null.
			switch (this.gameObject.GetComponent<LootController>().mySpellType) {
			case spellType.light:
				return "(action=cast_light_spell character=" + actor.transform.name + " spell=" + this.gameObject.transform.name + " light=" + this.gameObject.GetComponent<LootController>().mySummon.name + ")";
			case spellType.love:
				return "@(action=cast_love_spell character=" + actor.transform.name + " spell=" + this.gameObject.transform.name + " target=something interest=witch location=somewhere)";
			case spellType.kill:
				return "@(action=cast_kill_spell character=" + actor.transform.name + " spell=" + this.gameObject.transform.name + " target=something location=somewhere)";
			case spellType.alchemy:
				return "I2(action=cast_alchemy_spell character=" + actor.transform.name + " spell=" + this.gameObject.transform.name + " item=something money=spell_money)";
			case spellType.teleport:
				return "(action=cast_teleport_spell character=" + actor.transform.name + " spell=" + this.gameObject.transform.name + " from=" + actor.GetComponent<UnitController>().MyLocation + " to=bridge)";
			}
			break;
		case Interact.Trade:
			// Find goblin's inventory
			GameObject[] inv = (actor.GetComponent<UnitController>()).myInventory;
			GameObject match = trade(inv);
			
			// With no wanted item in the actor's inventory, a message starting with # is returned
			// instead of a trade action.
			if (match == null)
				return "#You don't have what I want.";
			return "(action=trade character=" + actor.transform.name + " character_item=" + match.transform.name
				+ " seller=" + this.gameObject.GetComponent<LootController>().MyOwnerObj.name + " seller_item=" + this.gameObject.transform.name
				+ " location=" + actor.GetComponent<UnitController>().MyLocation
				+ ")";
		case Interact.LookAt:
            // The log line always names goblin as character, while the returned string uses the
            // actor's name.
            LoggingController.logControl.Log("(action=LOOKAT character=goblin target=" + this.gameObject.name + ")");
			return "(action=lookat character=" + actor.transform.name + " item=" + this.gameObject.name + ")";
		}
		
		// Options with no case, and unmatched spell types, return null.
		return null;
	}
}
