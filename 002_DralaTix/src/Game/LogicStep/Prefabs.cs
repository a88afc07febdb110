/*
 * Inspector group of prefab references for the ladder, the item and both kinds of differ item.
 */
using System;
using UnityEngine;

namespace DralaTix.Game.LogicStep
{
    [Serializable]
    public class Prefabs
    {
        public GameObject Ladder;

        public GameObject Item;

        public GameObject DifferItem;

        public GameObject DifferItem2;
    }
}
