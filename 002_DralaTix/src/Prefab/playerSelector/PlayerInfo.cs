/*
 * Holds one player's numeric ID, display name and portrait; selectors index lists of these, and
 * MultiPlayerSelector matches them by reference.
 */
using System;
using UnityEngine;

namespace DralaTix.Prefab.playerSelector
{
    [Serializable]
    public class PlayerInfo
    {
        public PlayerInfo(ulong facebookID, string name, Sprite portrait)
        {
            this.FacebookID = facebookID;
            this.Name = name;
            this.Portrait = portrait;
        }

        public ulong FacebookID;
        public string Name;
        public Sprite Portrait;
        public bool IsPortraitLoadExecuted;
    }
}
