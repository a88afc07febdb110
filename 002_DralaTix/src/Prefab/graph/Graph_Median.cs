/*
 * Plots median values against age group, with one line per gender. The first Construct scans every
 * item except those for Gender.Both to find the axis range. The second Construct turns each
 * gender's items into points (FromAge, Median) and draws them with that gender's line and dot
 * materials. After drawing, it hooks the graph's resize event so the rightmost X label is
 * re-prefixed with "+" each time the graph rebuilds its marks.
 */
using BrainPacket;
using BrainPacket.Mid;
using BrainPacket.ToClient.Game;
using BrainPacket.ValueTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace DralaTix.Prefab.graph
{
    public partial class Graph_Median : MonoBehaviour
    {
        public RectTransform RectT;
        public Graph Graph;
        public TextMeshProUGUI Text_Info;

        public List<MaterialItem> MaterialItems;

        public void Construct(Dictionary<Gender, GetMedianGraph.Item[]> values)
        {
            // The max values start at 0, so the upper bounds can never fall below 0.
            int minValueX = int.MaxValue, maxValueX = 0;
            int minValueY = int.MaxValue, maxValueY = 0;

            foreach (var pair in values)
            {
                var gender = pair.Key;
                // Gender.Both is left out of the range scan, although the second Construct still
                // plots it.
                if (gender == Gender.Both) continue;

                foreach (var item in values[gender])
                {
                    var fromAge = item.GenderAgeGroup.FromAge;
                    if (fromAge < minValueX) minValueX = fromAge;

                    var toAge = item.GenderAgeGroup.ToAge;
                    if (toAge > maxValueX) maxValueX = toAge;

                    var median = item.Median;
                    if (median < minValueY) minValueY = median;
                    if (median > maxValueY) maxValueY = median;
                }
            }

            Construct(minValueX, minValueY, maxValueX, maxValueY, values);
        }

        public void Construct(int minValueX, int minValueY, int maxValueX, int maxValueY, Dictionary<Gender, GetMedianGraph.Item[]> values)
        {
            var valueItems = new List<ValueItem>();
            foreach (var pair in values)
            {
                // Finds the material pair whose Gender matches this series.
                var materialItem = MaterialItems.Find(item => item.Gender == pair.Key);
                // Points are placed at the start age of each group, so ToAge only affects the X
                // range.
                var points = pair.Value.Select(item => new Vector2(item.GenderAgeGroup.FromAge, item.Median)).ToArray();
                valueItems.Add(new ValueItem(points, materialItem.Mat_Line, materialItem.Mat_Dot));
            }

            Graph.Construct(minValueX, minValueY, maxValueX, maxValueY, valueItems.ToArray());
            // Each Construct call adds another subscription, which OnDestroy removes once.
            Graph.E_OnRectTransformDimensionChange += Graph_E_OnRectTransformDimensionChange;
            // This is called once directly so the label and info text are fixed before any resize
            // happens.
            Graph_E_OnRectTransformDimensionChange();
        }

        void Graph_E_OnRectTransformDimensionChange()
        {
            //最右邊的顯示成 +數字
            string text = Graph.MarkXList[Graph.MarkXList.Count - 1].Text.text;
            Graph.MarkXList[Graph.MarkXList.Count - 1].Text.text = "+" + text;
            // Moving the info text to the last sibling draws it above the graph's children.
            Text_Info.rectTransform.SetAsLastSibling();
        }

        private void OnDestroy()
        {
            Graph.E_OnRectTransformDimensionChange -= Graph_E_OnRectTransformDimensionChange;
        }

        [Serializable]
        public class MaterialItem
        {
            public Gender Gender;
            public Material Mat_Dot;
            public Material Mat_Line;
        }
    }
}
