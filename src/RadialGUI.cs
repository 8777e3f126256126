/*
 * Draws a pie-shaped action menu around clickPosition for the clicked object while the goblin is
 * idle, and turns the chosen slice into an action string for bolaManager. OnGUI rebuilds the wheel
 * every frame from the clicked object's Interactive options, highlights the slice under the mouse,
 * and closes the menu through RadialDone on a mouse press. RadialDone either sends the action at
 * once, asks the frame for an item, or parks it in pending until SetTarget fills in a target.
 * recent and clickThroughTime, set on closing or by Delay, keep the menu shut for a short time
 * afterwards.
 */
using UnityEngine;

public class RadialGUI : MonoBehaviour {
    public Texture2D banner;
    public Texture2D[] circleImages = new Texture2D[14];
    public Texture2D[] icons = new Texture2D[4];
    public Texture2D handCursor;
    public GameObject clicked;
    public Texture2D cursorMouse;
    private string message = "Select an action!";
    public BolaManager bolaManager;
    public Vector3 clickPosition = new Vector3(0, 0, 0);
    Vector3 correctedMousePosition;
    Interactive    menu;
    private Texture2D circleImage;
    public float scaleFactor = 1f;
    public float imgDim = 300;
    private float iconScale = 0.65f;
    private float rotrot;
    public GUISkin guiSkin;
    public GUISkin queueSkin;
    public GUISkin iconSkin;
    private GUIStyle gs;
    private Rect bar;
    public float recent;
	private float clickThroughTime;
	private int whichPie;
    private string pending;
    public bool getItem;
    private GameObject mainChar;

    /// <summary>
    /// The menu starts hidden until it is enabled; imgDim is scaled once here, so drawing and the
    /// ring test later both use the scaled size.
    /// </summary>
    void Start()
    {
        this.enabled = false;
        imgDim *= scaleFactor;
    }

    /// <summary>
    /// Clears the click, any pending item action and the item flag, frees the mouse state and
    /// restores the default cursor, whatever stage the menu was in.
    /// </summary>
    public void Kill()
    {
        this.enabled = false;
        clicked = null;
        getItem = false;
        pending = null;
        DetectClick.mouseState = MouseState.free;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    void OnGUI()
    {
        if (mainChar == null)
        {
            mainChar = GameObject.Find("goblin");
        }
        GUI.depth = 1;

        // Within 0.05 s of RadialDone, while the goblin is not IDLE, or until clickThroughTime
        // passes (0.1 s ahead after Delay), the click is dropped and the menu closed instead of
        // drawn.
        if (Time.time - recent < .05f || 
            !mainChar.GetComponent<UnitController>().MyState.Equals("IDLE") ||
			Time.time < clickThroughTime)
        {
            clicked = null;
            this.enabled = false;

            return;
        }
        if (!this.enabled || clicked == null)
        {
            return;
        }
        GUI.skin = guiSkin;
        gs = guiSkin.GetStyle("Banner");        

        mainChar = GameObject.Find("goblin");
        menu = clicked.GetComponent(typeof(Interactive)) as Interactive;
        menu.RadialInit(mainChar);
        // Backdrop and highlight images come in pairs per option count: 3 options give dim 4,
        // circleImages[4] for the wheel and circleImages[5] for the highlight, so the 14 images
        // cover 1 to 7 options.
        int dim = menu.numOptions * 2 - 2;
        correctedMousePosition = Input.mousePosition;
        // Input.mousePosition counts y up from the bottom while GUI coordinates count down from
        // the top, so y is flipped.
        correctedMousePosition.y = Screen.height - correctedMousePosition.y;

        //This is errortraping for when the target does not have any actions
        if(dim < 0)
        {
            return;
        }

        float degree = 0;
        whichPie = -1;
        circleImage = circleImages[dim];
        message = "Select an Action!";

        
        if (IsMouseOnWheelMenu(correctedMousePosition))
        {
            // The wheel has two slices per option and only the upper half can be hit, so slice
            // indexes 0 to numOptions-1 map straight onto menu.options. With 3 options and an
            // angle of 100 degrees, slice 1 is picked and the highlight turns by 60 degrees.
            whichPie = WhichPieInMenu(AngleInsideWheelMenu(correctedMousePosition), menu.numOptions*2);
            degree = whichPie * 360.0f / (menu.numOptions * 2);
            message = ActionTranslator.Translate(clicked.GetComponent<Interactive>().pddl(menu.options[whichPie], GameObject.Find("goblin")), "goblin");
        }
        
        //Backdrop image behind the wheel
        circleImage = circleImages[dim];
        GUI.Label(new Rect(clickPosition.x - imgDim / 2, clickPosition.y - imgDim / 2, imgDim, imgDim), circleImage);
 
        //This if enables the rotation
        Matrix4x4 saveMatrix = GUI.matrix;
        if (degree != 0)
        {
            // The highlight image covers slice 0 and is turned around the click point onto the
            // chosen slice; the saved matrix is restored before the icons so they stay upright.
            GUIUtility.RotateAroundPivot(-degree, clickPosition);
        }
        GUIUtility.ScaleAroundPivot(new Vector2(scaleFactor, scaleFactor), clickPosition);
        //Circle portion image
        if (whichPie != -1)
        {
            GUI.Label(new Rect(clickPosition.x - imgDim / 2, clickPosition.y - imgDim / 2, imgDim, imgDim), circleImages[dim + 1]);
        }

        //Reset position of buttons to not have them rotate along with wheel.
        GUI.matrix = saveMatrix;

        //show a button possibility on each position of the pie
        for (int ij = 0; ij < menu.numOptions; ij++)
        {
            // Option 0 goes to the highest slice number, which lands nearest the right end: with 3
            // options, ij 0 gives pieSlice 3, the upper-right slice, matching slice 0 of the mouse
            // angle.
            Vector2 position = PositionLabelInPie(menu.numOptions*2, menu.numOptions - ij);
            float r = 50 * iconScale;
            Rect nextBox = new Rect(position.x - r, position.y - r, 2 * r, 2 * r);
            int index = (int)menu.options[ij];
            GUI.DrawTexture(nextBox, icons[index]);            
        }

        //textbox

        Rect msg = new Rect(clickPosition.x - 174, clickPosition.y - 375, 349, 349);
        // After the message box, any mouse press ends the menu, whether or not it lands on a
        // slice; RadialDone acts only if whichPie was set.
        GUI.Box(msg, message, queueSkin.GetStyle("Banner"));
        
        //Fix broken GUI
        if (Event.current.type == EventType.MouseDown)
            RadialDone();

    }
    private Vector2 PositionLabelInPie(float numSlices, float pieSlice)
    {
        // Centre of slice pieSlice on a ring of radius imgDim/3; both offsets are subtracted, so
        // angles start at the left end and rise upward on screen. Example: numSlices 6, pieSlice 3
        // gives 150 degrees, a point up and to the right.
        float rad_pie = 2 * Mathf.PI / numSlices * pieSlice - 2 * Mathf.PI / numSlices / 2;
        float dim = imgDim / 3;
        float x_offset = dim * Mathf.Cos(rad_pie);
        float y_offset = dim * Mathf.Sin(rad_pie);
        return new Vector2(clickPosition.x - x_offset, clickPosition.y - y_offset);
    }

    private int WhichPieInMenu(float angle, int pieSlices)
    {
        // The slice width is kept as a fraction: 14 slices are 25.71 degrees wide, not 25.
        return (int)(angle / (360f / pieSlices));
    }

    /// <summary>
    /// Measures the mouse angle at the click point with the law of cosines, from a point imgDim/2
    /// to the right, so 0 degrees is rightward and 90 straight up. Example: imgDim 300, mouse 100
    /// px above centre: the third side is about 180.3, the cosine 0 and the result 90.
    /// </summary>
    private float AngleInsideWheelMenu(Vector2 mousePos)
    {
        //Find the third verticie in triangle made from 2 far points in circle
        //and mouseclick.

        //Next close point in circle from center
        Vector2 farPointCircle = new Vector2(clickPosition.x + imgDim / 2, clickPosition.y);
        float lengthOfThirdVert = Vector2.Distance(farPointCircle, mousePos);

        //Distance from mouseclick to center of circle
        float distMouseToCent = Vector2.Distance(clickPosition, mousePos);
        //Distance from circle boundry to center of circle.
        float distCentToBound = imgDim / 2;
        //Take any two out of three distances and solve their angle.
        float result;

        //cos^-1[(b^2+c^2-a^2)/(2cb)]
        result = (Mathf.Pow(distMouseToCent, 2) + Mathf.Pow(distCentToBound, 2) - Mathf.Pow(lengthOfThirdVert, 2))
                    / (2 * distCentToBound * distMouseToCent);
        result = Mathf.Acos(result);

        result *= 180 / Mathf.PI;
        // Acos alone cannot tell up from down, so points below the centre on screen are mirrored
        // into 180 to 360 degrees.
        if (mousePos.y - clickPosition.y > 0)
        {
            result = 360 - result;
        }
        return result;
    }

    private bool IsMouseOnWheelMenu(Vector2 mousePos)
    {
        // Only the upper half, in screen space, is selectable; level with the centre, the left end
        // would give an angle of 180 degrees, one slice past the last option.
        if (mousePos.y >= clickPosition.y)
        {
            return false;
        }

        // The ring runs from 50*scaleFactor to imgDim/2; with imgDim 300 and scale 1, points 50 to
        // 150 px from the centre count, so the hub selects nothing.
        float innerCircle = 50 * scaleFactor;

        float deltax = mousePos.x - clickPosition.x;
        float deltay = mousePos.y - clickPosition.y;
        float distFromMouseToCenter = Mathf.Sqrt(Mathf.Pow(deltax, 2) + Mathf.Pow(deltay, 2));
        return (distFromMouseToCenter <= imgDim / 2
            && distFromMouseToCenter >= innerCircle);
    }

    /// <summary>
    /// Expects pending to hold the action stored by RadialDone's '@' branch; only a target with a
    /// UnitController is taken, and its name and location replace the something and somewhere
    /// placeholders before the action goes to bolaManager.
    /// </summary>
    public void SetTarget(GameObject target)
    {
        if (target.GetComponent<UnitController>() != null)
        {
            pending = pending.Replace("something", target.name);
            pending = pending.Replace("somewhere", target.GetComponent<UnitController>().MyLocation);
            getItem = false;
            bolaManager.Manage(pending);
            pending = null;
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }

	/// <summary>
	/// True once 0.1 s has passed since clickThroughTime; after Delay that means 0.2 s after the
	/// call.
	/// </summary>
	public bool ClickThrough()
	{
		return Time.time - clickThroughTime > .1f;
	}
	
	public void Delay()
	{
		clickThroughTime = Time.time + .1f;
	}

	/// <summary>
	/// Acts on the chosen slice by the action string's first character: '@' stores the rest in
	/// pending and shows the clicked object's icon as cursor until SetTarget, 'I' reads one digit
	/// as the itemType and asks the frame for that item, anything else goes to Manage. clicked is
	/// cleared even if the menu was already off.
	/// </summary>
	public void RadialDone()
	{
		if (this.enabled)
        {
            recent = Time.time;
			clickThroughTime = Time.time;
            this.enabled = false;
			if (whichPie != -1)
			{
				string pddl = clicked.GetComponent<Interactive>().pddl(menu.options[whichPie], GameObject.Find("goblin"));
                if (pddl[0] == '@') //item required
                {
                    pddl = pddl.Remove(0, 1); //Scrap '@'
                    pending = pddl;
                    getItem = true;
                    Texture2D cursor = iconSkin.GetStyle(clicked.name).normal.background;
                    Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);

                }
                else if (pddl[0] == 'I')
                {
                    // For "I3..." num is 3 and the first two characters are dropped.
                    int num = (int)char.GetNumericValue(pddl[1]);
                    pddl = pddl.Remove(0, 2);
                    Texture2D cursor = iconSkin.GetStyle(clicked.name).normal.background;
                    Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
                    bolaManager.frame.GetItem(pddl, (itemType)num);
                }
                else
                {
                    Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);                
                    bolaManager.Manage(pddl);
                }
			}
        }
        clicked = null;
    }
}
