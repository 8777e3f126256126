/*
 * Defines an action in which a character applies a carried poison item to a carried food item. The
 * location is not an argument; it is read from the actor's MyLocObj in both CheckPreconditions and
 * Execute. Execute snapshots the world, may switch level, cuts the camera for characters other
 * than the main character, scores and calls mePoison. IsDone then waits for the actor's state to
 * be IDLE.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Bola;
using Bola.Goblin;

public class POISON : BolaAction
{

	public GameObject cineCont;
	private CinematicController cinematicController;
	
	public bool worldcutting;
	
	private GameObject actor;
	private GameObject food;
	private GameObject poison;
	private GameObject location;
	private UnitController actorController;
	LootController targetController;
	LootController itemController;
	
	protected int currentLevel;
	
	
	protected bool completed;
	protected bool isDone;
	
	public POISON(string name, Dictionary<string, GameObject> arguments) : base(name, arguments) {
		arguments.TryGetValue("character", out actor);
		arguments.TryGetValue("food", out food);
		arguments.TryGetValue("poison", out poison);
		
		worldcutting = false;
		
		cineCont = GameObject.FindWithTag("CinematicController");
		cinematicController = (CinematicController) cineCont.GetComponent("CinematicController");
		
		actorController = (UnitController) actor.GetComponent("UnitController");
		itemController = (LootController) poison.GetComponent("LootController");
		targetController = (LootController) food.GetComponent("LootController");
			
	}
	
	public override Predicate CheckPreconditions() {
		location = actorController.MyLocObj;
		
		// UpdateScore runs on every precondition check, before any condition is tested.
		UpdateScore();
		
		
		// Possession is checked before item types, and poison before food: an actor holding
		// neither gets has(poison).
		if (actorController.hasItem(poison)) {
			if (actorController.hasItem(food)) {
				if(itemController.myType == itemType.poison){
					if(targetController.myType == itemType.consumable){
						//good to go
					}
					else{
						return new Predicate("food", new GameObject[] { food });
					}
				}
				else{
					return new Predicate("poison", new GameObject[] { poison });
				}
			} else {
				return new Predicate("has", new GameObject[] { food });
			}
		} else {
			return new Predicate("has", new GameObject[] { poison });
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
		
		// Read again after any level load, so the camera cut uses the actor's location at that
		// point.
		location = actorController.MyLocObj;
		if(!actorController.MainChar && !worldcutting)
			cinematicController.CutToCam(location.name, location.name, actor);
		else if(!actorController.MainChar && worldcutting)
			cinematicController.worldCut(location.name, actor);
		
		UpdateScore();
		
		actorController.mePoison(poison, food);
	}
	
	public override bool IsDone() {
		// Only the actor's state is read; the food and poison items are not checked here.
		if(actorController.MyState.Equals("IDLE")){
			return true;
		} else {
			return false;	
		}
	}
	
	public override Predicate CheckEffects() {
		return null;
	}
	
}
