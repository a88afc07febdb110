/*
 * One data series for the graph: its points plus the materials for its line and dots, which
 * InnerGraph reads when building that series. The array is stored as passed.
 */
using UnityEngine;

namespace DralaTix.Prefab.graph
{
    /// <summary>
    /// Construct parameter for InnerGraph
    /// </summary>
    public class ValueItem
    {
        public Vector2[] Values;
        public Material Mat_Line;
        public Material Mat_Dot;

        public ValueItem(Vector2[] values, Material mat_Line, Material mat_Dot)
        {
            Values = values;
            Mat_Line = mat_Line;
            Mat_Dot = mat_Dot;
        }
    }
}
