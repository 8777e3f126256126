using UnityEngine;

/// <summary>
/// Puts the locations below it, and their cameras, to sleep or wakes them with its level.
/// </summary>
public class locationSysController : MonoBehaviour
{
	public int MyActiveLvl;
	
	public void meHibernate()
	{
		SetHibernating(true);
	}
	
	public void meUnHibernate()
	{
		SetHibernating(false);
	}
	
	void SetHibernating(bool value)
	{
		foreach (Transform child in transform)
		{
			location loc = child.GetComponent<location>();
			if (loc != null)
			{
				loc.hibernating = value;
				((Camera) loc.locCam.GetComponent("Camera")).enabled = !value;
			}
		}
	}
}
