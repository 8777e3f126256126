/*
 * Runs the menu, loading, victory and credits screens from a static MenuState that other code
 * changes through setMenu. The object survives scene loads. Entering victory scores achievements
 * from achievementController counts. The victory screen moves on to credits and scene 5 on a click
 * or after 30 seconds.
 */
using UnityEngine;

public class dirtyMenu : MonoBehaviour
{
	/// <summary>
	/// Seconds the victory screen stays up before it moves on by itself.
	/// </summary>
	private float victoryDelay = 30f;
	
	public Texture2D[] achievements;
	private Rect screenRect;
	
	public static MenuState screen = MenuState.menu;
	
	public static float startTime = 0f;
	
	/// <summary>
	/// One flag per achievement; each index matches the achievements texture array and the order of
	/// checks in CalculateAchievements.
	/// </summary>
	public static bool[] achieved = new bool[6];
	private static int rawScore=0;
	
	public bool loading = false;
	
	public GUISkin menuSkin;
	
	public Texture2D menuBackground;
	public Texture2D creditsBackground;
	public Texture2D victoryBackground;
	public Texture2D loadingBackground;
	public Texture2D hairy_goblin;
	
	public GUIStyle play;
	public GUIStyle credits;
	public GUIStyle quit;
	public GUIStyle mainMenu;
	public GUIStyle creditstext;
	public GUIStyle cont;
	
	public GUIStyle bluescore;
	public GUIStyle bigscore;
	public GUIStyle smallscore;
	
	public AudioClip fanfare;
	
	/// <summary>
	/// Left edge, top and row height shared by the three main menu buttons, which are stacked 85
	/// pixels apart.
	/// </summary>
	int x=180;
	int y=370;
	int height=85;
	
	// Use this for initialization
	void Start ()
	{
		screenRect = new Rect(0, 0, Frame.resolution[0], Frame.resolution[1]);
		
		play = menuSkin.GetStyle("Play");
		credits = menuSkin.GetStyle("Credits");
		quit = menuSkin.GetStyle("Quit");
		mainMenu = menuSkin.GetStyle("MainMenu");
		cont = menuSkin.GetStyle("Continue");
		
		bluescore = menuSkin.GetStyle("Blue Score");
		bigscore = menuSkin.GetStyle("Big Score");
		smallscore = menuSkin.GetStyle("Small Score");
		
		
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The Play button sets the loading screen in OnGUI, so the level load waits for the
		// following Update.
		if(loading)
		{
			Application.LoadLevel(1);
			loading = false;
		}
	}
	
	public static void setMenu(MenuState state)
	{
		screen = state;
		startTime = Time.time;
		if(state == MenuState.victory)
		{
			CalculateAchievements();
			// setMenu is static, so the fanfare clip is read from the dirtyMenu on the object
			// named JUMP and played at the tower's position.
			AudioSource.PlayClipAtPoint(GameObject.Find("JUMP").GetComponent<dirtyMenu>().fanfare, GameObject.Find("tower").transform.position);
		}
	}
	
	public static MenuState getMenu()
	{
		return screen;
	}
	
	private static void CalculateAchievements()
	{
		// Each earned achievement takes points off Frame.score; with only the spell and no-kill
		// achievements, a raw 40 becomes 40 - 6 - 4 = 30.
		rawScore = Frame.score;
		
		if(achievementController.numSpellsCast >= 3)
		{
			achieved[0]=true;
			Frame.score -= 6;
		}
		if(achievementController.numTrades >= 3)
		{
			achieved[1]=true;
			Frame.score -= 7;
		}
		if(achievementController.numItemsStolen == 0)
		{
			achieved[2]=true;
			Frame.score -= 4;
		}
		if(achievementController.numUnarmedHumansKilled >= 2)
		{
			achieved[3]=true;
			Frame.score -= 5;
		}
		// Achievements 4 and 5 exclude each other, since no count is both zero and at least 3.
		if(achievementController.numHumansKilled == 0)
		{
			achieved[4]=true;
			Frame.score -= 4;
		}
		if(achievementController.numHumansKilled >= 3)
		{
			achieved[5]=true;
			Frame.score -= 3;
		}
		
	}
	
	void OnGUI()
	{
		if (screen == MenuState.menu)
		{
				
		    GUI.DrawTexture(screenRect, menuBackground);
			
		    if(GUI.Button(new Rect(x, y, 270, height), "", play))
			{
				screen = MenuState.loading;
				loading = true;
			}
				
			if(GUI.Button(new Rect(x, y + height, 308, height), "", credits))
			{
			    screen = MenuState.credits;
			}
			
			if(GUI.Button(new Rect(x, y + 2 * height, 128, height), "", quit))
			{
			    Application.Quit();
			}
		}
		if (screen == MenuState.loading)
		{
			GUI.DrawTexture(screenRect, loadingBackground);
		}
		if (screen == MenuState.victory)
		{
			int count = 0;
			GUI.DrawTexture(screenRect, victoryBackground);
			
			// At most four badges are drawn, in index order, 100 pixels apart starting at y 290.
			for(int i = 0; i < achieved.Length && count < 4; i++)
			{
				if(achieved[i])
				{
					GUI.DrawTexture(new Rect(125,290+100*count,472,81), achievements[i]);
					count++;
				}
			}
			
			GUI.DrawTexture(new Rect(325, 80, 1280, 768), hairy_goblin);
			
			GUI.Label(new Rect(350, 240, 1, 1), "Raw Score: " + rawScore, menuSkin.GetStyle("Small Score"));
			if(count == 0){GUI.Label(new Rect(370, 430, 1, 1), "No Achievements Earned", menuSkin.GetStyle("Blue Score"));}
			
			int temp = 0;
			// With four badges the last ends at y 671, and the final score label moves from 675
			// down to 725.
			if(count == 4)
				temp = 50;
			GUI.Label(new Rect(384, 675+temp, 1, 1), "Final Score: " + Frame.score, menuSkin.GetStyle("Big Score"));
			
			// Leaving victory records Time.time in Frame.plannerUp and resets the achievement
			// counters before scene 5 loads.
			if(GUI.Button(new Rect(915, 650, 224, 85), "", cont) || Time.time - startTime > victoryDelay)
			{
				screen = MenuState.credits;
				Frame.plannerUp = Time.time;
				achievementController.Reset();
				Application.LoadLevel(5);
			}
		}
		if (screen == MenuState.credits)
		{
			// The flags are cleared on every credits frame, so the next victory starts with none
			// set.
			for(int i = 0; i < achieved.Length; i++)
				achieved[i]=false;
				
		    GUI.DrawTexture(screenRect, creditsBackground);
			
		    if(GUI.Button(new Rect(400, 667, 463, height), "", mainMenu))
			{
			    screen = MenuState.menu;
			}
			
			GUI.Label(new Rect(120, 325, 745, 600), "Alex Sample      Project Lead & AI Programmer \nJordan Example      Executive Director \n\nCasey Placeholder         Programmer & Interface Design \nMorgan Demo          Programmer & World Design \n\nRiley Sketch       Concept Art \nTaylor Palette    Coloring", creditstext);
		}
	}
}
