/*
 * A serializable shape entry holding its sprite, allowed start rotations and a scale.
 */
using System;
using UnityEngine;

namespace DralaTix.Game.UniqueSearch
{
    [Serializable]
    public class Shape
    {
        public Sprite Sprite;
        public int[] StaticRotations;
        public float Scale;
    }
}
