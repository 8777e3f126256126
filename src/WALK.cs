/*
 * Action that walks a character from one location to another along the origin's path.
 * CheckPreconditions needs a living character and, for a dark destination, a torch in the
 * inventory; Execute picks a camera move and starts the movement; IsDone ends the game in victory
 * when the tonic reaches the tower, and otherwise waits for the character to be IDLE.
 */
using Bola.Goblin;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WALK : BolaAction
{
    protected GameObject           actor;
    protected GameObject           origin;
    protected GameObject           destination;

    protected UnitController       actorController;
    protected location             originLocation;
    protected location             destinationLocation;
    protected CinematicController  cinematicController;
	protected int currentLevel;

    protected bool completed;
    protected bool isDone;
    
    public GameObject cineCont;
    public bool worldcutting;

    /// <summary>
    /// Reads the character, from and to arguments and fetches the controller and both location
    /// components; CheckPreconditions fetches the origin's again before use.
    /// </summary>
    public WALK(string name, Dictionary<string, GameObject> arguments) : base(name, arguments)
    {
        arguments.TryGetValue("character", out actor);
        arguments.TryGetValue("from", out origin);
        arguments.TryGetValue("to", out destination);
        worldcutting = false;

        cineCont = GameObject.FindWithTag("CinematicController");
        cinematicController = (CinematicController) cineCont.GetComponent("CinematicController");        
        actorController = (UnitController)actor.GetComponent("UnitController");
        originLocation = (location)origin.GetComponent("location");
        destinationLocation = (location)destination.GetComponent("location");
    }


    public override void Execute()
    {
        Frame.prevState = Bola.Goblin.worldState.save();

        // if the world needs to be refreshed (i.e. scene changes)
        //   then set the bool that lettings us know the world was reloaded
        if (actorController.MyActiveLvl != Application.loadedLevel)
        {
            Application.LoadLevel(actorController.MyActiveLvl);
            worldcutting = true;
        }

        // Three camera cases: the main character in the current level only switches the main
        // camera to the destination, other characters pan from origin to destination, and after a
        // level load they cut straight to the origin.
        if (actorController.MainChar == true && this.worldcutting == false )
        {
            // just change the main camera
            cinematicController.ChangeMainCam( destination.name );
        }
        else if (actorController.MainChar == false && this.worldcutting == false )
        {
            // Smoothly transition to target camera				
            cinematicController.CutToCam( this.origin.name, destination.name, this.actor );

        }
        else if (actorController.MainChar == false && this.worldcutting == true )
        {
            // cut to the object
            cinematicController.worldCut( this.origin.name, actor );
        }
		
		UpdateScore();
        // The path comes from the origin location toward the destination name and is handed whole
        // to MeMove.
        GameObject[] path = originLocation.getPath( destination.name );
        actorController.MeMove(path);
    }

    public override Bola.Goblin.Predicate CheckPreconditions()
    {
            originLocation = (location)origin.GetComponent("location");
            if (actorController.alive)
            {
                bool go = true;
                // Entering a dark location needs any inventory item whose LootController type is
                // torch; empty slots are skipped. Without one, has(actor, torch) comes back,
                // naming the scene object called torch.
                if (destinationLocation.dark)
                {
                    go = false;
                    foreach (GameObject item in actorController.myInventory)
                    {
                        if (item!=null &&  ((LootController)item.GetComponent("LootController")).myType == itemType.torch)
							go = true;
                    }
                }
                if(go)
                    return null;
                else
                {
                     GameObject[] args2 = new GameObject[2];
                     args2[0] = actor;
                     args2[1] = GameObject.Find("torch");
                     return new Bola.Goblin.Predicate("has", args2);
                }
            }
            else
            {
        
                GameObject[] args = new GameObject[1];
                args[0] = actor;
                return new Bola.Goblin.Predicate("alive", args);
            }
    }



    public override bool IsDone()
    {
        // Victory needs the destination named tower, an IDLE actor standing exactly on its
        // position and an item named tonic in the inventory; it opens the victory menu, stamps its
        // start time and sets plannerUp to -1.
        if (destination.name.Equals("tower") && actorController.MyState.Equals("IDLE") && actor.transform.position == destination.transform.position)
        {
            foreach (GameObject item in actorController.myInventory)
            {
				if (item != null && item.name.Equals("tonic"))
                {
					dirtyMenu.setMenu( MenuState.victory );

					dirtyMenu.startTime = Time.time;

					Frame.plannerUp = -1;

                    return true;
                }
            }
            
        }

        // Otherwise the walk counts as finished whenever the actor is IDLE.
        if ( actorController.MyState.Equals("IDLE") )
        {
            return true;
        }
        return false;
    }

    public override Bola.Goblin.Predicate CheckEffects()
    {
        return null;
    }

}
