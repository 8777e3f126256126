using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using Bola.Goblin;

/// <summary>
/// Base class for planner actions. Subclasses are built through BolaActionFactory with a (name,
/// arguments) constructor.
/// </summary>
public abstract class BolaAction : MonoBehaviour
{
    public string altName;
    public readonly string name;
    public readonly Dictionary<string, GameObject> arguments;

    public abstract Predicate CheckPreconditions();
    public abstract void Execute();
    public abstract bool IsDone();
    public abstract Predicate CheckEffects();


    public BolaAction(string name, Dictionary<string, GameObject> arguments)
    {
        this.name = name;
        this.arguments = arguments;
        altName = name; //Set the default alternate name.  This alternate name will of course be changed if necessary in the constructor for each specific action.
    }

    /// <summary>
    /// Only while planning, and never for TALKTO or LOOKAT: each action costs one manna and adds
    /// one point to the score.
    /// </summary>
    protected void UpdateScore()
    {
        if (BolaManager.planningMode)
        {
            if (GetType() != typeof(TALKTO) && GetType() != typeof(LOOKAT))
            {
                Frame.manna--;
                Frame.score++;
            }
        }
    }

    /// <summary>
    /// Reports this action as step 0 of one ActionExecutedReport, with the transaction id the
    /// server uses to match its reply.
    /// </summary>
    public XmlDocument WriteXml(int transID)
    {
        XmlDocument xml = new XmlDocument();

        // Build the <ActionExecutedReport> element (the root element of the xml doc)
        xml.LoadXml("<ActionExecutedReport transaction=\"" + transID + "\"></ActionExecutedReport>");
        XmlElement root = xml.DocumentElement;

        // Build the <step> element
        //A single action steps from id 0.
        XmlElement step = xml.CreateElement("step");
        root.AppendChild(step);
        step.SetAttribute("id", "0");

        // Build the <name> element
        XmlElement theName = xml.CreateElement("name");
        theName.InnerText = name;
        step.AppendChild(theName);

        // Build the <parameters> element
        XmlElement content = xml.CreateElement("parameters");
        foreach (KeyValuePair<string, GameObject> pair in arguments)
        {
            XmlElement parameter = xml.CreateElement("parameter");
            // Throws if any argument value is null.
            parameter.InnerText = pair.Value.name;
            parameter.SetAttribute("name", pair.Key);
            content.AppendChild(parameter);
        }
        step.AppendChild(content);

        return xml;
    }
}
