/*
 * An action in which a character casts the teleport spell. It has no preconditions. Execute
 * follows the same save, scene-load and camera-cut sequence as the love spell, starts the cast and
 * destroys the spell item. IsDone waits only for the caster to be idle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bola.Goblin;

/// <summary>
/// The CAST_TELEPORT_SPELL BOLA action. Used for casting the teleport spell
/// by the character.
/// </summary>
public class CAST_TELEPORT_SPELL : BolaAction
{
	public GameObject cineCont;
	private GameObject actor;
	private GameObject item;
	private GameObject location;
	private UnitController actorController;
	private LootController itemController;
	private CinematicController cinematicController;
	public bool worldcutting;
	
	protected int currentLevel;
	protected bool completed;

    protected bool isDone;

    /// <pre>arguments: ( ?character ?spell ) </pre>
    public CAST_TELEPORT_SPELL(string name, Dictionary<string, GameObject> arguments) : base(name, arguments) {
        // No location argument is read; Execute takes the location from the actor's controller.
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
        AudioSource.PlayClipAtPoint(actor.GetComponent<ActionSounds>().magic, actor.transform.position);
		// Unlike the love spell, the cast is given no target and no second unit is affected.
		actorController.meCast("teleport", null);
		itemController.meDestroy(true);
	}

	public override bool IsDone() {
		//(isNotCasting ?cast)
		if (actorController.MyState.Equals("IDLE")) {
        	// Counts the spell once per instance, and not at all in planning mode.
        	if (!completed)
        	{
				if (!BolaManager.planningMode)
	            {
		            achievementController.numSpellsCast++;
		        }
		        completed = true;
        	}
			return true;
		} else {
			return false;
		}
	}
	
	public override Predicate CheckEffects() {
		return null;
	}
}
