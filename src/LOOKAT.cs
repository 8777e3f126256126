using UnityEngine;
using System.Collections.Generic;
using System;
using Bola;
using Bola.Goblin;

/// <summary>
/// Shows the item's description in the sidebar for the acting character; it has no effect on the
/// world.
/// </summary>
public class LOOKAT : BolaAction {
	
	public GameObject cineCont;
	private CinematicController cinematicController;
	public bool worldcutting;
	
	private GameObject actor;
	private GameObject item;
	private GameObject location;
	private UnitController actorController;
	private LootController itemController;
	private bool completed;
	private bool isDone;
	
	public LOOKAT(string name, Dictionary<string, GameObject> arguments) : base(name, arguments) {
		arguments.TryGetValue("character", out actor);
		arguments.TryGetValue("item", out item);

		worldcutting = false;
		
		cineCont = GameObject.FindWithTag("CinematicController");
		cinematicController = (CinematicController) cineCont.GetComponent("CinematicController");
		
		actorController = (UnitController) actor.GetComponent("UnitController");
		itemController = item.GetComponent<LootController>();
	}
	
	public override Predicate CheckPreconditions() {
		// The location is read from the item, or the character looked at, each time, so it
		// follows wherever that is now.
		location = itemController != null ? itemController.MyLocObj : item.GetComponent<UnitController>().MyLocObj;
		
		if (actorController.alive) {
			if (actorController.MyLocation.Equals(location.name)) {
				// No preconditions
			} else {
				// The "at" predicate names the item and its location, where the actor is not.
				return new Predicate("at", new GameObject[] { item, GameObject.Find(location.name) } );
			}
		} else {
			return new Predicate("alive", new GameObject[] { actor } );
		}
		
		return null;
	}
	
	public override void Execute() {
		Frame.prevState = worldState.save();
		// chance to level to where the action takes place
		if(actorController.MyActiveLvl != Application.loadedLevel){
			Application.LoadLevel(actorController.MyActiveLvl);
			worldcutting = true;
		}
		
		location = actorController.MyLocObj;
		if(!actorController.MainChar && !worldcutting)
			cinematicController.CutToCam(location.name, location.name, actor);
		else if(!actorController.MainChar && worldcutting)
			cinematicController.worldCut(location.name, actor);
		UpdateScore();
		
		Frame frame = (Frame)GameObject.Find("Sidebar").GetComponent("Frame");
		frame.Alert(item.GetComponent<Interactive>().description, item);
	}
	
	public override bool IsDone() {
		// Done as soon as the sidebar bubble closes, which means it waits on the player dismissing
		// the alert.
		if(!Frame.bubbleOn){
			return true;
		} else {
			return false;	
		}
	}
	
	public override Predicate CheckEffects() {
		return null;
	}
}
