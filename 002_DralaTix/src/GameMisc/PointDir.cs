using System;
using UnityEngine;

namespace DralaTix.GameMisc
{
    /// <summary>
    /// Pairs a grid point with a direction; serializable for the inspector.
    /// </summary>
    [Serializable]
    public struct PointDir
    {
        public Point Point;
        public DralaTix.Misc.Direction Direction;

        public PointDir(Point point, DralaTix.Misc.Direction direction)
        {
            Point = point;
            Direction = direction;
        }
    }
}
