/*
 * An integer grid coordinate with value equality, so two Points with the same X and Y match as
 * dictionary keys, as MoonTable relies on.
 */
using System;

namespace DralaTix.GameMisc
{
    /// <summary>
    /// Integer grid coordinate.
    /// </summary>
    [Serializable]
    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static bool operator ==(Point pointA, Point pointB)
        {
            return pointA.X == pointB.X && pointA.Y == pointB.Y;
        }

        public static bool operator !=(Point pointA, Point pointB)
        {
            return !(pointA == pointB);
        }

        public static Point operator +(Point pointA, Point pointB)
        {
            return new Point(pointA.X + pointB.X, pointA.Y + pointB.Y);
        }

        public override bool Equals(object obj)
        {
            // A boxed Point compares by its coordinates, and any other object is unequal.
            return obj is Point && this == (Point)obj;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than xor, so (1, 2) gives 397 ^ 2 = 399.
            return X * 397 ^ Y;
        }
    }
}
