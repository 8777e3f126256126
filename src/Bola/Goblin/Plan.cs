using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Bola.Goblin
{
	/// <summary>
	/// A plan has a list of steps and a list of orderings
	/// </summary>
    public class Plan
    {
        // The mapping of step ids to actions
        public SortedList<int, BolaAction> steps;
        // The orderings expressed between steps as pairs of step ids <tail, head>
        public List<int[]> orderings;

        /// <summary>
        /// Init a plan
        /// </summary>
        public Plan()
        {
            this.steps = new SortedList<int, BolaAction>();
            this.orderings = new List<int[]>();
        }

        /// <summary>
        /// Init a plan based on a list of actions.
        /// The orderings will be set automatically.
        /// </summary>
        public Plan(List<BolaAction> actions)
        {
            // Actions get sequential ids 0..n-1, with each one ordered after the one before.
            this.steps = new SortedList<int, BolaAction>();
            this.orderings = new List<int[]>();
            for (int i = 0; i < actions.Count; ++i)
            {
                AppendAction(i, actions[i]);
            }
        }

        /// <summary>
        /// Init a plan from an actions list and an orderings list
        /// </summary>
        public Plan(List<BolaAction> actions, List<int[]> orderings)
        {
            this.steps = new SortedList<int, BolaAction>();
            for (int i = 0; i < actions.Count; ++i)
            {
                steps.Add(i, actions[i]);
            }
            // The caller's orderings list is kept by reference, not copied.
            this.orderings = orderings;
        }

        /// <summary>
        /// Init a plan based on an XmlDocument containing a <plan> element 
        /// with <steps> and <orderings> subelements.
        /// </summary>
        public Plan(XmlDocument xmlDoc)
        {
            this.steps = new SortedList<int, BolaAction>();
            this.orderings = new List<int[]>();

            //Parse steps
            XmlNodeList xmlSteps = xmlDoc.GetElementsByTagName("step");
            foreach (XmlNode step in xmlSteps)
            {
                // ParseStep overwrites -1 from the step's id attribute; a duplicate id makes
                // steps.Add throw.
                int id = -1;
                BolaAction action = ParseStep(step, ref id);
                steps.Add(id, action);
            }

            //Parse orderings
            xmlSteps = xmlDoc.GetElementsByTagName("ordering");
            foreach (XmlNode ordering in xmlSteps)
            {
                orderings.Add(ParseOrdering((XmlElement)ordering));
            }
        }

        /// <summary>
        /// Append an action and create a correspoding ordering between the last step and it.
        /// </summary>
        public void AppendAction(int id, BolaAction action)
        {
            // A duplicate id is not added again, but an ordering is still added below.
            if (!steps.ContainsKey(id))
            {
                steps.Add(id, action);
            }
            if (steps.Count > 1)
            {
                // The ordering {Count-2, Count-1} assumes the ids are 0..Count-1; for example, a
                // third action gives {1, 2}.
                int[] ordering = new int[] { steps.Count-2, steps.Count-1 };
                AddOrdering(ordering);
            }
        }

        /// <summary>
        /// Add an ordering pair to the orderings list.
        /// </summary>
        public void AddOrdering(int[] ordering)
        {
            orderings.Add(ordering);
        }


        /// <summary>
        /// Return a BolaAction and store its step number in id.
        /// </summary>
        public static BolaAction ParseStep(XmlNode step, ref int id)
        {
            // Get step attributes
            id = Convert.ToInt32(step.Attributes["id"].Value);
            string name = ((XmlElement)step).GetElementsByTagName("name")[0].InnerText;
            XmlNodeList parameters = ((XmlElement)step).GetElementsByTagName("parameter");
            Dictionary<string, GameObject> args = new Dictionary<string, GameObject>();
            // Create GameObject argument Dictionary
            foreach (XmlNode param in parameters)
            {
                // A duplicate parameter name throws in Dictionary.Add; a name with no matching
                // GameObject adds a null value.
                args.Add(param.Attributes["name"].Value, GameObject.Find(param.InnerText));
            }
            // Use BolaActionFactory to build BolaAction from dictionary
            BolaAction action = BolaActionFactory.MakeAction(name, args);
            return action;
        }


        // Convert an <ordering> element with <tail> and <head> children into an array of integers {tail, head}
        public static int[] ParseOrdering(XmlElement ordering)
        {
            int firstStep = Convert.ToInt32(ordering.GetElementsByTagName("tail")[0].InnerText);
            int secondStep = Convert.ToInt32(ordering.GetElementsByTagName("head")[0].InnerText);
            return new int[] { firstStep, secondStep };
        }

    }
}
