/*
 * Test harness for the statistics view. Pressing Space builds a view under Parent with two sample
 * players and an all-ages filter, wired to local callbacks that return fixed data instead of
 * calling the server. The number keys then drive that view: a graph from the inspector fields, the
 * error message, the player selector, the filter screen, and the loading state.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.Prefab.graph.pluginA;
using System;
using System.Collections.Generic;
using UnityEngine;
using BrainPacket.ValueTypes;
using DralaTix.UI.View;
using DralaTix.Prefab.playerSelector;
using BrainPacket.Mid;
using DralaTix.UI.Controller.gameStatistics;

namespace DralaTix.UI.gameStatistics
{
    public class Debugger : MonoBehaviour
    {
        public GameObject Prefab_GameStatistics;
        public RectTransform Parent;

        private View.GameStatistics gameStats;
        /// <summary>
        /// Inspector-set graph data, used by key 1 and by the filter callback for rankscore
        /// choices.
        /// </summary>
        public Vector2[] Values;
        public int minAxisY;
        public int minAxisX;
        public int maxAxisY;
        public int maxAxisX;
        public PlayerMarkLine[] PlayerMarkLines;
        public GameEnum GameEnum;

        private List<PlayerInfo> playerInfos = new List<PlayerInfo>();

        void Update()
        {

            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Each Space press builds a new view and a new player list; the portrait callback
                // reads from that latest list.
                gameStats = Prefab_GameStatistics.InstantiateUI<View.GameStatistics>(Parent);

                playerInfos = new List<PlayerInfo>();
                playerInfos.Add(new PlayerInfo(1, "dasdas", null));
                playerInfos.Add(new PlayerInfo(2, "hmm", null));
                HashSet<PlayerInfo> selectedPlayers = new HashSet<PlayerInfo>();

                gameStats.Construct(Direction.Right, 0.5f, playerInfos, selectedPlayers, Del_OnSelectPlayersDone, Del_LoadPlayerPortrait, Del_TryGetPlayerPortrait, new GenderAgeGroup(Gender.Both, AgeGroupEnum.All, GenderAgeGroup.MinPossibleAge, GenderAgeGroup.MaxPossibleAge), Del_OnSelectNewFilter);
            }
            // The other keys are ignored until Space has created a view.
            if (gameStats == null)
                return;
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                gameStats.CreateRankscoreGraph(string.Empty, minAxisX, maxAxisX, minAxisY, maxAxisY, Values, PlayerMarkLines, GenderAgeGroup.CreateAll(Gender.Both));
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                // Draws the error path: a message with zero axes and null arrays.
                gameStats.CreateRankscoreGraph("sdads", 0, 0, 0, 0, null, null, GenderAgeGroup.CreateAll(Gender.Both));
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                gameStats.MultiPlayerSelector.Show();
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                gameStats.FilterScreen.Show();
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                gameStats.ShowLoading(true);
            }

        }


        /// <summary>
        /// Only logs the selected names. It always answers with the same three sample marker lines
        /// and an empty error string.
        /// </summary>
        private void Del_OnSelectPlayersDone(PlayerInfo[] playerInfos, Action<string, PlayerMarkLine[]> callback)
        {
            MyDebug.Log("SelectedPlayers");
            foreach (var item in playerInfos)
            {
                MyDebug.Log(item.Name);
            }
            List<PlayerMarkLine> playerMarkLines = new List<PlayerMarkLine>();
            playerMarkLines.Add(new PlayerMarkLine("Alex", Color.red, 200, 500));
            playerMarkLines.Add(new PlayerMarkLine("Sam", Color.green, 500, 500));
            playerMarkLines.Add(new PlayerMarkLine("Robin", Color.blue, 800, 1200));

            callback(string.Empty, playerMarkLines.ToArray());
        }

        private void Del_OnSelectNewFilter(GraphType graphType, GenderAgeGroup genderAgeGroup)
        {
            Debug.Log("OnSelectNewFilter: " + genderAgeGroup.ToString());

            // Only rankscore choices redraw; choosing the median graph does nothing here.
            if (graphType == GraphType.Rankscore)
            {
                gameStats.CreateRankscoreGraph(string.Empty, minAxisX, maxAxisX, minAxisY, maxAxisY, Values, PlayerMarkLines, genderAgeGroup);
            }
        }

        /// <summary>
        /// Left empty, so portraits never load in this harness.
        /// </summary>
        private void Del_LoadPlayerPortrait(int playerInfoIndex)
        {

        }

        private Sprite Del_TryGetPlayerPortrait(int playerInfoIndex)
        {
            // Returns null for the sample players, since they are created without a portrait.
            return playerInfos[playerInfoIndex].Portrait;
        }
    }

}
