/*
 * Runs the light spell. Execute snapshots the world state, loads the caster's level if it is not
 * current, cuts the camera to a non-player caster, scores the action, plays the magic sound,
 * starts the cast and consumes the spell object. The spell needs no target, and its precondition
 * and effect checks always return null. IsDone turns true once the caster is back to IDLE.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bola.Goblin;

public class CAST_LIGHT_SPELL : BolaAction {
    //handles cineContoller stuff.
    public GameObject cineCont;

    private GameObject actor;
    private GameObject item;
    private GameObject location;
	private UnitController actorController;
	private LootController itemController;
    private CinematicController cinematicController;
	
	protected int currentLevel;
	protected bool completed = false;
	protected bool isDone = false;
    //cinematic stuff
	public bool worldcutting = false;

    /// <summary>
    /// Only "character" and "spell" are read; both must be present, because their components are
    /// fetched here.
    /// </summary>
    public CAST_LIGHT_SPELL(string name, Dictionary<string, GameObject> arguments) : base (name, arguments) {
		arguments.TryGetValue("character", out actor);
		arguments.TryGetValue("spell", out item);
		worldcutting = false;

        cineCont = GameObject.FindWithTag("CinematicController");
        cinematicController = (CinematicController)cineCont.GetComponent("CinematicController");
		
		actorController = (UnitController)actor.GetComponent("UnitController");
		itemController = (LootController)item.GetComponent("LootController");
    }
	
	public override Predicate CheckPreconditions() {
		return null;
	}
	
	public override void Execute() {
        // Taken before any level load, so the snapshot holds the world as it was before the spell.
        Frame.prevState = worldState.save();

        // A caster on another level forces a load and makes the camera use a world cut instead of
        // a cut within the scene.
        if (actorController.MyActiveLvl != Application.loadedLevel)
        {
            Application.LoadLevel(actorController.MyActiveLvl);
            worldcutting = true; //need to cut
        }
		location = actorController.MyLocObj;
		if (!actorController.MainChar && !worldcutting) { //cutting
			cinematicController.CutToCam(location.name, location.name, actor);
		} else if (!actorController.MainChar && worldcutting) { //player called a pddl, but the action involves NPC+scene change
			cinematicController.worldCut(location.name, actor);
		}
        UpdateScore();
		AudioSource.PlayClipAtPoint(actor.GetComponent<ActionSounds>().magic, actor.transform.position);
		actorController.meCast("light", null);
        itemController.meDestroy(true);
	}

	public override bool IsDone() {
		if (actorController.MyState.Equals("IDLE")) {
            // completed limits the achievement count to one per action despite repeated polling;
            // casts in planning mode are not counted.
            if (!completed)
            {
                if (!BolaManager.planningMode)
                {
                    achievementController.numSpellsCast++;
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
