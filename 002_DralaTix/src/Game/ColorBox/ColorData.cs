/*
 * Pairs a ColorBox colour value with the Unity Color shown for it.
 */
using System;
using UnityEngine;

namespace DralaTix.Game.ColorBox
{
    [Serializable]
    public class ColorData
    {
        public ColorEnum ColorE;
        public Color Color;
    }
}
