/*
 * Turns left clicks on the world into radial-menu actions. A ray from the camera on
 * cameras.GoblinLocation is cast against castLayers, the hit is climbed to its root object, and
 * only roots with an Interactive component react. During inventory selection the root goes to
 * Frame.badClick for Frame to reject.
 */
using UnityEngine;

public class DetectClick : MonoBehaviour {

	public static MouseState mouseState = MouseState.NONE;
	public RadialGUI radial;
	public CinematicController cameras;
	Vector3 correctedMousePosition;
	Vector3 clickedPosition;
	public bool menuActive;
	GameObject over;
	public bool getItem;

	public LayerMask castLayers;
	
	public RadialGUI radialGUI;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if(menuActive || cameras.GoblinLocation == null || radialGUI.enabled){
			return;
		}
		else if(Input.GetMouseButtonDown(0) && !radial.enabled)
		{
			RaycastHit hit = new RaycastHit();
			Ray ray = (cameras.GoblinLocation.GetComponent("Camera") as Camera).ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, castLayers)) {
				GameObject top = hit.transform.gameObject;
				while(top.transform.parent != null){	
					top = top.transform.parent.gameObject;
				}
					if(top.transform.gameObject.GetComponent<Interactive>() != null){
					if(Frame.selectInv == true){
						Frame.badClick = top;
					}
					else if(!radial.getItem){
						correctedMousePosition = Input.mousePosition;
						// Input.mousePosition counts y from the bottom while GUI positions count
						// from the top, so y is flipped.
						correctedMousePosition.y = Screen.height - correctedMousePosition.y;

						radial.clicked = top.transform.gameObject;
						// Keeps the menu centre at least 300 px from top and bottom and 200 px
						// from the sides. On a 768-high screen, a click at GUI y 100 becomes 300
						// and one at 700 becomes 468.
						while(correctedMousePosition.y < 300){
							correctedMousePosition.y += 1;
						}
						while((Screen.height - correctedMousePosition.y) < 300){
							correctedMousePosition.y -= 1;
						}
						while(correctedMousePosition.x < 200){
							correctedMousePosition.x += 1;
						}
						while((Screen.width - correctedMousePosition.x) < 200){
							correctedMousePosition.x -= 1;
						}
						radial.clickPosition = correctedMousePosition;;

						radial.enabled = true;
						Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
					}
					else
					{
						radial.SetTarget(top.transform.gameObject);
					}
				}
			}
			else if (radial.ClickThrough() && radial.getItem)
			{
				radial.Kill ();
				radial.Delay();
			}
		}
	}
}
