/*
 * Two diagonal mirror orientations and their reflection rule. Turn maps a beam's incoming
 * direction to its outgoing one, always switching between the vertical and horizontal axis, with
 * Up meaning Y plus one.
 */
using DralaTix.Misc;

using System;

namespace DralaTix.Game.Moonlight {
    public enum MirrorAxis {
        TopLeftBotRight, // \
        BotLeftTopRight  // /
    }

    public static class MirrorAxisExt {
        /// <summary>The direction a beam going in direction leaves the mirror (Up is Y+1).</summary>
        public static Direction Turn(this MirrorAxis mirrorAxis, Direction direction) {
            bool slash = mirrorAxis == MirrorAxis.BotLeftTopRight;

            switch (direction) {
                // Example: a beam moving Up leaves Right off a BotLeftTopRight mirror and Left off
                // a TopLeftBotRight one. Any value outside the four directions throws.
                case Direction.Up: return slash ? Direction.Right : Direction.Left;
                case Direction.Down: return slash ? Direction.Left : Direction.Right;
                case Direction.Left: return slash ? Direction.Down : Direction.Up;
                case Direction.Right: return slash ? Direction.Up : Direction.Down;
                default: throw new ArgumentException("No other direction");
            }
        }
    }
}
