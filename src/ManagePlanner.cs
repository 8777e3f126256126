using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Holds the planner process bootSceneController started, so it can be ended when the game quits.
/// </summary>
public class ManagePlanner : MonoBehaviour
{
	public static Process planner;
	
	/// <summary>
	/// Ends the planner if it runs; a planner that never started or has exited is left alone.
	/// </summary>
	public static void KillPlanner()
	{
		try
		{
			if (planner != null && !planner.HasExited)
			{
				planner.Kill();
			}
		}
		catch (InvalidOperationException)
		{
		}
	}
}
