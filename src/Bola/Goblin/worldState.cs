using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bola.Goblin
{
    /// <summary>
    /// A snapshot of every character and item (tagged characters or items), taken with their own
    /// save() and put back with their load(), so a step can be undone.
    /// </summary>
    public class worldState
    {
        private Dictionary<GameObject, object[]> units = new Dictionary<GameObject, object[]>();
        private Dictionary<GameObject, object[]> items = new Dictionary<GameObject, object[]>();
        private Dictionary<GameObject, object[]> menus = new Dictionary<GameObject, object[]>();

        public static worldState save()
        {
            worldState state = new worldState();
            foreach (GameObject unit in GameObject.FindGameObjectsWithTag("characters"))
            {
                state.units.Add(unit, unit.GetComponent<UnitController>().save());
            }
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("items"))
            {
                state.items.Add(item, item.GetComponent<LootController>().save());
            }
            foreach (GameObject thing in state.units.Keys)
            {
                state.menus.Add(thing, thing.GetComponent<Interactive>().save());
            }
            foreach (GameObject thing in state.items.Keys)
            {
                state.menus.Add(thing, thing.GetComponent<Interactive>().save());
            }
            return state;
        }

        /// <summary>
        /// Restores a snapshot; objects gone since it was taken are passed over.
        /// </summary>
        public static void load(worldState state)
        {
            if (state == null)
            {
                return;
            }
            foreach (KeyValuePair<GameObject, object[]> unit in state.units)
            {
                if (unit.Key != null) unit.Key.GetComponent<UnitController>().load(unit.Value);
            }
            foreach (KeyValuePair<GameObject, object[]> item in state.items)
            {
                if (item.Key != null) item.Key.GetComponent<LootController>().load(item.Value);
            }
            foreach (KeyValuePair<GameObject, object[]> menu in state.menus)
            {
                if (menu.Key != null) menu.Key.GetComponent<Interactive>().load(menu.Value);
            }
        }
    }
}
