/*
 * Collects timestamped event strings in memory for the whole session and writes them to a log file
 * when the game ends. The object survives scene loads, and Start publishes it through the static
 * logControl field. OnApplicationQuit writes the log and sets quitting, so OnDestroy writes only
 * when the object is destroyed without a quit.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class LoggingController : MonoBehaviour
{
	public static LoggingController logControl;
	public List<string> eventLog;
	
	/// <summary>
	/// Seconds since Start, summed from frame deltas in Update.
	/// </summary>
	public float timeStamp;
	
	private TextWriter file;
	
	public string path;
	
	private string origDate;
	
	public bool loggingOn;
	
	private bool quitting;
	
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		DontDestroyOnLoad(this);
		quitting = false;
	}
	
	// Use this for initialization
	void Start () 
	{
		logControl = this;
		timeStamp = 0;
		loggingOn = true;
		origDate = System.DateTime.Now.ToString();
		
		string newDate = string.Empty;
		
		// Slashes, spaces and colons from the date text are replaced so the date can be used in a
		// file name.
		newDate = origDate.Replace("/","_");
		newDate = newDate.Replace(" ","_");
	  	newDate = newDate.Replace(":","-");
		 	
		path = Application.dataPath + "/../GoblinLog_" + newDate + ".log";
		
		// An empty file is created now; the events are added to it only at the end.
		if (!File.Exists(path)) 
    	{
        	File.Create(path).Close();
    	}
		eventLog.Add("["+timeStamp+"] (GAME_START)");
	}
	
	// Update is called once per frame
	void Update () 
	{
		timeStamp += Time.deltaTime;
	}
	
	public void Log(string evt)
	{
		// Events containing LOOKAT or TALK are dropped, even while logging is on.
		if ( evt.Contains("LOOKAT") || evt.Contains("TALK") )
		{
			return;	
		}
		if ( loggingOn )
		{
			string combo = "["+timeStamp+"] "+evt;
				
			eventLog.Add(combo);
		}
	}
	
	void OnApplicationQuit()
	{
		if ( loggingOn )
		{
			eventLog.Add("["+timeStamp+"] (GAME_END)");		
			
			// The writer opens in append mode, so a file that already exists keeps its content.
			file = new StreamWriter(path, true);
			foreach ( string ev in eventLog )
			{
				file.WriteLine(ev);	
			}	
		
			if ( file != null)
			{
				file.Close();
			}
		}
		else
		{
			if ( file != null)
			{
				file.Close();
			}
		}
		// Marks that the log was already handled, so OnDestroy skips a second write.
		quitting = true;
	}
	
	void OnDestroy()
	{
	  	if ( !quitting )
		{
			if ( loggingOn )
			{
				eventLog.Add("["+timeStamp+"] (GAME_END)");		
				
				file = new StreamWriter(path, true);
				foreach ( string ev in eventLog )
				{
					file.WriteLine(ev);	
				}	
				
				if ( file != null)
				{
					file.Close();
				}
			}
			else
			{
				if ( file != null)
				{
					file.Close();
				}
			}
		}
	}
}
