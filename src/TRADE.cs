/*
 * Action in which the character buys an item from a seller at a location, paying with one of its
 * own items. CheckPreconditions returns the first unmet condition, Execute moves the camera and
 * swaps the two items through the UnitControllers, and IsDone waits until each side holds what it
 * received, counting the trade once.
 */
using Bola.Goblin;
using System.Collections.Generic;
using UnityEngine;

public class TRADE : BolaAction
{
    private GameObject	   actor;
    private GameObject	   seller;
    private GameObject	   forSale;
    private GameObject	   cash;
	private GameObject	   location;

    private UnitController actorController, sellerController;
    private location       itemLocation;
	private LootController  forSaleLootController, cashLootController;
    private CinematicController cinematicController;
	private bool completed;
    private bool isDone;
    
    public GameObject cineCont;
    public bool worldcutting;

	/// <summary>
	/// Arguments name the character, seller, both items and the location; their controllers and the
	/// location component are fetched once here.
	/// </summary>
	public TRADE(string name, Dictionary<string, GameObject> arguments) : base(name, arguments)
	{
		arguments.TryGetValue("character", out actor);
		arguments.TryGetValue("seller", out seller);
		arguments.TryGetValue("seller_item", out forSale);
		arguments.TryGetValue("character_item", out cash);
		arguments.TryGetValue("location", out location);
        worldcutting = false;
     
		cineCont = GameObject.FindWithTag("CinematicController");
		cinematicController = (CinematicController) cineCont.GetComponent("CinematicController");    
		actorController = (UnitController)actor.GetComponent("UnitController");
		sellerController = (UnitController)seller.GetComponent("UnitController");
		forSaleLootController = (LootController)forSale.GetComponent("LootController");
		cashLootController = (LootController)cash.GetComponent("LootController");
        itemLocation = (location)this.location.GetComponent("location");
    }


    public override Bola.Goblin.Predicate CheckPreconditions()
    {
			// Checked in order: actor alive, item for sale at the location, actor there; the first
			// failure returns a predicate and null means the trade can start. Example: a living
			// actor elsewhere with the item in place gives at(actor, location).
			if (actorController.alive)
            {
                if ( forSaleLootController.MyLocation.Equals( location.name ) )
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
			        args[0] = forSale;
			        args[1] = GameObject.Find(location.name);
			        return new Bola.Goblin.Predicate("at", args);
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

		Frame.prevState = Bola.Goblin.worldState.save ();		
        
        // Loads the actor's level if it is not current and marks worldcutting, so a non-main actor
        // gets a world cut rather than a camera pan.
        if (actorController.MyActiveLvl != Application.loadedLevel)
        {
            Application.LoadLevel(actorController.MyActiveLvl);
            worldcutting = true;
        }

        // Check if individual is the main character.... IF NO then cinematic mode
        if (actorController.MainChar == false && this.worldcutting == false)
        {
            // Smoothly transition to target camera
            cinematicController.CutToCam(this.location.name, this.location.name, this.actor);
        }
        else if (actorController.MainChar == false && this.worldcutting == true)
        {
            // cut to the object
            cinematicController.worldCut( this.location.name, actor );
        }

        UpdateScore();
        // Goods and payment move in two separate calls; IsDone checks that both have arrived.
        sellerController.meGive(forSale, actor);
        actorController.meGive(cash, seller);
    }

    public override bool IsDone()
    {
        if (actorController.hasItem(forSale) && sellerController.hasItem(cash))
        {
            // completed stops later polls from counting the trade again or repeating the message;
            // the achievement count grows only outside planning mode.
            if( completed == false )
                {
					if (BolaManager.planningMode == false) achievementController.numTrades++;
                    GameObject.Find("Sidebar").GetComponent<Frame>().scroll("Pleasure doing business with you.", seller);
                }
			completed = true;
            return true;
        }
        return false;
    }

    public override Bola.Goblin.Predicate CheckEffects()
    {
        return null;
    }    
}
