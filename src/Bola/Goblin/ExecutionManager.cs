/*
 * Runs a plan's steps over successive frames. SetPlan or AppendPlan queue the step keys. Update
 * starts a queued key once ActionReady finds all its predecessors in completedActions and its
 * preconditions hold, and moves a running key to completedActions when its step reports IsDone.
 * Each Update finishes at most one step and starts at most one. Frame.pause holds back new starts
 * but not completions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Bola.Goblin
{
	public class ExecutionManager : MonoBehaviour
	{
		private int counter;

		/// <summary>
		/// Set by Start or SetPlan so that a plan handed over before Start runs is not wiped by
		/// Start's Reset.
		/// </summary>
		private bool initialized;

		private void Reset() {
			plan = new Plan();

			plan.steps.Clear();
			queuedActions = new List<int>();
			currentActions = new List<int>();
			completedActions = new List<int>();
			orderings = new List<int[]>();
			
			// The snapshot arrays are what Update iterates, so they must be refreshed whenever the
			// lists change.
			currentArray = currentActions.ToArray();
			queuedArray = queuedActions.ToArray();
			
			this.counter = 0;

			abortPlan = false;
		}

		public BolaClient client;
	    public Plan plan;
	    public List<int> queuedActions;
	    public List<int> currentActions;
	    public List<int> completedActions;
	    public List<int[]> orderings;

		public void Start() {
			if (initialized) return;
			initialized = true;

			Reset();

		}

		/// <summary>
		/// Replaces all state with a copy of the given plan, queueing step keys in the order
		/// plan.steps enumerates them. The orderings field then refers to this.plan's own list
		/// rather than a copy.
		/// </summary>
		public void SetPlan(Plan plan) {
			Reset();
			initialized = true;

            foreach (KeyValuePair<int, BolaAction> step in plan.steps) {
                this.plan.AppendAction(step.Key, step.Value);
                queuedActions.Add(step.Key);
            }
			orderings = this.plan.orderings;

			currentArray = currentActions.ToArray();
            queuedArray = queuedActions.ToArray();

			// Each ordering is a pair of step keys, [before, after], as ActionReady reads it.
			foreach (int[] pair in plan.orderings) {
				int x = plan.steps.IndexOfKey(pair[0]);
				int y = plan.steps.IndexOfKey(pair[1]);

				this.plan.AddOrdering(pair);
			}
		}
		
		public void AppendPlan(Plan plan) {
            foreach (KeyValuePair<int, BolaAction> step in plan.steps) {
                this.plan.AppendAction(step.Key, step.Value);
                queuedActions.Add(step.Key);
            }

            foreach (int[] pair in plan.orderings) {
				int x = plan.steps.IndexOfKey(pair[0]);
				int y = plan.steps.IndexOfKey(pair[1]);
				
				this.plan.AddOrdering(pair);
            }
			orderings = this.plan.orderings;
			queuedArray = queuedActions.ToArray();
			abortPlan = false;
		}
		
		/// <summary>
		/// A key is ready when no ordering names it as the second element while the first is still
		/// uncompleted. With orderings {[3,5]}, key 5 waits until 3 is in completedActions; with no
		/// orderings every key is ready.
		/// </summary>
		private bool ActionReady(int index) {
			
			foreach (int[] order in orderings) {
				if (order[1] == index && !completedActions.Contains(order[0])) {
					return false;
				}
					
			}

			return true;
		}

		int[] currentArray;
		int[] queuedArray;

		bool abortPlan;
		
		public void AbortPlan() {
			abortPlan = true;
		}
		
		public void Update() {
			
			if (queuedActions.Count == 0 && currentActions.Count == 0) {
				AbortPlan();
				return;
			}
			
			// The break after one finished step means several steps that finish together are
			// handled over several frames.
			foreach (int action in currentArray) {
				if (plan.steps[action].IsDone()) {
					currentActions.Remove(action);

					Predicate effect = plan.steps[action].CheckEffects();
					
					completedActions.Add(action);

					currentArray = currentActions.ToArray();
					queuedArray = queuedActions.ToArray();

					StartCoroutine(client.ReportCompletedAction(plan.steps[action]));

					break;
				}
			}

			if(Frame.pause){
				return;
			}
			
			if (!abortPlan) {
				foreach(int action in queuedArray) {
					
					if (ActionReady(action)) {
						// The key leaves the queue before its precondition is checked, so a failed
						// step is not retried.
						queuedActions.Remove(action);
						queuedArray = queuedActions.ToArray();

						Predicate precondition = plan.steps[action].CheckPreconditions();
						if (precondition != null) {
							// The action is dropped when its precondition isn't met.
							break;
						}
						plan.steps[action].Execute();
						String toLog = "(action=" + plan.steps[action].name;

						foreach(KeyValuePair<string, GameObject> temp in plan.steps[action].arguments) {
							toLog = toLog + " " + temp.Key + "=" + temp.Value.name;
						}

						toLog = toLog + ")";

						// Look and talk steps are left out of the log.
						if(!toLog.Contains("LOOKAT") && !toLog.Contains("TALK")){
							LoggingController.logControl.Log(toLog);
						}

						currentActions.Add(action);
						currentArray = currentActions.ToArray();
						break;
					}
					
				}
			}
		}
	}
}
