/*
 * Builds an action object by reflection from its text name and its named argument objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bola.Goblin
{
    public class BolaActionFactory
    {
        public BolaActionFactory(){}

        static private int actionID = -1;

        static private char[] delimiters = { '(', ' ', ')' };

        public static BolaAction MakeAction(string name, Dictionary<string, GameObject> arguments)
        {
            // The name is upper-cased to find a class such as WALK, while the constructor still
            // gets the original name; an unknown name makes GetType return null and CreateInstance
            // throw.
            Type type = Type.GetType(name.ToUpper());
            object[] constParms = {name, arguments};
            BolaAction action = (BolaAction)Activator.CreateInstance(type, constParms);
            return action;
        }
    }
}
