/*
 * An action in which a character eats a food item. It has no preconditions. Execute follows the
 * shared save, scene-load and camera-cut sequence, then starts eating, shows the food and
 * schedules its removal. IsDone waits for the eater to be idle or dead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bola.Goblin;

/// <summary>
/// The EAT BOLA action. Used to eat food.
/// </summary>
public class EAT : BolaAction
{
	public GameObject cineCont;
	private GameObject actor;
	private GameObject food;
	private GameObject location;
	private UnitController actorController;
	private LootController itemController;
	private CinematicController cinematicController;
	public bool worldcutting;
	
	protected bool isDone;
	
	protected int currentLevel;
	protected bool completed;

    /// <pre>arguments: ( ?eat - unit  ?food ) </pre>
    public EAT(string name, Dictionary<string, GameObject> arguments) : base(name, arguments) {
        arguments.TryGetValue("character", out actor);
        arguments.TryGetValue("food", out food);

        worldcutting = false;

        cineCont = GameObject.FindWithTag("CinematicController");
        cinematicController = (CinematicController)cineCont.GetComponent("CinematicController");

        actorController = (UnitController)actor.GetComponent("UnitController");
        itemController = (LootController)food.GetComponent("LootController");
    }

	public override Predicate CheckPreconditions() {
        return null;
	}

	public override void Execute()
	{
		Frame.prevState = worldState.save();

		if(actorController.MyActiveLvl != Application.loadedLevel){
			Application.LoadLevel(actorController.MyActiveLvl);
			worldcutting = true;
		}

		this.location = actorController.MyLocObj;
		
		if(!actorController.MainChar && !worldcutting){
			cinematicController.CutToCam(location.name, location.name, actor);
		}
		else if(!actorController.MainChar && worldcutting){
			cinematicController.worldCut(location.name, actor);
		}

		UpdateScore();
		actorController.meEat(food);
		itemController.meMakeVisible();
		itemController.meTimedDie (3);
	}

	public override bool IsDone() {
		//(isNotEating ?eat)
		if (actorController.MyState.Equals("IDLE") || actorController.MyState.Equals("DEAD")) {
			if (completed) {
				return true;
			}
			if (actorController.MyState.Equals("DEAD") && !BolaManager.planningMode) {
	            achievementController.numHumansKilled++;
	            achievementController.numUnarmedHumansKilled++;
	        }
	        completed = true;
			return true;
		} else {
			return false;
		}
	}
	
	public override Predicate CheckEffects() {
		return null;
	}
}
