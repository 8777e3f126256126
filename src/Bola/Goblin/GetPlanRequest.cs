using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Bola.Goblin
{

    /// <summary>
    /// Class representing a GetPlanRequest.
    /// A GetPlanRequest stores a Plan that is ready to be executed.
    /// </summary>
    public class GetPlanRequest
    {
        // The plan to be executed
        public Plan plan;
		
        /// <summary>
        /// Init a GetPlanRequest
        /// </summary>
        public GetPlanRequest()
        {
            plan = new Plan();
        }

        /// <summary>
        /// Init a GetPlanRequest to store a given Plan
        /// </summary>
        public GetPlanRequest(Plan plan)
        {
            this.plan = plan;
        }

        /// <summary>
        /// Init a GetPlanRequest to store a Plan parsed from a given XmlDocument.
        /// Assumes the document looks like: <plan><steps/><orderings/></plan>
        /// </summary>
        public GetPlanRequest(XmlDocument doc)
        {
            this.plan = new Plan(doc);
        }

        /// <summary>
        /// Init a GetPlanRequest to store a Plan based on a list of BolaActions.
        /// </summary>
        public GetPlanRequest(List<BolaAction> actions)
        {
            this.plan = new Plan(actions);
        }

        /// <summary>
        /// Write a GetPlanRequest to an XML document;
        /// document looks like: <GetPlanRequest transaction="#"><plan><steps/><orderings/></plan></GetPlanRequest>
        /// </summary>
		public XmlDocument WriteXml(int transID)
		{
	        XmlDocument doc = new XmlDocument();
        	doc.LoadXml("<GetPlanRequest transaction=\"" + transID + "\"></GetPlanRequest>");
        
        	XmlElement root = doc.DocumentElement;	// get root (GetPlanRequest)
        	XmlElement planXML = doc.CreateElement("plan");
        	root.AppendChild(planXML);		// append plan to GetPlanRequest
 
			// Create the great ordering node!
        	XmlElement ordering, tail, head;
        	XmlElement orderings = doc.CreateElement("orderings");
        	// Each ordering is stored as {tail, head}, so index 1 is written to head and index 0
        	// to tail; for example {0, 1} becomes head 1, tail 0.
        	foreach (int[] sublist in this.plan.orderings)
        	{
            	ordering = doc.CreateElement("ordering");
            	head = doc.CreateElement("head");
            	head.InnerText = Convert.ToString(sublist[1]);
            	ordering.AppendChild(head);
            	tail = doc.CreateElement("tail");
       			tail.InnerText = Convert.ToString(sublist[0]);
            	ordering.AppendChild(tail);
            	orderings.AppendChild(ordering);
        	}
        	planXML.AppendChild(orderings);		// append orderings to plan in GetPlanRequest

			// Create the steps node!
        	XmlElement steps = doc.CreateElement("steps");
       		XmlElement step, parameters, parameter, name;
        	// Steps come out in ascending id order because plan.steps is a SortedList.
        	foreach(KeyValuePair<int, BolaAction> kvp in this.plan.steps)
        	{
            	step = doc.CreateElement("step");
            	step.SetAttribute("id", Convert.ToString(kvp.Key));
            	name = doc.CreateElement("name");
            	// The action's altName is written here, not the name passed to its constructor.
            	name.InnerText = kvp.Value.altName;
            	step.AppendChild(name);
            	parameters = doc.CreateElement("parameters");
            	// Each argument is written as the GameObject's name, so a null argument value
            	// throws here.
            	foreach(KeyValuePair<string, GameObject> p in kvp.Value.arguments)
            	{
                	parameter = doc.CreateElement("parameter");
                	parameter.InnerText = p.Value.name;
                	parameter.SetAttribute("name", p.Key);
                	parameters.AppendChild(parameter);
            	}
            	step.AppendChild(parameters);
            	steps.AppendChild(step);
        	}
        	planXML.AppendChild(steps);		// append steps to plan in GetPlanRequest
        	
        	return doc;
		}

    }
}
