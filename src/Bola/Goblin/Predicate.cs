using System;
using UnityEngine;

namespace Bola.Goblin
{
    /// <summary>
    /// A named fact over game objects, used to report which precondition failed.
    /// </summary>
    public class Predicate
    {
        /// <summary>
        /// The name of the predicate (e.g., at)
        /// </summary>
        public readonly string name;

        /// <summary>
        /// The arguments to the predicate (e.g., pred(arg0, arg1, ..., argN) 
        /// </summary>
        public readonly GameObject[] arguments;

        /// <summary>
        /// Create and initialize a predicate with its arguments
        /// </summary>
        public Predicate(String name, GameObject[] arguments)
        {
            this.name = name;
            this.arguments = arguments;
        }
    }
}
