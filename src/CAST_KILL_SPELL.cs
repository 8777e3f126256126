/*
 * Runs the kill spell from one character onto another. CheckPreconditions returns the first failed
 * condition as a predicate, which ActionTranslator.Translate(Predicate) turns into a message, or
 * null when every check holds. Execute follows the same snapshot, level-change and camera steps as
 * the other spells, then casts at the target, applies the kill effect to it and consumes the
 * spell. IsDone waits until the caster is idle and the target is dead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bola.Goblin;

public class CAST_KILL_SPELL : BolaAction
{
    //handles cineContoller stuff.
    public GameObject cineCont;

    private GameObject actor;
    private GameObject target;
    private GameObject item;
    private GameObject location;
	private UnitController actorController;
    private location castLocation;
    private UnitController targetController;
    private LootController itemController;
    private CinematicController cinematicController;

    protected int currentLevel;
    protected bool completed = false;
    protected bool isDone = false;
    //cinematic stuff
	public bool worldcutting = false;
	
	/// <summary>
	/// The target is read from "target" and must carry a UnitController; the actor, target and
	/// spell must all be present, because their components are read here.
	/// </summary>
	public CAST_KILL_SPELL(string name, Dictionary<string, GameObject> arguments) : base (name, arguments) {
		arguments.TryGetValue("character", out actor);
		arguments.TryGetValue("target", out target);
		arguments.TryGetValue("spell", out item);
		worldcutting = false;

		cineCont = GameObject.FindWithTag("CinematicController");
		cinematicController = (CinematicController)cineCont.GetComponent("CinematicController");
		
		actorController = (UnitController)actor.GetComponent("UnitController");
		itemController = (LootController)item.GetComponent("LootController");
		targetController = (UnitController)target.GetComponent("UnitController");
	}
	
	public override Predicate CheckPreconditions() 
    {
		location = actorController.MyLocObj;
		 
		// Checks run in this order: caster alive, then target alive, then same location; the first
		// failure is returned.
		if (actorController.alive) {
			if (targetController.alive) {
				if (!actorController.MyLocation.Equals(targetController.MyLocation)) {
					// The at predicate carries the caster and the object found by the name of the
					// caster's own location object.
					GameObject[] arguments = {actor, GameObject.Find(location.name)};
					return new Predicate("at", arguments);
				}
			} else {
				GameObject[] arguments = {target};
				return new Predicate("alive", arguments);
			}
		} else {
			GameObject[] arguments = {actor};
			return new Predicate("alive", arguments);
		}

		return null;
	}
	
	public override void Execute() {
        // Taken before any level load, so the snapshot holds the world as it was before the spell.
        Frame.prevState = worldState.save();

        if (actorController.MyActiveLvl != Application.loadedLevel)
        {
            Application.LoadLevel(actorController.MyActiveLvl);
            worldcutting = true; //need to cut
        }
		location = actorController.MyLocObj;

		// A non-player caster on the current level gets a camera cut; after a level load it gets a
		// world cut instead, and the main character gets neither.
		if (!actorController.MainChar && !worldcutting) { //cutting
			cinematicController.CutToCam(location.name, location.name, actor);
		} else if (!actorController.MainChar && worldcutting) { //Player is calling the pddl, but the action involves NPC+scene change
			cinematicController.worldCut(location.name, actor);
		}
        UpdateScore();
		AudioSource.PlayClipAtPoint(actor.GetComponent<ActionSounds>().magic, actor.transform.position);
		actorController.meCast("kill", target);
		targetController.meAffected("kill");
        itemController.meDestroy(true);
	}

	public override bool IsDone() {
		// Both states must hold, so the action stays unfinished until the target reaches DEAD.
		if (actorController.MyState.Equals("IDLE") && targetController.MyState.Equals("DEAD")) {
            if (!completed)
            {
                // Counted once, and only outside planning mode, as a spell cast and under two kill
                // counters.
                if (!BolaManager.planningMode)
                {
                    achievementController.numSpellsCast++;
                    achievementController.numUnarmedHumansKilled++;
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
