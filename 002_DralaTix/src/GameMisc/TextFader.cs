/*
 * ShowHide subclass that adds a TextMeshProUGUI reference to the inherited behaviour.
 */
using DralaTix.Misc;
using TMPro;
using UnityEngine;

namespace DralaTix.GameMisc
{
    public class TextFader : ShowHide
    {
        public TextMeshProUGUI Text;
    }
}
