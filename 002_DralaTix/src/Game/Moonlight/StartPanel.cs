/*
 * Holds the ShowHide that animates the Moonlight start panel in and out.
 */
using DralaTix.GameMisc;

using UnityEngine;

namespace DralaTix.Game.Moonlight {
    public class StartPanel : MonoBehaviour {
        public ShowHide ShowHide;
    }
}
