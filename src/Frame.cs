/*
 * Draws the game's immediate-mode HUD and holds state shared through static fields: mana, score,
 * pause, item selection and the saved world state. Each OnGUI pass draws the background, the plan
 * list with undo in planning mode, the mode aura, the overlord portrait, the stop button, any
 * alert or scroll dialog, the inventory icons, mana and score. Update turns pause into
 * Time.timeScale and trims executed entries from the action list. Alert, scroll and GoblinKilled
 * open a dialog and pause until its OK button is pressed. GetItem starts an inventory pick that
 * OnGUI finishes by sending the completed action string to bolaManager.Manage.
 */
using UnityEngine;
using System.Collections.Generic;
using Bola.Goblin;

public class Frame : MonoBehaviour {

	/// <summary>
	/// Initial mana, also restored by the OK button after a fatal alert during execution.
	/// </summary>
	public static readonly int MANNA_RESET = 25;
    public static int manna = MANNA_RESET;
    public static int score = 0;
	public static readonly int[] resolution = new int[2] {1280, 768};
	public static readonly int[] guiSize = new int[2] { 297, 651 };
	/// <summary>
	/// Written by each action's Execute and restored when the player confirms a fatal alert outside
	/// planning mode.
	/// </summary>
	public static worldState prevState = null;
	public static bool scrolling = false;
	public static bool bubbleOn = false;
	public Texture2D main;
	public Texture2D steps_background;
	public Texture2D dialog;
	public Texture2D overlord_bubble;
	public Texture2D overlord_normal;
	public Texture2D overlord_angry;
	public Texture2D death;
	public Texture2D planningAura;
	public Texture2D executionAura;
	public Texture2D stop_disabled;
	public Texture2D[] icons;
	public GUISkin skin;
	public GUISkin iconSkin;
	public GUISkin portraitSkin;
	public Texture2D handCursor;
	/// <summary>
	/// True while the player must pick an inventory item to complete pending; DetectClick and OnGUI
	/// both read it.
	/// </summary>
	public static bool selectInv = false;
	public static bool handleClick = false;
	public static GameObject badClick = null;
	public GameObject goblin;
	/// <summary>
	/// Read by ExecutionManager to hold back new steps, and by Update to freeze Time.timeScale.
	/// </summary>
	public static bool pause = false;
	public Texture2D icon;
	private List<BolaAction> actions;
	private int completed;
	private int bwidth = 30;
	public int boxHeight = 40;
	private string toggle = "Execute plan";
	public string message = string.Empty;
	public BolaManager bolaManager;
	public RadialGUI radialGUI;
	private string pending;
	public itemType getItem;
	private GameObject clicked;
	private GUIStyle bubbleStyle;
	private GUIStyle scrollStyle;
	private GUIStyle okStyle;
	/// <summary>
	/// Set by GoblinKilled to tell the OK button to undo or replan.
	/// </summary>
	public static bool pop = false;
	/// <summary>
	/// Time base for dismissing the loading menu; -1 once that is done.
	/// </summary>
	public static float plannerUp = 0.0f;
	private bool beginLoad = true;


	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
		actions = new List<BolaAction>();
		UnityEngine.Screen.SetResolution(resolution[0], resolution[1], false);

		bubbleStyle = skin.GetStyle("Bubble");
		scrollStyle = skin.GetStyle("Scroll");
		okStyle = skin.GetStyle("Ok");
	}

	void OnGUI() {

		GUI.depth = 2;

		if(goblin == null){
			// The goblin is looked up by name on each pass until found.
			goblin = GameObject.Find("goblin");
		}
	    {            
	        // Clears the loading menu once, two seconds after plannerUp; resetting plannerUp and
	        // beginLoad keeps it from firing again.
	        if(plannerUp >= 0.0f && Time.time > plannerUp + 2 && dirtyMenu.getMenu() == MenuState.loading && beginLoad){
	            dirtyMenu.setMenu(MenuState.clear);
	            plannerUp = -1.0f;
	            beginLoad = false;
	        }
	    }

	    // Nothing else is drawn while a menu covers the screen.
	    if(dirtyMenu.screen != MenuState.clear)
	        return;

	    // HACK, we're really hackin' rite here
	    { 
            Rect rect = new Rect(0, 0, Frame.resolution[0], Frame.resolution[1]);
            GUI.DrawTexture(rect, this.steps_background);
        }

	    // reposition plan actions if planning mode to account for their labels' differing heights
	    if (BolaManager.planningMode) {
		    GUIStyle horizontalBoxStyle = skin.GetStyle("Small Action");
		    GUIStyle verticalBoxStyle = skin.GetStyle("Large Action");

	        int width = 16;
			// These locals shadow the field boxHeight (40) for this layout only.
			int boxHeight = 29;
			int tall = 50;

			int totalHeight = 0;

			for(int i = 0; i < actions.Count; ++i){
				string ac = ActionTranslator.Translate(actions[i]);
				if (ActionIsSmall(ac)) {
					totalHeight += boxHeight;
				} else {
					totalHeight += tall;
				}
			}
			
			// Boxes stack downward from y 254. If their total height exceeds 450, the start moves
			// up by the excess so the list ends at 704. Ten tall actions total 500, so up starts
			// at 204 and ends at 704, where the undo button is placed.
			int up = 254;

			if(totalHeight > 450 && BolaManager.planningMode){
				up -= (totalHeight - 450);
			}
			
			for(int i = 0; i < actions.Count; ++i) {
				string ac = ActionTranslator.Translate(actions[i]);
	            if (ActionIsSmall(ac)) {
	                up += boxHeight;
	                Rect rect = new Rect(29, up - boxHeight, 240, boxHeight);
                    GUI.Box(rect, ac, horizontalBoxStyle);
	            } else {
	                up += tall;
	                Rect rect = new Rect(29, up - tall, 240, tall);
                    GUI.Box(rect, ac, verticalBoxStyle);
	            }

			}

			GUIStyle clickStyle = skin.GetStyle("ClickUndo");
			Rect click = new Rect(49, up, 200, 38);
			
			if(actions.Count > 0 && BolaManager.planningMode){
				if(GUI.Button(click, string.Empty, clickStyle)){
					// The action list and the manager's checkpoint stack are popped together so
					// they stay in step.
					actions.RemoveAt(actions.Count - 1);
					bolaManager.PopCheckpoint();
					LoggingController.logControl.Log("(UNDO_ACTION)");
				}
			}
		}
		

		if (BolaManager.planningMode) {
            Rect rect = new Rect(297, 0, 987, 652);
            GUI.DrawTexture(rect, this.planningAura);
		} else {
            Rect rect = new Rect(297, 0, 987, 652);
            GUI.DrawTexture(rect, this.executionAura);
		}
		
		if(bubbleOn){
			{
				Rect rect = new Rect(13, 13, 258, 218);
				GUI.DrawTexture(rect, this.overlord_angry);
			}
			
		} else {
			{
				Rect rect = new Rect(13, 13, 258, 218);
				GUI.DrawTexture(rect, this.overlord_normal);
			}
		}

			// HACK, we're really hackin' rite here
        { 
            Rect rect = new Rect(0, 0, Frame.resolution[0], Frame.resolution[1]);
            GUI.DrawTexture(rect, this.main);
        }

		if(!BolaManager.planningMode){
			// While the goblin is heading to the tower the stop button is drawn disabled;
			// otherwise pressing it asks bolaManager to plan again.
			if(goblin != null && goblin.GetComponent<UnitController>().MyDestination != null && goblin.GetComponent<UnitController>().MyDestination.name.Equals("tower")){
				Rect stop = new Rect(809, 675, 80, 80);
				GUI.DrawTexture(stop, stop_disabled);
			} else if(GUI.Button(new Rect(809, 675, 80, 80), string.Empty, skin.GetStyle("Stop"))){
				bolaManager.Plan();
			}
		}
		else{
			Rect stop = new Rect(809, 675, 80, 80);
			GUI.DrawTexture(stop, stop_disabled);
		}

		if(bubbleOn){
			Rect dialogBox = new Rect(110, 125, 400, 300);

			GUI.Label(dialogBox, message, bubbleStyle);

			// Controls inside the group are positioned relative to dialogBox.
			GUI.BeginGroup(dialogBox);

			Rect itemBox = new Rect(55, 120, 70, 70);

			if(clicked != null){
				string defaultIcon = clicked.name;
				if(clicked.GetComponent<LootController>() != null && clicked.GetComponent<LootController>().poisoned){
					defaultIcon = defaultIcon+"Poisoned";
				}
			}
			
			// OK unpauses. After GoblinKilled it undoes the last planned action in planning mode,
			// or else replans, restores prevState and refills mana.
			if(GUI.Button(new Rect(150, 210, 100, 30), string.Empty, okStyle)){
				pause = false;
				bubbleOn = false;
				if(pop){
					if(actions.Count > 0 && BolaManager.planningMode){
						actions.RemoveAt(actions.Count - 1);
						bolaManager.PopCheckpoint();
					} else {
						bolaManager.Plan();
						worldState.load(Frame.prevState);
						Frame.manna = MANNA_RESET;
					}
				}
					
				pop = false;

			}
			
			GUI.EndGroup();
		} else if(scrolling){
			Rect dialogBox = new Rect(400, 225, 565, 337);
			
			GUI.Label(dialogBox, message, scrollStyle);
			
			GUI.BeginGroup(dialogBox);

			Rect portraitBox = new Rect(350, 35, 192, 169);

			if (clicked != null) {
				GUIStyle portraitStyle = portraitSkin.GetStyle(clicked.name);
				GUI.Label(portraitBox, string.Empty, portraitStyle);
			}
			
			if(GUI.Button(new Rect(200, 245, 100, 30), string.Empty, okStyle)){
				pause = false;
				scrolling = false;
				clicked = null;
			}
			GUI.EndGroup();
		
		}

		int x = 305;
		int y = 685;
		int sideLength = 76;

		if(goblin == null)
			return;

		// A mouse event in the top 100 px while selecting sets handleClick, which cancels the
		// selection further down unless an icon click clears it first.
		if(Event.current.isMouse && selectInv == true){
			if(Event.current.mousePosition.y < 100){
				handleClick = true;
			}
		}
		
		// Icons run left to right, 93 px apart, starting at x 305; empty slots are skipped without
		// taking space.
		foreach (GameObject item in goblin.GetComponent<UnitController>().myInventory) {
			if(item == null){
				continue;
			}

			string defaultIcon = item.name;
			// Poisoned items use the style whose name adds the suffix Poisoned.
			if(item.GetComponent<LootController>().poisoned){
				defaultIcon = defaultIcon+"Poisoned";
			}

			Rect icon = new Rect(x, y, sideLength, sideLength);

			if (GUI.Button(icon, string.Empty, iconSkin.GetStyle(defaultIcon))) {
				handleClick = false;
				if (selectInv == true) {
					// The word something in pending is replaced by the chosen item's name and sent
					// to bolaManager.Manage. The alchemy spell may not target itself, and poison
					// accepts only items whose type equals getItem. Any other pending action
					// leaves selection mode on.
					if (pending.Contains("action=cast_alchemy_spell")) {
						if(!defaultIcon.Contains("alchemy_spell")){
							pending = pending.Replace ("something", item.name);
							bolaManager.Manage(pending);
							Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
							pending = null;
							selectInv = false;
							return;
						}
						else{
							Kill ();
							Alert ("You fool! You can't cast the alchemy spell on itself!", clicked);
						}

					} else if (pending.Contains("action=poison")) { 
                        if (item.GetComponent<LootController>().myType == this.getItem) {
    							pending = pending.Replace("something", item.name);
    							bolaManager.Manage(pending);
                                Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
                                pending = null;
                                selectInv = false;
                        } else {
							Kill ();
                            Alert("You fool! You can only poison food!", clicked);
                        }
					}
				} else {
					if(!radialGUI.enabled){
						// Outside selection the radial menu opens at the icon's centre; for the
						// first icon that is (343, 723).
						radialGUI.clicked = item;
						radialGUI.clickPosition = new Vector3(x + (sideLength / 2), y + (sideLength / 2));
						radialGUI.enabled = true;
					}
				}
				// Only one icon click is handled per event.
				break;
			}
			x += sideLength + 17;
		}

		// Set by DetectClick when a world object is clicked during selection.
		if(badClick != null){
			Alert ("You fool! You don't own that!", badClick);
			badClick = null;
			Kill ();
		}

		if(handleClick){
			Kill ();
			radialGUI.Delay();
		}

		// Negative mana is shown as 0.
		string toPrint = Frame.manna.ToString();
		if(Frame.manna < 0) {
			toPrint = "0";
		}

		if (BolaManager.planningMode) {
            Rect mannaRect = new Rect(940, 570, 150, 150);
			GUI.Label(mannaRect, toPrint, skin.GetStyle("Manna"));
		}

        Rect scoreRect = new Rect(1115, 570, 150, 150);
		GUI.Label (scoreRect, Frame.score.ToString (), skin.GetStyle ("Score"));
		
		
	}

	// This is a hack to cover up the spell names that are over 233px and need smaller frames
	bool ActionIsSmall(string step){
		// A label gets the short box if it is under 20 px tall at a width of 216 in the Small
		// Action style, or if it matches a listed string.
		GUIStyle boxStyle = skin.GetStyle("Small Action");
		int height = (int)(boxStyle.CalcHeight(new GUIContent(step), 216));

		if(height < 20 || step.Equals("Cast \"Alchemy\" on the sword.") || 
			step.Equals("Cast \"Alchemy\" on the money.") ||
			step.Equals("Cast \"Alchemy\" on the tonic.") ||
			step.Equals("Cast \"Alchemy\" on the torch.") || 
			step.Equals("Give the tonic to the barkeep.") ||
			step.Equals("Give the ale to the barkeep.") ||
			step.Equals("Give the torch to the barkeep.") ||
			step.Equals("Give the money to the guard.") ||
			step.Equals("Give the tonic to the guard.") ||
			step.Equals("Give the sword to the guard.") ||
			step.Equals("Give the torch to the guard.") || 
			step.Equals("Give the ale to the merchant.") ||
			step.Equals("Give the ale to the chemist.") ||
			step.Equals("Give the tonic to the chemist.") || 
			step.Equals("Give the torch to the chemist.") ||
			step.Equals("Give the money to the bandit.") ||
			step.Equals("Give the sword to the bandit.") ||
			step.Equals("Give the tonic to the bandit.") ||
			step.Equals("Give the torch to the bandit.") ||
			step.Equals("Give the ale to the crocodile.") ||
			step.Equals("Give the money to the witch.") ||
			step.Equals("Give the sword to the witch.") ||
			step.Equals("Give the tonic to the witch.") ||
			step.Equals("Give the torch to the witch.") ||
			step.Equals("Give the money to the wolf.") ||
			step.Equals("Give the sword to the wolf.") ||
			step.Equals("Give the money to the troll.") ||
			step.Equals("Give the sword to the troll.") || 
			step.Equals("Give the torch to the bandit.") ||
			step.Equals("Give the torch to the bandit.") ||
			step.Equals("Give the torch to the bandit.") ||
			step.Equals("Give the torch to the bandit.") ||
			step.Equals("Give the torch to the bandit.")) {
			return true;
		}
		return false;
	}
    /// <summary>
    /// Starts inventory selection; the action string must contain the word something for OnGUI to
    /// fill in.
    /// </summary>
    public void GetItem(string action, itemType type) {
        getItem = type;
		selectInv = true;
		pending = action;
	}

	// Update is called once per frame
	void Update () {
		if(pause) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}

		// Steps still queued or running in the execution manager.
		int count = bolaManager.executionManager.queuedActions.Count + bolaManager.executionManager.currentActions.Count;

		if (!BolaManager.planningMode) {
			// Outside planning mode the list loses its first entry, one per frame, until it is no
			// longer than the remaining steps, so its head follows the step being executed.
			if (count < actions.Count) {
				actions.RemoveAt(0);
			}
		}

	}

	/// <summary>
	/// Lists only steps whose character argument is the object named goblin. These pass through
	/// AddAction, so look and talk steps are skipped and the mana check applies in planning mode.
	/// </summary>
	public void SetPlan(Plan plan) {
		actions.Clear();
		foreach (KeyValuePair<int, BolaAction> step in plan.steps) {
			if (step.Value.arguments.ContainsKey("character")) {
				GameObject o;
				step.Value.arguments.TryGetValue("character", out o);
				
				if (o.name == "goblin") {
					AddAction(step.Value);
				}
			}
		}
	}

	public void Alert(Predicate predicate) {
		bubbleOn = true;
		message = ActionTranslator.Translate(predicate);
		pause = true;
		clicked = null;
	}
	
	public void Alert(string description, GameObject clicked) {
		bubbleOn = true;
		message = description;
		this.clicked = clicked;
		pause = true;
	}

	public void scroll(string talkTo, GameObject partner){
		scrolling = true;
		message = talkTo;
		clicked = partner;
		pause = true;
	}

	/// <summary>
	/// Sets pop so the OK button reverts the plan.
	/// </summary>
	public void GoblinKilled() {
		bubbleOn = true;
		message = "You've been killed, you fool! Try again.";
		clicked = null;
		icon = death;
		pause = true;
		pop = true;
		
	}
	
	// returns true iff plan manager should proceed to add action
	// if we are in planningMode and have 0 manna or less
	public bool AddAction(BolaAction action) {
		// Look and talk actions are refused without an alert; mana is not reduced here.
		if(action.GetType().Equals(typeof(TALKTO)) || action.GetType().Equals(typeof(LOOKAT))) {
			return false;
		}

		// The mana limit applies only in planning mode, and the refusal alert also pauses the
		// game.
		if (Frame.manna <= 0 && BolaManager.planningMode) {
			Alert("You've run out of mana! Try a shorter plan.", null);
			return false;
		}

		actions.Add(action);
		return true;
	}

	/// <summary>
	/// Static so other code can cancel item selection and restore the default cursor.
	/// </summary>
	public static void Kill(){
		Frame.selectInv = false;
		Frame.handleClick = false;
		Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
	}

	/// <summary>
	/// Returns the live list, so callers see later changes.
	/// </summary>
	public List<BolaAction> GetActions() {
		return actions;
	}
	
	/// <summary>
	/// A new list is made, so lists obtained earlier from GetActions keep their entries.
	/// </summary>
	public void ClearActions() {
		actions = new List<BolaAction>();
	}
}
