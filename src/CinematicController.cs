using UnityEngine;

/// <summary>
/// Chooses the one location camera that is on: the goblin's (GoblinLocation), or, while another
/// character acts, the camera where it acts until it is IDLE or DEAD again.
/// </summary>
public class CinematicController : MonoBehaviour
{
	public string camState = "IDLE";
	public GameObject GoblinLocation;
	private UnitController actor;
	
	// Update is called once per frame
	void Update ()
	{
		if (camState.Equals("CUTTING"))
		{
			if (actor.MyState.Equals("IDLE") || actor.MyState.Equals("DEAD"))
			{
				camState = "IDLE";
				Only(GoblinLocation);
			}
			return;
		}
		GameObject goblin = GameObject.Find("goblin");
		if (goblin == null)
		{
			return;
		}
		// Taken once the goblin exists, and kept on the place where it stands idle.
		UnitController unit = goblin.GetComponent<UnitController>();
		if (GoblinLocation == null || (unit.MyState.Equals("IDLE") && GoblinLocation != LocCam(unit.MyLocation)))
		{
			ChangeMainCam(unit.MyLocation);
		}
	}
	
	GameObject LocCam(string locationName)
	{
		GameObject loc = GameObject.Find(locationName);
		return loc == null ? null : loc.GetComponent<location>().locCam;
	}
	
	/// <summary>
	/// Turns every location camera off but cam.
	/// </summary>
	void Only(GameObject cam)
	{
		foreach (GameObject cont in GameObject.FindGameObjectsWithTag("locationController"))
		{
			foreach (Transform child in cont.transform)
			{
				location loc = child.GetComponent<location>();
				if (loc != null)
				{
					((Camera) loc.locCam.GetComponent("Camera")).enabled = loc.locCam == cam;
				}
			}
		}
	}
	
	public void ChangeMainCam(string locationName)
	{
		GoblinLocation = LocCam(locationName);
		Only(GoblinLocation);
	}
	
	public void CutToCam(string from, string to, GameObject actor)
	{
		worldCut(to, actor);
	}
	
	public void worldCut(string locationName, GameObject actor)
	{
		camState = "CUTTING";
		this.actor = actor.GetComponent<UnitController>();
		Only(LocCam(locationName));
	}
}
