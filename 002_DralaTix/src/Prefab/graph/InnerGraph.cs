/*
 * Draws one or more data series with Vectrosity inside its own rect. Each point is mapped from the
 * MinValue..MaxValue bounds to pixel coordinates and drawn as a continuous line plus dots. The
 * line objects are parented under RectT. Because the pixel positions are baked in at construction,
 * UpdateLinePositions destroys and rebuilds every series. SetGridLines replaces one discrete line
 * object that holds all the horizontal and vertical grid lines.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

namespace DralaTix.Prefab.graph
{
    public class InnerGraph : MonoBehaviour
    {
        public RectTransform RectT;
        public Graph Graph;
        public Vector2 MinValue;
        public Vector2 MaxValue;

        public Material DotMaterial;
        public int SegmentsPerDot = 15;
        public int LineSize = 5;
        public int DotSize = 15;
        public Material LineMaterial;

        public Material GridLineMaterial;
        public Material PlayerMarkLineMaterial;
        public int GridLineSize = 2;

        /// <summary>
        /// The series are kept so that UpdateLinePositions can rebuild them. lineItems holds the
        /// drawn objects, one per series, in the same order.
        /// </summary>
        public ValueItem[] ValueItems;
        LineItem[] lineItems;

        public VectorLine GridLines;
        public Color Color_IgnorePlayerMarkLine;

        public void Construct(Vector2 minValue, Vector2 maxValue, Vector2[] values)
        {
            Construct(minValue, maxValue, new ValueItem[] { new ValueItem(values, LineMaterial, DotMaterial) });
        }

        public void Construct(Vector2 minValue, Vector2 maxValue, ValueItem[] valueItems)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            ValueItems = valueItems;
            lineItems = new LineItem[valueItems.Length];

            float width = RectT.rect.width;
            float height = RectT.rect.height;
            for (int i = 0; i < valueItems.Length; ++i)
            {
                ValueItem valueItem = valueItems[i];
                Vector2[] values = valueItem.Values;

                Vector2[] linePoints = new Vector2[values.Length];
                // The dots start from the raw values, and the loop below overwrites each point
                // with its pixel position.
                VectorPoints graphDotPoints = new VectorPoints("Points", values, valueItem.Mat_Dot, DotSize);
                for (int j = 0; j < values.Length; ++j)
                {
                    // Normalized the points
                    float x = (values[j].x - MinValue.x) / (MaxValue.x - MinValue.x);
                    float y = (values[j].y - MinValue.y) / (MaxValue.y - MinValue.y);
                    // The normalized fraction is scaled by the rect size; for range 0..10, width
                    // 400 and x = 2.5, the result is 100.
                    linePoints[j] = new Vector2(x * width, y * height);
                    graphDotPoints.points2[j] = new Vector2(x * width, y * height);
                }
                // A continuous line joins the points in array order.
                VectorLine graphLines = new VectorLine("Lines", linePoints, valueItem.Mat_Line, LineSize, LineType.Continuous, Joins.Fill);

                // Both objects are parented under RectT with unit scale and zero anchored
                // position, so their pixel coordinates are relative to this graph's rect.
                SetRectTDefaultSettings(graphLines.rectTransform);
                SetRectTDefaultSettings(graphDotPoints.rectTransform);

                lineItems[i] = new LineItem(valueItem.Mat_Line, valueItem.Mat_Dot, values, linePoints, graphDotPoints, graphLines);
                lineItems[i].Draw();
            }
        }

        /// <summary>
        /// Destroys the current objects and reruns Construct with the stored bounds and series, so
        /// the points are recomputed from the current rect size.
        /// </summary>
        public void UpdateLinePositions()
        {
            foreach (var l in lineItems) l.DestroyLinesAndDots();
            Construct(MinValue, MaxValue, ValueItems);
        }

        /// <summary>
        /// Each horizontal line runs from -extraLength to width + extraLength at its Y, and each
        /// vertical line runs the same way along the height. Each line is stored as a pair of
        /// points.
        /// </summary>
        public void SetGridLines(float[] verticalLineAnchorPosXs, float[] horizontalLineAnchorPosYs, float extraLength)
        {
            if (GridLines != null && GridLines.rectTransform != null) Destroy(GridLines.rectTransform.gameObject);

            Vector2[] hLinePoints = new Vector2[horizontalLineAnchorPosYs.Length * 2];
            for (int i = 0; i < hLinePoints.Length; i += 2)
            {
                hLinePoints[i] = new Vector2(-extraLength, horizontalLineAnchorPosYs[i / 2]);
                hLinePoints[i + 1] = new Vector2(RectT.rect.width + extraLength, horizontalLineAnchorPosYs[i / 2]);
            }
            Vector2[] vLinePoints = new Vector2[verticalLineAnchorPosXs.Length * 2];
            for (int i = 0; i < vLinePoints.Length; i += 2)
            {
                vLinePoints[i] = new Vector2(verticalLineAnchorPosXs[i / 2], -extraLength);
                vLinePoints[i + 1] = new Vector2(verticalLineAnchorPosXs[i / 2], RectT.rect.height + extraLength);
            }

            // The capacity is only an initial size; AddRange grows the list as needed.
            List<Vector2> points = new List<Vector2>(vLinePoints.Length + horizontalLineAnchorPosYs.Length);
            points.AddRange(hLinePoints);
            points.AddRange(vLinePoints);
            // Discrete mode draws each consecutive pair of points as a separate segment, which is
            // why the points are paired above.
            GridLines = new VectorLine("MarkLines", points, GridLineMaterial, GridLineSize, LineType.Discrete);
            SetRectTDefaultSettings(GridLines.rectTransform);
            // As the first sibling, the grid renders before, and so beneath, the series objects
            // under RectT.
            GridLines.rectTransform.SetAsFirstSibling();
            GridLines.Draw();
        }

        public void SetRectTDefaultSettings(RectTransform rectT)
        {
            rectT.SetParent(RectT);
            rectT.localScale = new Vector3(1f, 1f, 1f);
            rectT.anchoredPosition3D = new Vector3(0f, 0f, 0);
        }

        void OnDestroy()
        {
            foreach (var l in lineItems) l.DestroyLinesAndDots();
            Destroy(GridLines.rectTransform.gameObject);
        }

        /// <summary>
        /// Holds one series' materials, its values, its pixel points and its Vectrosity objects, so
        /// they can be drawn and destroyed together.
        /// </summary>
        class LineItem
        {
            public Material Mat_Line;
            public Material Mat_Dot;
            public Vector2[] Values;
            public Vector2[] LinePoints;
            public VectorPoints GraphDotPoints;
            public VectorLine GraphLines;

            public LineItem(Material mat_Line, Material mat_Dot, Vector2[] values, Vector2[] linePoints, VectorPoints graphDotPoints, VectorLine graphLines)
            {
                Mat_Line = mat_Line;
                Mat_Dot = mat_Dot;
                Values = values;
                LinePoints = linePoints;
                GraphDotPoints = graphDotPoints;
                GraphLines = graphLines;
            }

            public void DestroyLinesAndDots()
            {
                Destroy(GraphLines.rectTransform.gameObject);
                Destroy(GraphDotPoints.rectTransform.gameObject);
            }

            public void Draw()
            {
                GraphDotPoints.Draw();
                GraphLines.Draw();
            }

            /// <summary>
            /// Returns segmentsPerDot times the number of points; 15 per dot with 8 points gives
            /// 120.
            /// </summary>
            public int Segments(int segmentsPerDot)
            {
                return segmentsPerDot * Values.Length;
            }
        }
    }
}
