/*
 * Action in which the character talks to a partner: CheckPreconditions reports the first unmet
 * condition, Execute moves the camera and shows the partner's talk text in the Sidebar Frame, and
 * IsDone waits for that text to finish scrolling. The controllers are looked up once in the
 * constructor, and location is refreshed from the actor in both CheckPreconditions and Execute.
 */
using Bola.Goblin;
using System.Collections.Generic;
using UnityEngine;

public class TALKTO : BolaAction
{
    private GameObject	   actor;
    private GameObject	   partner;
    private GameObject	   location;


    private UnitController actorController;
	private UnitController partnerController;
    private CinematicController cinematicController;
    private bool completed;
    private bool isDone;

	public GameObject cineCont;
    public bool worldcutting;

	/// <summary>
	/// Reads the character and partner arguments and looks up the cinematic controller by tag and
	/// both UnitControllers, so the other methods only use these fields.
	/// </summary>
	public TALKTO(string name, Dictionary<string, GameObject> arguments) : base(name, arguments)
	{
		arguments.TryGetValue("character", out actor);
		arguments.TryGetValue("partner", out partner);
        worldcutting =false;

		cineCont = GameObject.FindWithTag("CinematicController");
		cinematicController = (CinematicController) cineCont.GetComponent("CinematicController");    
		actorController = (UnitController)actor.GetComponent("UnitController");
		partnerController = (UnitController)partner.GetComponent("UnitController");

    }


    public override Bola.Goblin.Predicate CheckPreconditions()
    {
            // Conditions are checked in a fixed order, actor alive, partner alive, partner at the
            // actor's location, actor at it, and the first that fails comes back as a predicate;
            // null means all hold. Example: a living partner elsewhere gives at(partner,
            // location).
            location = actorController.MyLocObj;
			if (actorController.alive)
             {
			     if (partnerController.alive)
			     {
                    if (partnerController.MyLocation.Equals(location.name))
                    {
                        if (actorController.MyLocation.Equals(location.name))
                        {
                            return null;
                        }
                        else
                        {
                            GameObject[] args = new GameObject[2];
                            args[0] = actor;
                            args[1] = GameObject.Find(location.name);
                            return new Bola.Goblin.Predicate("at", args);
                        }
                    }
				    else
				    {
				        GameObject[] args = new GameObject[2];
				        args[0] = partner;
				        args[1] = GameObject.Find(location.name);
				        return new Bola.Goblin.Predicate("at", args);
				    }
			    }
                else
                {
                    GameObject[] args = new GameObject[1];
                    args[0] = partner;                    
                    return new Bola.Goblin.Predicate("alive", args);
                }
 			}
            else
            {
                GameObject[] args = new GameObject[1];
                args[0] = actor;                
                return new Bola.Goblin.Predicate("alive", args);
            }
    }


    public override void Execute()
    {

        // The world state is saved before anything in this action changes it.
        Frame.prevState = Bola.Goblin.worldState.save();

        // if the world needs to be refreshed (i.e. scene changes)
        //   then set the bool that lettings us know the world was reloaded
        if ( actorController.MyActiveLvl != Application.loadedLevel )
        {
            // A character in another level forces that level to load, and worldcutting makes a
            // non-main character's camera jump rather than pan; the main character gets no camera
            // change here.
            Application.LoadLevel( actorController.MyActiveLvl );
            worldcutting = true;
        }

        // Check if individual is the main character.... IF NO then cinematic mode
        location = actorController.MyLocObj;
        if	(actorController.MainChar == false && this.worldcutting == false)
        {
            // Smoothly transition to target camera
            cinematicController.CutToCam( location.name, location.name, this.actor );
        }
        else if(actorController.MainChar==false && this.worldcutting == true)
        {
            // cut to the object
            cinematicController.worldCut( location.name, actor );
        }

        UpdateScore();
        Frame myFrame	= (Frame)GameObject.Find("Sidebar").GetComponent("Frame");
        myFrame.scroll(partner.GetComponent<Interactive>().talk, partner);        
    }

    public override bool IsDone()
    {
		// Finished once the Frame stops scrolling the text started in Execute.
		if (Frame.scrolling == false)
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
