/*
 * Holds one player's marker: the legend name and colour, the Rankscore that sets the marker's X
 * position, and the Highscore shown next to it in the legend.
 */
using System;
using UnityEngine;

namespace DralaTix.Prefab.graph.pluginA
{
    [Serializable]
    public class PlayerMarkLine
    {
        public string Name;
        public Color Color;
        public int Rankscore;
        public int Highscore;

        public PlayerMarkLine(string name, Color color, int rankscore, int highscore)
        {
            Name = name;
            Color = color;
            Rankscore = rankscore;
            Highscore = highscore;
        }
    }
}
