/*
 * Defines a pickup action in which a character takes an item at a location. CheckPreconditions
 * returns the first unmet condition as a Predicate, or null when all hold. Execute may switch
 * level, cuts the camera for characters other than the main character, scores, marks the pickup as
 * stealing when the item has a trade owner other than goblin, and starts the pickup. IsDone waits
 * for the item's LootController to report owned and then records any theft once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Bola;
using Bola.Goblin;

public class PICKUP : BolaAction {
	
	public GameObject cineCont;
	private CinematicController cinematicController;
	public bool worldcutting;
	
	public GameObject actor;
	public GameObject item;
	public GameObject location;
	private UnitController actorController;
	private location itemLocation;
	private LootController lootController;
	private string prevOwner;

	private bool completed;
	private bool isDone;
	public bool stealing;

	public PICKUP(string name, Dictionary<string, GameObject> arguments) : base(name, arguments) {
		arguments.TryGetValue("character", out actor);
		arguments.TryGetValue("item", out item);
		arguments.TryGetValue("location", out location);
		
		worldcutting = false;
		
		cineCont = GameObject.FindWithTag("CinematicController");
		cinematicController = (CinematicController) cineCont.GetComponent("CinematicController");
		
		actorController = (UnitController) actor.GetComponent("UnitController");
		lootController = (LootController) item.GetComponent("LootController");
		itemLocation = (location) this.location.GetComponent("location");
	}
	
	public override Predicate CheckPreconditions() {
		if (actorController.alive) {
			if (lootController.MyLocation.Equals(location.name)) {
				if (actorController.MyLocation.Equals(location.name)) {
					// Ensure the actor currently has inventory space
					if (actorController.inventoryCounter < UnitController.invMax) {
						// you're all good to go
					} else {
						return new Predicate("full", new GameObject[] { actor } );
					}
				} else {
					return new Predicate("at", new GameObject[] { actor, GameObject.Find(location.name) } );
				}
			} else {
				return new Predicate("at", new GameObject[] { item, GameObject.Find(location.name) } );
			}
		} else {
			return new Predicate("alive", new GameObject[] { actor } );
		}
		
		return null;
	}
	
	public override void Execute() {
		// chance to level to where the action takes place
		if(actorController.MyActiveLvl != Application.loadedLevel){
			Application.LoadLevel(actorController.MyActiveLvl);
			worldcutting = true;
		}
		
		if(!actorController.MainChar && !worldcutting)
			cinematicController.CutToCam(location.name, location.name, actor);
		else if(!actorController.MainChar && worldcutting)
			cinematicController.worldCut(location.name, actor);
		
		UpdateScore();
		
		// prevOwner keeps the owner's name so IsDone can find that character by name for the thief
		// message.
		if (item.GetComponent<LootController>().MyTradeOwner != null && !item.GetComponent<LootController>().MyTradeOwner.Equals(string.Empty) && !item.GetComponent<LootController>().MyTradeOwner.Equals("goblin")) {
			prevOwner = item.GetComponent<LootController>().MyTradeOwner;
			stealing = true;
		}

		actorController.mePickup(item);
	}
	
	public override bool IsDone() {
		if (lootController.owned) {
			// The completed flag limits the theft count and message to the first call that sees
			// the item owned; later calls just return true.
			if (!completed) {
				if (stealing) {
					// The theft count only moves outside planning mode, but the message is shown
					// either way.
					if(!BolaManager.planningMode)
						achievementController.numItemsStolen++;
					GameObject.Find("Sidebar").GetComponent<Frame>().scroll("Stop, thief! That's mine!", GameObject.Find(prevOwner));
				} else if (item.GetComponent<Interactive>().bloodMoney && !BolaManager.planningMode) {
					achievementController.numItemsStolen++;
				}
				completed = true;
			}
			return true;
		}
		
		return false;
	}
	
	public override Predicate CheckEffects() {
		return null;
	}
}
