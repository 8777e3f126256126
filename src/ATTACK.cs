using UnityEngine;
using System;
using System.Collections.Generic;
using Bola.Goblin;

/// <summary>
/// The "character" attacks the "target" unit at "location" and kills it. The constructor throws if
/// any argument is missing or the target has no UnitController.
/// </summary>
public class ATTACK : BolaAction
{
    //handles cineContoller stuff.
    public GameObject cineCont;

    private GameObject actor;
    private GameObject target;
    private GameObject location;
	private UnitController actorController;
    private UnitController targetController;
    private CinematicController cinematicController;

    protected bool completed = false;
    //cinematic stuff
	public bool worldcutting = false;
	
	public ATTACK(string name, Dictionary<string, GameObject> arguments) : base (name, arguments) {
		arguments.TryGetValue("character", out actor);
		arguments.TryGetValue("target", out target);
		arguments.TryGetValue("location", out location);
		worldcutting = false;

		cineCont = GameObject.FindWithTag("CinematicController");
		cinematicController = (CinematicController)cineCont.GetComponent("CinematicController");
		
		actorController = (UnitController)actor.GetComponent("UnitController");
		targetController = (UnitController)target.GetComponent("UnitController");
	}
	
	/// <summary>
	/// The first failed condition is returned in this order: attacker alive, target alive, both at
	/// the location. Null means the attack can go ahead.
	/// </summary>
	public override Predicate CheckPreconditions() 
    {
		if (!actorController.alive) {
			GameObject[] arguments = {actor};
			return new Predicate("alive", arguments);
		}
		if (!targetController.alive) {
			GameObject[] arguments = {target};
			return new Predicate("alive", arguments);
		}
		if (!targetController.MyLocation.Equals(location.name)) {
			GameObject[] arguments = {target, GameObject.Find(location.name)};
			return new Predicate("at", arguments);
		}
		if (!actorController.MyLocation.Equals(location.name)) {
			GameObject[] arguments = {actor, GameObject.Find(location.name)};
			return new Predicate("at", arguments);
		}

		return null;
	}
	
	public override void Execute() {
        Frame.prevState = worldState.save();

        if (actorController.MyActiveLvl != Application.loadedLevel)
        {
            Application.LoadLevel(actorController.MyActiveLvl);
            worldcutting = true; //need to cut
        }

		if (!actorController.MainChar && !worldcutting) { //cutting
			cinematicController.CutToCam(location.name, location.name, actor);
		} else if (!actorController.MainChar && worldcutting) { //Player is calling the pddl, but the action involves NPC+scene change
			cinematicController.worldCut(location.name, actor);
		}
        UpdateScore();
		actorController.meAttack(target);
	}

	public override bool IsDone() {
		// Done only once the attacker is idle and the target has reached DEAD, so the kill counter
		// waits for the death to finish.
		if (actorController.MyState.Equals("IDLE") && targetController.MyState.Equals("DEAD")) {
            if (!completed)
            {
                if (!BolaManager.planningMode)
                {
                    achievementController.numHumansKilled++;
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
