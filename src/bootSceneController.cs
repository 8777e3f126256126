/*
 * Launches the external Java planner jar once per run, keeps the process in a static field and
 * hands it to ManagePlanner. The first Update then loads scene index 2.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class bootSceneController : MonoBehaviour
{	
	public GameObject planner;
	public static Process plannerProcess;
	
	void Awake()
	{
		if (plannerProcess == null) 
		{
			plannerProcess = new Process();
			plannerProcess.StartInfo.FileName = "java";
			
			// The jar path is quoted so a data path containing spaces stays one argument.
			string args = "-jar " + "\"" + Application.dataPath + "/Planner/Planner.jar" + "\"";
			ProcessStartInfo plannerProcessInfo = plannerProcess.StartInfo;

			// Mac OS X can't handle absolute paths as Arguments, so we have to use FileName instead.
			if(Application.platform == RuntimePlatform.WindowsPlayer)
			{
				plannerProcessInfo.Arguments = args;
			} else 
			{
				plannerProcessInfo.FileName += " " + args;
			}
			
			// Redirecting standard input requires UseShellExecute to be false, so the planner can
			// be written to.
			plannerProcessInfo.UseShellExecute = false;
			plannerProcessInfo.CreateNoWindow = true;
			plannerProcessInfo.WorkingDirectory =  Application.dataPath + "/..";
			plannerProcessInfo.Verb = "runas";
			plannerProcessInfo.RedirectStandardInput = true;
			
			try 
			{
				plannerProcess.Start();
			} 
			catch (SystemException e) 
			{
				// A failed start is only printed, and the process object is still passed to
				// ManagePlanner.
				print(e.Message);
			}
			
			ManagePlanner.planner = plannerProcess;
		} 
		else 
		{
			plannerProcess = plannerProcess;
		}
	}
	
	void Update()
	{
		Application.LoadLevel(2);
	}
}
