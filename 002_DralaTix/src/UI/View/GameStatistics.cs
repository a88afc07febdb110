/*
 * Shows the statistics graph area with its loading, error, player-selection and filter widgets.
 * The owning controller calls Construct with its callbacks, then ShowLoading before each request
 * and CreateRankscoreGraph or CreateMedianGraph with the result, and CurGraph holds the one graph
 * object shown. When the player selector finishes, Del_OnSelectFriendDone clears the graph and
 * asks the owner for new player mark lines through del_onSelectPlayersDone. It then redraws the
 * rankscore graph from the old graph's axis range and values, or requests a whole new rankscore
 * graph through the filter callback when there is nothing to redraw.
 */
namespace DralaTix.UI.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DralaTix.GameMisc;
    using DralaTix.Misc;
    using DralaTix.Prefab;
    using DralaTix.Prefab.graph;
    using DralaTix.Prefab.playerSelector;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using TMPro;
    using BrainPacket.ValueTypes;
    using BrainPacket.ToClient.Game;
    using Controller.gameStatistics;
    using DralaTix.Prefab.graph.pluginA;
    using DralaTix.UI.View.gameStatistics;

    public class GameStatistics : MonoBehaviour
    {
        //+++References
        public RectTransform RectT;
        //+++Prefab
        public ShowHide ShowHide_Loading;
        public TextMeshProUGUI Text_ErrorMessage;
        public Color Color_BG;
        public MultiPlayerSelector MultiPlayerSelector;
        public FilterScreen FilterScreen;
        //+++Vars
        public RectTransform Folder_Graph;
        public _GraphPrefabs GraphPrefabs;
        /// <summary>
        /// Called with the chosen players and a reply callback that receives an error string and
        /// the mark lines to draw.
        /// </summary>
        private Action<PlayerInfo[], Action<string, PlayerMarkLine[]>> del_onSelectPlayersDone;
        private Action<GraphType, BrainPacket.ValueTypes.GenderAgeGroup> del_onSelectNewFilter;
        /// <summary>
        /// The last gender-age group used. Construct and CreateRankscoreGraph update it, and it is
        /// sent with the filter callback when no rankscore graph can be redrawn.
        /// </summary>
        private BrainPacket.ValueTypes.GenderAgeGroup genderAgeGroup;

        //+++Do not save in prefab
        [NonSerialized]
        public GameObject CurGraph;

        /// <summary>
        /// Prefabs instantiated by CreateRankscoreGraph and CreateMedianGraph respectively.
        /// </summary>
        [System.Serializable]
        public class _GraphPrefabs
        {
            public GameObject Rankscore;
            public GameObject Median;
        }

        public void Construct(Direction tweenFromDir, float tweenTime, List<PlayerInfo> playerInfos, HashSet<PlayerInfo> startedSelectedPlayers, Action<PlayerInfo[], Action<string, PlayerMarkLine[]>> del_onSelectDone, Action<int> del_loadPlayerPortrait, Func<int, Sprite> del_tryGetPlayerPortrait, BrainPacket.ValueTypes.GenderAgeGroup genderAgeGroup, Action<GraphType, BrainPacket.ValueTypes.GenderAgeGroup> del_OnSelectNewFilter)
        {
            this.RectT.SetOuterParentPosition(tweenFromDir);
            this.RectT.Tween_MoveToMiddle(tweenTime);

            this.del_onSelectPlayersDone = del_onSelectDone;
            this.del_onSelectNewFilter = del_OnSelectNewFilter;
            this.genderAgeGroup = genderAgeGroup;
            // The selector reports to this view's Del_OnSelectFriendDone rather than to the owner
            // directly, so the view can clear the graph and show loading first.
            this.MultiPlayerSelector.Construct2(playerInfos, startedSelectedPlayers, this.Del_OnSelectFriendDone, del_loadPlayerPortrait, del_tryGetPlayerPortrait);
            this.FilterScreen.Construct(genderAgeGroup, del_OnSelectNewFilter);
        }

        public void Destruct(Direction toDir, float tweenTime)
        {
            RectT.Tween_MoveToEdge(toDir, tweenTime, LeanTweenType.easeOutQuad, () =>
            {
                Destroy(this.gameObject);
            });
        }

        public void CreateRankscoreGraph(string error, int minValueX, int maxValueX, int minValueY, int maxValueY, Vector2[] values, PlayerMarkLine[] playerMarkLines, BrainPacket.ValueTypes.GenderAgeGroup genderAgeGroup)
        {
            ShowHide_Loading.Hide();
            this.genderAgeGroup = genderAgeGroup;

            // Only an exactly empty string counts as success. Null or any other text takes the
            // error branch and becomes the shown message.
            if (error == string.Empty)
            {
                var graph = this.GraphPrefabs.Rankscore.InstantiateUI<Graph_PluginA>(this.Folder_Graph);
                graph.Construct(minValueX, minValueY, maxValueX, maxValueY, values, playerMarkLines, genderAgeGroup);
                this.CurGraph = graph.gameObject;
            }
            else
            {
                this.Text_ErrorMessage.text = error;
                this.Text_ErrorMessage.gameObject.SetActive(true);
            }
        }

        public void CreateMedianGraph(string error, BrainPacket.ToClient.Game.GetMedianGraph.Item[] values, int playerMedianIndex)
        {
            ShowHide_Loading.Hide();

            if (error == string.Empty)
            {
                var graph = this.GraphPrefabs.Median.InstantiateUI<Graph_Median>(this.Folder_Graph);
                // Items are grouped into a dictionary from gender to that gender's items. For
                // example, three items where two share a gender give two keys holding two items
                // and one item. GroupBy keys are distinct, so ToDictionary cannot meet a duplicate
                // key.
                graph.Construct(values.GroupBy(item => item.GenderAgeGroup.Gender).ToDictionary(group => group.Key, group => group.ToArray()));
                this.CurGraph = graph.gameObject;
            }
            else
            {
                this.Text_ErrorMessage.text = error;
                this.Text_ErrorMessage.gameObject.SetActive(true);
            }
        }

        public void ShowLoading(bool destroyLines)
        {
            // The earlier error and the old graph are cleared so the loading indicator is all that
            // shows until a Create method hides it.
            this.Text_ErrorMessage.gameObject.SetActive(false);

            if (this.CurGraph != null) Destroy(this.CurGraph);
            
            this.ShowHide_Loading.Show();
        }

        public void ShowFriendList()
        {
            this.MultiPlayerSelector.Show();
        }
        //========================================================
        // Del
        //========================================================
        private void Del_OnSelectFriendDone(PlayerInfo[] playerInfos)
        {
            this.Text_ErrorMessage.gameObject.SetActive(false);
            this.ShowHide_Loading.Show();

            // The rankscore component is read before Destroy so its axis range, values and group
            // can be reused in the reply. GetComponent returns null when the current graph is a
            // median graph.
            var graph = CurGraph != null ? CurGraph.GetComponent<Graph_PluginA>() : null;
            Destroy(CurGraph);
            this.del_onSelectPlayersDone(playerInfos, (error, playerMarkLines) =>
            {
                this.ShowHide_Loading.Hide();
                // No rankscore graph to redraw (none yet, an error shown, or a median graph): ask for it anew.
                if (graph == null) { this.del_onSelectNewFilter(GraphType.Rankscore, this.genderAgeGroup); return; }
                // The redraw keeps the previous axes and data points and changes only the player
                // mark lines.
                this.CreateRankscoreGraph(error, graph.Graph.MinValueX, graph.Graph.MaxValueX, graph.Graph.MinValueY, graph.Graph.MaxValueY, graph.Values, playerMarkLines, graph.GenderAgeGroup);
            });
        }
    }
}
