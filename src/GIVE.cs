/*
 * Defines a give action in which a character hands an item to a receiver at a location, built from
 * a dictionary of named GameObject arguments. The constructor resolves those arguments and their
 * controller components once. CheckPreconditions returns the first unmet condition as a Predicate,
 * or null when all hold. Execute may switch level, cuts the camera for characters other than the
 * main character, scores, and starts the hand-over. IsDone then reads controller state to see
 * whether the item has moved.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Bola;
using Bola.Goblin;

public class GIVE : BolaAction {
	
	public GameObject cineCont;
	private CinematicController cinematicController;
	public bool worldcutting;
	
	private GameObject actor;
	private GameObject recipient;
	private GameObject item;
	private GameObject location;
	private UnitController actorController;
	private UnitController recipientController;
	private location itemLocation;
	
	private bool completed;
	private bool isDone;
	
	/// <summary>
	/// A key missing from the dictionary leaves its field null, so a missing character, receiver or
	/// location makes the GetComponent calls below throw.
	/// </summary>
	public GIVE(string name, Dictionary<string, GameObject> arguments) : base(name, arguments) {
		arguments.TryGetValue("character", out actor);
		arguments.TryGetValue("receiver", out recipient);
		arguments.TryGetValue("item", out item);
		arguments.TryGetValue("location", out location);
		worldcutting = false;
		
		cineCont = GameObject.FindWithTag("CinematicController");
		cinematicController = (CinematicController) cineCont.GetComponent("CinematicController");
		
		actorController = (UnitController) actor.GetComponent("UnitController");
		recipientController = (UnitController) recipient.GetComponent("UnitController");
		itemLocation = (location) this.location.GetComponent("location");
	}
	
	/// <summary>
	/// Checks run in a fixed order and only the first failure is returned; a recipient named wolf,
	/// for example, gets nonSapientRecipient before anyone's liveness is read.
	/// </summary>
	public override Predicate CheckPreconditions() {
		// Ensure the recipient is not a non-sapient creature
		if (recipient.name.Equals("wolf") || recipient.name.Equals("crocodile")) {
			return new Predicate("nonSapientRecipient", new GameObject[] { recipient } );
		}
		
		// If the actor is alive, proceed with the rest of the preconditions
		if (actorController.alive) {
			// Check to see if the recipient is alive
			if (recipientController != null && recipientController.alive) {
				// Ensure the actor and recipient are both at the same location
				if (recipientController.MyLocation.Equals(location.name)) {
					if (actorController.MyLocation.Equals(location.name)) {
						// Ensure the actor currently has the item to give
						if (actorController.hasItem(item) == false) {
							return new Predicate("has", new GameObject[] { item } );
						}
					} else {
						return new Predicate("at", new GameObject[] { actor, GameObject.Find(location.name) } );
					}
				} else {
					return new Predicate("at", new GameObject[] { recipient, GameObject.Find(location.name) } );
				}
			} else {
				return new Predicate("alive", new GameObject[] { recipient } );
			}	
		} else {
			return new Predicate("alive", new GameObject[] { actor } );
		}
		
		// Reached only when the actor holds the item and so every condition holds.
		return null;
	}
	
	public override void Execute() {
		Frame.prevState = worldState.save();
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
		actorController.meGive(item, recipient);
	}
	
	public override bool IsDone() {
		// Done only when the actor is idle, no longer holds the item and the recipient does; until
		// all three hold it returns false.
		if(actorController.MyState.Equals("IDLE") && !actorController.hasItem(item) && recipientController.hasItem(item)){
			return true;
		} else {
			return false;
		}
	}
	
	public override Predicate CheckEffects() {
		return null;
	}
}
