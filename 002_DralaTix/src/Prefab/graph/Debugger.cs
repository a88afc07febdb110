/*
 * Update spawns test graphs from inspector data. Keys 1, 2 and 3 each instantiate a graph prefab
 * under Folder_Graph and build it from Values, PlayerMarkLines or Items. Q destroys spawned
 * graphs. The spawned graphs are kept in the Disabled fields, which the inspector shows read-only.
 */
using DralaTix.GameMisc;
using BrainPacket.Mid;
using BrainPacket.ToClient.Game;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DralaTix.Prefab.graph
{
    public class Debugger : MonoBehaviour
    {
        public GameObject Prefab_Graph;
        public GameObject Prefab_GraphRankscore;
        public GameObject Prefab_GraphMedian;

        [Misc.Disabled]
        public Graph Graph;
        [Misc.Disabled]
        public Graph_PluginA Graph_Rankscore;
        [Misc.Disabled]
        public Graph_Median Graph_Median;

        public RectTransform Folder_Graph;
        public Vector2[] Values;
        public pluginA.PlayerMarkLine[] PlayerMarkLines;

        public List<BrainPacket.ToClient.Game.GetMedianGraph.Item> Items;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                // Each press spawns another graph, and the field keeps only the latest one, so Q
                // can reach only the graph spawned last.
                Graph = Prefab_Graph.InstantiateUI<Graph>(Folder_Graph);
                Graph.Construct(Values);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                Graph_Rankscore = Prefab_GraphRankscore.InstantiateUI<Graph_PluginA>(Folder_Graph);
                // The rank-score graph gets a default GenderAgeGroup.
                Graph_Rankscore.Construct(Values, PlayerMarkLines, new BrainPacket.ValueTypes.GenderAgeGroup());
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                Graph_Median = Prefab_GraphMedian.InstantiateUI<Graph_Median>(Folder_Graph);

                // Splits Items into three arrays keyed Both, Male and Female; an empty Items list
                // gives three empty arrays.
                var dic = new Dictionary<Gender, GetMedianGraph.Item[]>();
                dic.Add(Gender.Both, Items.Where(x => x.GenderAgeGroup.Gender == Gender.Both).ToArray());
                dic.Add(Gender.Male, Items.Where(x => x.GenderAgeGroup.Gender == Gender.Male).ToArray());
                dic.Add(Gender.Female, Items.Where(x => x.GenderAgeGroup.Gender == Gender.Female).ToArray());

                Graph_Median.Construct(dic);
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                // Unity's overloaded == treats a destroyed object as null, so a graph already
                // destroyed elsewhere is skipped.
                if (Graph_Rankscore != null) Destroy(Graph_Rankscore.gameObject);
                if (Graph != null) Destroy(Graph.gameObject);
            }
        }
    }
}
