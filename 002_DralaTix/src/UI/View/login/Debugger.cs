/*
 * An empty MonoBehaviour whose Update does nothing each frame.
 */
using UnityEngine;
using DralaTix.Core;
using TMPro;
using UnityEngine.UI;
using DralaTix.Misc;
using BrainPacket.Mid;

namespace DralaTix.UI.View.login
{
    public class Debugger : MonoBehaviour
    {
        void Update()
        {
        }
    }
}
