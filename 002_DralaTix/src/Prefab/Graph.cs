/*
 * Draws a chart with labelled X and Y axes around a plot area. Construct takes the value bounds
 * and one or more series. It sizes the two axis strips from how many digits the largest values
 * have, and lays the plot area out in the corner between them. It then hands the bounds and series
 * to InnerGraph, which draws them. Next it creates or reuses the Mark labels along each axis and
 * draws grid lines at the marks' positions. When the rect is resized after construction, the
 * marks, grid lines and series are rebuilt, and E_OnRectTransformDimensionChange is raised.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DralaTix.Prefab.graph;
using UnityEngine.EventSystems;
using DralaTix.Misc;
using DralaTix.GameMisc;

namespace DralaTix.Prefab
{
    public class Graph : UIBehaviour
    {
        #region Unity Inspector
        public RectTransform RectT;
        public InnerGraph InnerGraph;
        /// <summary>
        /// The prefab to produce the marks of X axis.
        /// </summary>
        public GameObject Prefab_MarkX;
        /// <summary>
        /// The prefab to produce the marks of Y axis.
        /// </summary>
        public GameObject Prefab_MarkY;
        /// <summary>
        /// The name of X axis.
        /// </summary>
        public TMPro.TextMeshProUGUI Text_NameAxisX;
        /// <summary>
        /// The name of Y axis.
        /// </summary>
        public TMPro.TextMeshProUGUI Text_NameAxisY;
        /// <summary>
        /// Update the marks of X axis whenever the width of AxisXContent increments or decrements by this value.
        /// </summary>
        public int MarkXPerPixel;
        /// <summary>
        /// Update the marks of Y axis whenever the height of AxisYContent increments or decrements by this value.
        /// </summary>
        public int MarkYPerPixel;
        public RectTransform AxisXContent;
        public RectTransform AxisYContent;
        public RectTransform Folder_AxisX;
        public RectTransform Folder_AxisY;
        public RectTransform Folder_InnerGraph;
        #endregion

        /// <summary>
        /// Set only at the end of the full Construct. Until then, resize callbacks return early,
        /// because there are no bounds or series to lay out.
        /// </summary>
        bool isConstructed = false;


        /// <summary>
        /// Minimum value on X axis.
        /// </summary>
        [Misc.Disabled]
        public int MinValueX;
        /// <summary>
        /// Minimum value on Y axis.
        /// </summary>
        [Misc.Disabled]
        public int MinValueY;
        /// <summary>
        /// Maximum value on X axis.
        /// </summary>
        [Misc.Disabled]
        public int MaxValueX;
        /// <summary>
        /// Maximum value on Y axis.
        /// </summary>
        [Misc.Disabled]
        public int MaxValueY;

        public List<Mark> MarkXList = new List<Mark>();
        public List<Mark> MarkYList = new List<Mark>();

        public float WidthPerMarkDigit;
        public float HeightPerMarkDigit;

        /// <summary>
        /// Raised after the graph's rect transform changes dimension.
        /// </summary>
        public event Action E_OnRectTransformDimensionChange;

        public void Construct(Vector2[] values)
        {
            // The bounds start at the opposite extremes so the first point replaces them. Flooring
            // the minimum and ceiling the maximum give integer bounds that enclose every point; x
            // values 0.4 to 7.2, for example, give 0 to 8.
            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;
            foreach (var p in values)
            {
                minX = Mathf.FloorToInt(p.x < minX ? p.x : minX);
                minY = Mathf.FloorToInt(p.y < minY ? p.y : minY);
                maxX = Mathf.CeilToInt(p.x > maxX ? p.x : maxX);
                maxY = Mathf.CeilToInt(p.y > maxY ? p.y : maxY);
            }
            // All points become a single series that uses InnerGraph's default line and dot
            // materials.
            Construct(minX, minY, maxX, maxY, new ValueItem[] { new ValueItem(values, InnerGraph.LineMaterial, InnerGraph.DotMaterial) });
        }

        public void Construct(int minValueX, int minValueY, int maxValueX, int maxValueY, Vector2[] values)
        {
            Construct(minValueX, minValueY, maxValueX, maxValueY, new ValueItem[] { new ValueItem(values, InnerGraph.LineMaterial, InnerGraph.DotMaterial) });
        }

        public void Construct(int minValueX, int minValueY, int maxValueX, int maxValueY, ValueItem[] valueItems)
        {
            #region Fail save...
            // These adjust the Y bounds before they are stored and used in InnerGraph's division
            // by the Y range. All Y equal to 5 gives 0..5, and all Y equal to 0 gives 0..1.
            if (maxValueY == minValueY) minValueY = 0;
            if (maxValueY == 0) maxValueY = 1;
            #endregion
            MinValueX = minValueX;
            MinValueY = minValueY;
            MaxValueX = maxValueX;
            MaxValueY = maxValueY;

            // The Y strip's width is the character count of maxValueY times WidthPerMarkDigit. For
            // 1500, that is 4 characters; a minus sign would also count as a character.
            float widthAxisY = maxValueY.ToString().Length * WidthPerMarkDigit;
            Folder_AxisY.SetWidth(widthAxisY);
            // The X strip's height is tan 30° (about 0.577) times the width of maxValueX's label,
            // plus HeightPerMarkDigit. With 3 digits, 20 px per digit and a 24 px digit height,
            // that is 0.577 × 60 + 24, about 58.6 px.
            float heightAxisX = Mathf.Tan(30 * Mathf.Deg2Rad) * (maxValueX.ToString().Length * WidthPerMarkDigit) + HeightPerMarkDigit;
            Folder_AxisX.SetHeight(heightAxisX);

            // The sizes above must be set first, because these positions read them. The Y strip
            // sits on top of the X strip, and the X strip starts at the Y strip's right edge. Both
            // stretch to the top and right, and the plot area is anchored at their shared corner
            // and stretched to the top-right.
            Folder_AxisY.SetPosYLocal(Folder_AxisX.GetPosTopLocal());
            Folder_AxisX.SetPosXLocal(Folder_AxisY.GetPosRightLocal());
            Folder_AxisY.SetOffsetTop(0f);
            Folder_AxisX.SetOffsetRight(0f);
            Folder_InnerGraph.anchoredPosition = new Vector2(Folder_AxisY.GetPosRightAnchored(), Folder_AxisX.GetPosTopAnchored());
            Folder_InnerGraph.offsetMax = new Vector2(0f, 0f); // Offset

            // InnerGraph reads its own rect size, so it must run after the layout above.
            InnerGraph.Construct(new Vector2(minValueX, minValueY), new Vector2(maxValueX, maxValueY), valueItems);

            // UpdateGridLines reads the marks' positions, so it must come after UpdateMarks.
            UpdateMarks();
            UpdateGridLines();
            isConstructed = true;
        }

        /// <summary>
        /// Marks per axis are the content size divided by the pixels-per-mark setting, at least 1,
        /// plus one for the far end. So each axis has at least two marks, one at each end. A width
        /// of 500 with MarkXPerPixel 100 gives 6 marks, 100 px apart. Existing marks are reused,
        /// surplus ones are destroyed from the end and missing ones are instantiated.
        /// </summary>
        void UpdateMarks()
        {
            int countMarkX = Mathf.Max((int)(AxisXContent.rect.width / MarkXPerPixel), 1) + 1;
            int countMarkY = Mathf.Max((int)(AxisYContent.rect.height / MarkYPerPixel), 1) + 1;

            float widthPerMarkX = AxisXContent.rect.width / (countMarkX - 1);
            float widthPerMarkY = AxisYContent.rect.height / (countMarkY - 1);

            int marksDiffX = MarkXList.Count - countMarkX;
            // Surplus marks are removed from the end. When the list is shorter than needed, the
            // difference is negative and this loop is skipped.
            for (int i = 0; i < marksDiffX; i++)
            {
                Destroy(MarkXList[MarkXList.Count - 1].gameObject);
                MarkXList.RemoveAt(MarkXList.Count - 1);
            }
            marksDiffX = MarkYList.Count - countMarkY;
            for (int i = 0; i < marksDiffX; i++)
            {
                Destroy(MarkYList[MarkYList.Count - 1].gameObject);
                MarkYList.RemoveAt(MarkYList.Count - 1);
            }
            for (int i = 0; i < countMarkX; i++)
            {
                Mark mark;
                // New marks are appended in order, so list index i always matches mark i on the
                // axis.
                if (i + 1 > MarkXList.Count)
                {
                    mark = GameObjectExt.InstantiateUI<Mark>(Prefab_MarkX, AxisXContent);
                    MarkXList.Add(mark);
                }
                else
                {
                    mark = MarkXList[i];
                }

                // The label is the value interpolated linearly between MinValueX and MaxValueX,
                // with the int cast truncating toward zero. For 0..10 with 4 marks, the labels are
                // 0, 3, 6 and 10.
                mark.Construct(new Vector2(i * widthPerMarkX, 0f), ((int)(MinValueX + i * ((MaxValueX - MinValueX) / (float)(countMarkX - 1)))).ToString());
            }

            for (int i = 0; i < countMarkY; i++)
            {
                Mark mark;
                if (i + 1 > MarkYList.Count)
                {
                    mark = GameObjectExt.InstantiateUI<Mark>(Prefab_MarkY, AxisYContent);
                    MarkYList.Add(mark);
                }
                else
                {
                    mark = MarkYList[i];
                }

                // The same as for X, but vertical; widthPerMarkY holds the spacing between Y
                // marks.
                mark.Construct(new Vector2(0f, i * widthPerMarkY), ((int)(MinValueY + i * ((MaxValueY - MinValueY) / (float)(countMarkY - 1)))).ToString());
            }
        }

        /// <summary>
        /// The marks' anchored positions are passed to InnerGraph unchanged as the line
        /// coordinates. The lines extend 8 units past the plot edges.
        /// </summary>
        void UpdateGridLines()
        {
            float[] yPositions = new float[MarkYList.Count];
            for (int i = 0; i < MarkYList.Count; i++)
            {
                yPositions[i] = MarkYList[i].RectT.anchoredPosition.y;
            }
            float[] xPositions = new float[MarkXList.Count];
            for (int i = 0; i < MarkXList.Count; i++)
            {
                xPositions[i] = MarkXList[i].RectT.anchoredPosition.x;
            }
            InnerGraph.SetGridLines(xPositions, yPositions, 8f);
        }

        /// <summary>
        /// Marks and grid lines are recomputed for the new size. Then InnerGraph rebuilds the
        /// series from its new rect, and only after that are listeners notified.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            if (!isConstructed) return;
            UpdateMarks();
            UpdateGridLines();
            InnerGraph.UpdateLinePositions();
            if (E_OnRectTransformDimensionChange != null) E_OnRectTransformDimensionChange();
        }

        public void SetAxisNames(string xAxisName, string yAxisName)
        {
            Text_NameAxisX.text = xAxisName;
            Text_NameAxisY.text = yAxisName;
        }
    }
}
