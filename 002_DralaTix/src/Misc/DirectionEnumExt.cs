/*
 * Gives the four directions helpers for opposites, a Z rotation angle, and stepping by quarter
 * turns. Each switch throws ArgumentException for any value other than Up, Down, Left or Right.
 */
using System;

namespace DralaTix.Misc
{
    public static class DirectionEnumExt
    {
        public static bool IsDirectionOpposite(this Direction directionA, Direction directionB)
        {
            switch (directionA)
            {
                case Direction.Up:
                    // Only the exact reverse counts as opposite; perpendicular or identical
                    // directions return false.
                    return (directionB == Direction.Down) ? true : false;
                case Direction.Down:
                    return (directionB == Direction.Up) ? true : false;
                case Direction.Left:
                    return (directionB == Direction.Right) ? true : false;
                case Direction.Right:
                    return (directionB == Direction.Left) ? true : false;
                default:
                    throw new ArgumentException("No other directions");
            }
        }

        /// <summary>
        /// Angles in degrees measured counterclockwise from Right: Right 0, Up 90, Left 180, Down
        /// 270.
        /// </summary>
        public static float GetZRotation(this Direction direction)
        {
            switch (direction)
            {
                case Direction.Up:     return 90;
                case Direction.Down:   return 270;
                case Direction.Left:   return 180;
                case Direction.Right:  return 0;
                default:
                    throw new ArgumentException("No other directions");
            }
        }

        /// <summary>
        /// Orders the directions by counterclockwise quarter turns from Up: Up 0, Left 1, Down 2,
        /// Right 3. GetDirectionFromInt must stay the exact inverse of this mapping.
        /// </summary>
        static int GetRotationInt(Direction direction)
        {
            switch (direction)
            {
                case Direction.Up:     return 0;
                case Direction.Down:   return 2;
                case Direction.Left:   return 1;
                case Direction.Right:  return 3;
                default:
                    throw new ArgumentException("No other directions");
            }
        }
        static Direction GetDirectionFromInt(int rotationInt)
        {
            switch (rotationInt)
            {
                case 0: return Direction.Up;
                case 1: return Direction.Left;
                case 2: return Direction.Down;
                case 3: return Direction.Right;
                default:
                    throw new ArgumentException("No other rotationInt");
            }
        }
        /// <summary>
        /// A positive amount turns counterclockwise and a negative one clockwise, e.g. Up plus 1
        /// gives Left, and Right plus 1 gives 4, which wraps to 0, Up.
        /// </summary>
        public static Direction Increment(Direction direction, int amount)
        {
            int rotationInt = GetRotationInt(direction);
            rotationInt += amount;
            // The second modulo keeps negative sums in range: Up minus 1 gives -1 % 4 = -1, then
            // (-1 + 4) % 4 = 3, Right.
            return GetDirectionFromInt((rotationInt % 4 + 4) % 4);
        }
    }
}
