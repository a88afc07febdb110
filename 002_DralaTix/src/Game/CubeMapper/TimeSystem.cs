/*
 * Computes the per-turn time limit, which shrinks geometrically as Level rises.
 */
using UnityEngine;

namespace DralaTix.Game.CubeMapper
{
    internal class TimeSystem
    {
        public readonly float StartTimeAmount;
        public int Level;
        public readonly float DecrementPercent;

        public TimeSystem(float startTimeAmount, float decrementPercent)
        {
            StartTimeAmount = startTimeAmount;
            DecrementPercent = decrementPercent;
        }

        public float TimeAmount
        {
            // Example: a start of 30, factor 0.95 and Level 2 give 30 × 0.9025 = 27.075 seconds.
            get { return StartTimeAmount * Mathf.Pow(DecrementPercent, Level); }
        }
    }
}
