using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Bola.Goblin;

/// <summary>
/// The plan manager. While planning, each order is checked, kept as a checkpoint and played out at
/// once; a walk to the tower ends planning, and the planner's plan is then executed for real.
/// </summary>
public class BolaManager : MonoBehaviour
{
	public static bool planningMode = true;
	
	public Frame frame;
	public BolaClient client;
	public ExecutionManager executionManager;
	
	public string url = "localhost";
	public int port = 7777;
	public string problem = "goblin";
	
	/// <summary>
	/// One per planned step: the world, mana and score from before it.
	/// </summary>
	private List<object[]> checkpoints = new List<object[]>();
	
	static private char[] delimiters = { '(', ' ', ')' };
	
	IEnumerator Start ()
	{
		client.Initialize(url, port);
		executionManager.client = client;
		// The problem is set before the planner is idled, so their replies never cross.
		yield return StartCoroutine(client.SetProblem(problem));
		Plan();
	}
	
	/// <summary>
	/// Back to planning: whatever runs is aborted, the planner idles, and the list starts empty.
	/// </summary>
	public void Plan()
	{
		planningMode = true;
		executionManager.AbortPlan();
		StartCoroutine(client.AbortPlan());
		checkpoints.Clear();
		frame.ClearActions();
	}
	
	/// <summary>
	/// Takes an order in planning mode: "#text" is only told; "(action=NAME key=value ...)" is
	/// checked, listed and played out.
	/// </summary>
	public void Manage(string pddl)
	{
		if (!planningMode)
		{
			return;
		}
		if (pddl.StartsWith("#"))
		{
			frame.Alert(pddl.Substring(1), null);
			return;
		}
		string name = null;
		Dictionary<string, GameObject> arguments = new Dictionary<string, GameObject>();
		foreach (string word in pddl.Split(delimiters, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] pair = word.Split('=');
			if (pair[0].Equals("action"))
			{
				name = pair[1];
			}
			else
			{
				arguments.Add(pair[0], GameObject.Find(pair[1]));
			}
		}
		BolaAction action = BolaActionFactory.MakeAction(name, arguments);
		Predicate failed = action.CheckPreconditions();
		if (failed != null)
		{
			frame.Alert(failed);
			return;
		}
		bool added = frame.AddAction(action);
		if (added)
		{
			checkpoints.Add(new object[] { worldState.save(), Frame.manna, Frame.score });
		}
		else if (!(action is TALKTO) && !(action is LOOKAT))
		{
			return;
		}
		// The walk to the tower is never simulated: it ends planning.
		if (action is WALK && arguments["to"].name.Equals("tower"))
		{
			worldState.load((worldState) checkpoints[0][0]);
			planningMode = false;
			StartCoroutine(Execute());
			return;
		}
		executionManager.SetPlan(new Plan(new List<BolaAction> { action }));
	}
	
	/// <summary>
	/// Sends the planned steps to the planner and executes the plan it returns.
	/// </summary>
	IEnumerator Execute()
	{
		yield return StartCoroutine(client.GetPlan(new GetPlanRequest(frame.GetActions())));
		frame.SetPlan(executionManager.plan);
		dirtyMenu.setMenu(MenuState.clear);
	}
	
	/// <summary>
	/// Undoes the last planned step: world, mana and score go back to before it.
	/// </summary>
	public void PopCheckpoint()
	{
		if (checkpoints.Count == 0)
		{
			return;
		}
		object[] last = checkpoints[checkpoints.Count - 1];
		checkpoints.RemoveAt(checkpoints.Count - 1);
		worldState.load((worldState) last[0]);
		Frame.manna = (int) last[1];
		Frame.score = (int) last[2];
	}
}
