/*
 * Keyboard test bench for CategoryStatistics. Space spawns a panel from Prefab_Home under
 * UI_MidInfo and sets it up online or offline depending on IsOnline; the 1 key slides the last
 * spawned panel out. The offline setup feeds random per-category percentages after a delay, and
 * GetPlayerStats plays the part of a stats request with an alternating delay. The delay lives in a
 * static field, so it carries over between calls and across instances.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.UI.View;
using DralaTix.UI.View.categoryStatistics;
using BrainPacket.Mid;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using playerSelector = DralaTix.Prefab.playerSelector;

namespace DralaTix.UI.View
{
    public class Debugger : MonoBehaviour
    {
        public List<Sprite> FriendPortraits;
        public RectTransform UI_Area;
        public RectTransform UI_MidInfo;
        public GameObject Prefab_Home;
        [HideInInspector]
        public CategoryStatistics Statistics;

        public bool IsOnline;
        private static float getPlayerStatsDelay = 4;
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Statistics = GameObjectExt.InstantiateUI<CategoryStatistics>(Prefab_Home, UI_MidInfo);

                if (IsOnline)
                {
                    ConstructOnline();
                }
                else
                {
                    StartCoroutine(Coro_ConstructOffline());
                }

            }
            if (Input.GetKeyDown(KeyCode.Alpha1) && Statistics != null)
            {
                Statistics.Destruct(Direction.Left, 0.5f);
            }
        }
        private void GetPlayerStats(ulong facebookID, Action<ulong, int, List<CategoryStats2>> callback)
        {
            StartCoroutine(Coro_GetPlayerStats(facebookID, callback));
        }
        private IEnumerator Coro_GetPlayerStats(ulong facebookID, Action<ulong, int, List<CategoryStats2>> callback)
        {
            // The delay flips between 4 and 1 seconds on each request. If the offline path left it
            // at 0.5, neither branch matches and it stays 0.5.
            if (getPlayerStatsDelay == 4) { getPlayerStatsDelay = 1; }
            else if (getPlayerStatsDelay == 1) { getPlayerStatsDelay = 4; }
            yield return new WaitForSeconds(getPlayerStatsDelay);

            List<CategoryStats2> stats = new List<CategoryStats2>();
            // Adds one entry per enum value by casting the index i to GameCategory, so entries
            // match categories only when the enum's values run from 0 upward without gaps.
            // Random.Range with ints excludes 101, giving 0 to 100.
            for (int i = 0; i < Enum.GetValues(typeof(GameCategory)).Length; i++)
            {
                stats.Add(new CategoryStats2((GameCategory)i, UnityEngine.Random.Range(0, 101)));
            }
            // -1 as the overall makes CategoryStatistics show its error panel, and the random
            // stats are not drawn.
            callback(facebookID, -1, stats);
        }

        private void ConstructOnline()
        {
            List<playerSelector.PlayerInfo> friendInfos = new List<playerSelector.PlayerInfo>();
            // Builds four players with IDs 0 to 3, so FriendPortraits needs at least four sprites.
            for (int i = 0; i < 4; i++)
            {
                friendInfos.Add(new playerSelector.PlayerInfo((ulong)i, "Player" + i.ToString(), FriendPortraits[i]));
            }
        }
        private IEnumerator Coro_ConstructOffline()
        {
            Statistics.ConstructOffline(Direction.Right, 0.5f);

            yield return new WaitForSeconds(1);
            // After a fixed 1 s wait, the extra delay flips between 4 and 0.5 s. For example,
            // starting from 4, the first offline run waits 1.5 s in total and the next one waits 5
            // s.
            if (getPlayerStatsDelay == 4) { getPlayerStatsDelay = 0.5f; }
            else if (getPlayerStatsDelay == 0.5f) { getPlayerStatsDelay = 4; }
            yield return new WaitForSeconds(getPlayerStatsDelay);

            List<CategoryStats2> stats = new List<CategoryStats2>();
            for (int i = 0; i < Enum.GetValues(typeof(GameCategory)).Length; i++)
            {
                stats.Add(new CategoryStats2((GameCategory)i, UnityEngine.Random.Range(0, 101)));
            }
            Statistics.Offline_SetStats(-1, stats);
        }
    }
}
