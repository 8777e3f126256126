/*
 * Runs the alchemy spell for a character. Execute snapshots the world state, loads the caster's
 * level if it is not current, moves the camera to a non-player caster, then starts the cast and
 * removes both the target item and the spent spell. IsDone becomes true once the caster is idle
 * again and counts the cast for achievements once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bola.Goblin;

public class CAST_ALCHEMY_SPELL : BolaAction
{
    //handles cineContoller stuff.
    public GameObject cineCont;

    private GameObject actor;
    private GameObject target;
    private GameObject item;
    private GameObject location;
    private UnitController actorController;
    private location castLocation;
    private LootController targetController;
    private LootController itemController;
    private CinematicController cinematicController;
    protected int currentLevel;
    protected bool completed = false;
    protected bool isDone = false;
    //cinematic stuff
    public bool worldcutting = false;

    /// <summary>
    /// The "item" argument is the transformed target and "spell" is the consumed spell object; the
    /// actor, item and target must all be present, because their components are read here.
    /// </summary>
    public CAST_ALCHEMY_SPELL(string name, Dictionary<string, GameObject> arguments)
        : base(name, arguments)
    {
        arguments.TryGetValue("character", out actor);
        arguments.TryGetValue("item", out target);
        arguments.TryGetValue("spell", out item);
        worldcutting = false;

        cineCont = GameObject.FindWithTag("CinematicController");
        cinematicController = (CinematicController)cineCont.GetComponent("CinematicController");

        actorController = (UnitController)actor.GetComponent("UnitController");

        itemController = (LootController)item.GetComponent("LootController");
        targetController = (LootController)target.GetComponent("LootController");
    }

    /// <summary>
    /// Always reports no unmet precondition.
    /// </summary>
    public override Predicate CheckPreconditions()
    {
        return null;
    }

    public override void Execute()
    {
        // Taken before any level load or destruction, so the snapshot holds the world as it was
        // before the spell.
        Frame.prevState = worldState.save();

        // A caster on another level forces a load and switches the camera from a cut within the
        // scene to a world cut.
        if (actorController.MyActiveLvl != Application.loadedLevel)
        {
            Application.LoadLevel(actorController.MyActiveLvl);
            worldcutting = true; //need to cut
        }
        location = actorController.MyLocObj;
        // The main character gets no camera change.
        if (!actorController.MainChar && !worldcutting) //cutting
        {
            cinematicController.CutToCam(location.name, location.name, actor);
        }
        else if (!actorController.MainChar && worldcutting) //player called a pddl, but the action involves NPC+scene change
        {
            cinematicController.worldCut(location.name, actor);
        }

        UpdateScore();
        AudioSource.PlayClipAtPoint(actor.GetComponent<ActionSounds>().magic, actor.transform.position);
        actorController.meCast("alchemy", null);
        targetController.meDestroy(false);
        itemController.meDestroy(true);
    }

    public override bool IsDone()
    {
        if (actorController.MyState.Equals("IDLE"))
        {
            // completed limits the achievement count to one per action even though IsDone is
            // polled repeatedly; casts in planning mode are not counted.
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

    public override Predicate CheckEffects()
    {
        return null;
    }
}
