/*
 * An action in which a character casts the love spell on a target. The constructor resolves the
 * argument objects and their controllers. CheckPreconditions reports the first unmet condition.
 * Execute saves the world state, moves the camera, starts the cast and destroys the spell item.
 * IsDone is then polled until both units are idle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bola.Goblin;


/// <summary>
/// The CAST_LOVE_SPELL BOLA action. Used for casting the love spell
/// from the character on a target.
/// </summary>
public class CAST_LOVE_SPELL : BolaAction
{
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
	public bool worldcutting;
	
	protected int currentLevel;
	protected bool completed;

    protected bool isDone;

    /// <pre>arguments: ( ?character ?target ?spell ) </pre>
    public CAST_LOVE_SPELL(string name, Dictionary<string, GameObject> arguments) : base(name, arguments) {
        // A missing key leaves its field null. The location argument is used only by
        // CheckPreconditions.
        arguments.TryGetValue("character", out actor);
        arguments.TryGetValue("target", out target);
        arguments.TryGetValue("spell", out item);
        arguments.TryGetValue("location", out location);

        worldcutting = false;

        cineCont = GameObject.FindWithTag("CinematicController");
        cinematicController = (CinematicController)cineCont.GetComponent("CinematicController");

        actorController = (UnitController)actor.GetComponent("UnitController");
        itemController = (LootController)item.GetComponent("LootController");
        targetController = (UnitController)target.GetComponent("UnitController");
    }

	/// <summary>
	/// Checks run in order and the first failure comes back as a predicate, so a dead caster is
	/// reported before a misplaced target; null means every condition holds.
	/// </summary>
	public override Predicate CheckPreconditions() {
        //(isAlive ?cast)
        if (!actorController.alive) {
            GameObject[] args = { actor };
            return new Predicate("alive", args);
        }
        
        //(isAlive ?target)
        if (!targetController.alive) {
            GameObject[] args = { target };
            return new Predicate("alive", args);
        }

        //(isAt ?target ?location)
        if (!targetController.MyLocation.Equals(location.name)) {
            GameObject[] args = { target, GameObject.Find(location.name) };
            return new Predicate("at", args);
        }

        //(isAt ?cast ?location)
        if (!actorController.MyLocation.Equals(location.name)) {
            GameObject[] args = { actor, GameObject.Find(location.name) };
            return new Predicate("at", args);
        }

        return null;
	}
    
	public override void Execute()
	{
		// Stored in Frame.prevState so the OK button of a fatal alert can restore it.
		Frame.prevState = worldState.save();

		// When the actor is in another scene, that scene is loaded and the flag is set; once set,
		// it stays set for this instance, so later runs use worldCut.
		if(actorController.MyActiveLvl != Application.loadedLevel){
			Application.LoadLevel(actorController.MyActiveLvl);
			worldcutting = true;
		}

		// The camera cut uses the actor's current location object, replacing the one read by the
		// constructor.
		this.location = actorController.MyLocObj;
		
		// The main character never gets a camera cut.
		if(!actorController.MainChar && !worldcutting){
			cinematicController.CutToCam(location.name, location.name, actor);
		}
		else if(!actorController.MainChar && worldcutting){
			cinematicController.worldCut(location.name, actor);
		}

		UpdateScore();
        AudioSource.PlayClipAtPoint(actor.GetComponent<ActionSounds>().magic, actor.transform.position);
        actorController.meCast("love", target);
		targetController.meAffected("love");
		itemController.meDestroy(true);
	}

	public override bool IsDone() {
		//(isNotCasting ?cast)
		if (actorController.MyState.Equals("IDLE") && targetController.MyState.Equals("IDLE")) {
        	// The completed flag makes the spell count rise only once, though IsDone is polled
        	// every frame; in planning mode nothing is counted.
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
