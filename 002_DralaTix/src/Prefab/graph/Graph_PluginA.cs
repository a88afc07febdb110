/*
 * Draws a value distribution graph and overlays a vertical marker line for each player at their
 * Rankscore, plus a coloured legend and an info block. Construct derives integer axis bounds from
 * the points, draws the graph, builds the player markers and fills in the gender, age group and
 * player count. SetPlayerMarkLines converts each Rankscore to a horizontal pixel offset within the
 * inner graph's current size and recreates the Vectrosity line. For that reason,
 * OnRectTransformDimensionsChange rebuilds the markers after every resize once isConstructed is
 * set.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.Prefab.graph.pluginA;
using BrainPacket.Mid;
using BrainPacket.ToClient.Game;
using BrainPacket.ValueTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Vectrosity;

namespace DralaTix.Prefab.graph
{
    public class Graph_PluginA : UnityEngine.EventSystems.UIBehaviour
    {
        public RectTransform RectT;
        public Graph Graph;
        public Material PlayerMarkLineMaterial;
        public Color Color_IgnorePlayerMarkLine;
        public TextMeshProUGUI Text_PlayerNames;
        public TextMeshProUGUI Text_Info;

        [HideInInspector]
        public Vector2[] Values;
        [HideInInspector]
        public GenderAgeGroup GenderAgeGroup;

        public PlayerMarkLine[] PlayerMarkLines;
        public VectorLine VectorLine_PlayerMarkLines;

        /// <summary>
        /// This stays false until construction finishes, so resizes during setup do not rebuild the
        /// markers.
        /// </summary>
        bool isConstructed;

        public void Construct(Vector2[] values,
                              PlayerMarkLine[] playerMarkLines, GenderAgeGroup genderAgeGroup)
        {
            int minValueX = int.MaxValue, minValueY = int.MaxValue;
            int maxValueX = int.MinValue, maxValueY = int.MinValue;

            foreach (var item in values)
            {
                // Each comparison result is truncated to int, so fractional bounds are cut toward
                // zero, for example 12.7 becomes 12.
                minValueX = (int)(item.x < minValueX ? item.x : minValueX);
                minValueY = (int)(item.y < minValueY ? item.y : minValueY);
                maxValueX = (int)(item.x > maxValueX ? item.x : maxValueX);
                maxValueY = (int)(item.y > maxValueY ? item.y : maxValueY);
            }

            Construct(minValueX, minValueY, maxValueX, maxValueY,
                      values, playerMarkLines, genderAgeGroup);
        }

        public void Construct(int minValueX, int minValueY, int maxValueX, int maxValueY,
                                    Vector2[] values,
                                    PlayerMarkLine[] playerMarkLines, GenderAgeGroup genderAgeGroup)
        {
            Values = values;
            GenderAgeGroup = genderAgeGroup;

            Graph.Construct(minValueX, minValueY, maxValueX, maxValueY,
                            values);
            SetPlayerMarkLines(playerMarkLines);

            // The player count is the sum of all Y values, for example points with Y values 3, 5
            // and 2 give 10.
            int playerCount = (int)Values.Select(x => x.y).Sum();

            Text_Info.rectTransform.SetAsLastSibling();
            if (!CoreManager.Inst.IsChineseVersion)
            {
                Text_Info.text = "Gender: " + genderAgeGroup.Gender
                                      + "\nAgeGroup: " + genderAgeGroup.ToAgeGroupString()
                                      + "\nPlayer Count: " + playerCount;
            }
            else
            {
                string ageString = genderAgeGroup.ToAgeGroupString();
                // When the age group string is "All", it is swapped for its Chinese counterpart
                // before display.
                if (ageString == "All") ageString = "都";
                Text_Info.text = "性別: " + ChineseMisc.GetGenderString(genderAgeGroup.Gender)
                                          + "\n年齡組: " + ageString
                                          + "\n玩家數量: " + playerCount;
            }

            isConstructed = true;
        }

        public void SetPlayerMarkLines(PlayerMarkLine[] playerMarkLines)
        {
            this.PlayerMarkLines = playerMarkLines;
            if (playerMarkLines == null) return;

            // The previous marker line's GameObject is destroyed before a new one is created, so a
            // rebuild does not stack duplicate lines.
            if (PlayerMarkLines != null && VectorLine_PlayerMarkLines != null && VectorLine_PlayerMarkLines.rectTransform != null)
            {
                Destroy(VectorLine_PlayerMarkLines.rectTransform.gameObject);
            }

            var ignorePlayerIndexs = new HashSet<int>();
            for (int i = 0; i < playerMarkLines.Length; i++)
            {
                var rankscore = playerMarkLines[i].Rankscore;

                // A player whose Rankscore falls outside the graph's X range gets no marker, but
                // still appears in the legend in Color_IgnorePlayerMarkLine.
                if (rankscore < Graph.MinValueX
                    || rankscore > Graph.MaxValueX)
                {
                    ignorePlayerIndexs.Add(i);
                    continue;
                }
            }

            float xRectWidth = Graph.InnerGraph.RectT.rect.width;
            float yRectHeight = Graph.InnerGraph.RectT.rect.height;


            // Two points per player, one at the bottom and one at the top of the marker. Skipped
            // players keep both points at (0,0), so their segment has zero length.
            var vectorLinePoints = new Vector2[playerMarkLines.Length * 2];
            for (int i = 0; i < playerMarkLines.Length; i++)
            {
                if (ignorePlayerIndexs.Contains(i)) continue;

                int currentX = playerMarkLines[i].Rankscore;

                // For example, with a range of 1000 to 2000, a Rankscore of 1250 gives 0.25. With
                // a rect width of 400, the marker sits at x = 100.
                float relativeX = (float)(currentX - Graph.MinValueX) / (Graph.MaxValueX - Graph.MinValueX);

                var a = new Vector2(0, 0);
                var b = new Vector2(0, yRectHeight);

                a.x += xRectWidth * relativeX;
                b.x += xRectWidth * relativeX;

                vectorLinePoints[i * 2] = a;
                vectorLinePoints[i * 2 + 1] = b;
            }

            // With LineType.Discrete, each pair of points becomes a separate segment, so segment i
            // belongs to player i.
            VectorLine_PlayerMarkLines = new VectorLine("PlayerMarkLines", vectorLinePoints, PlayerMarkLineMaterial,
                                                        20f, LineType.Discrete);
            VectorLine_PlayerMarkLines.textureScale = 1f;

            Text_PlayerNames.text = CoreManager.Inst.IsChineseVersion ? "{比分;高分}\n" : "{Rankscore;Highscore}\n";
            for (int i = 0; i < playerMarkLines.Length; i++)
            {
                // Segment i receives player i's colour, including the zero-length segments of
                // skipped players.
                VectorLine_PlayerMarkLines.SetColor(playerMarkLines[i].Color, i);

                string name = playerMarkLines[i].Name;
                int rankscore = playerMarkLines[i].Rankscore;
                int highscore = playerMarkLines[i].Highscore;
                Text_PlayerNames.text += ColorExt.GetColorString(ignorePlayerIndexs.Contains(i)
                                                                    ? Color_IgnorePlayerMarkLine : playerMarkLines[i].Color,
                                                                 name + ": " + rankscore + ";" + highscore) + "\n";
            }

            // The line's rect transform is placed inside the inner graph so that the pixel offsets
            // above line up with its area.
            Graph.InnerGraph.SetRectTDefaultSettings(VectorLine_PlayerMarkLines.rectTransform);

            //*在最後Draw
            VectorLine_PlayerMarkLines.Draw();
            // The legend is moved to the last sibling after drawing so it renders above the marker
            // lines.
            Text_PlayerNames.rectTransform.SetAsLastSibling();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (!isConstructed) return;

            // The stored markers are rebuilt because their pixel positions depend on the inner
            // graph's size.
            SetPlayerMarkLines(PlayerMarkLines);

            Text_Info.rectTransform.SetAsLastSibling();
        }

        protected override void OnDestroy()
        {
            // The marker line's GameObject is destroyed here, alongside this component's own
            // destruction.
            if (PlayerMarkLines != null && VectorLine_PlayerMarkLines != null && VectorLine_PlayerMarkLines.rectTransform != null)
            {
                Destroy(VectorLine_PlayerMarkLines.rectTransform.gameObject);
            }

            base.OnDestroy();
        }
    }
}
