/*
 * Test harness. Space builds a game-over view under Parent with fixed sample data: online, score
 * 9000, two notes, rankscore 10000 with change -1000, and four dated highscores. Key 1 then sends
 * that view a successful percentile of 89 with a change of 3.
 */
using System;
using UnityEngine;
using DralaTix.UI.View;
using DralaTix.Misc;
using DralaTix.GameMisc;

namespace DralaTix.UI.View.gameOver
{
    public class Debugger : MonoBehaviour
    {
        public GameObject Prefab_GameOver;
        public RectTransform Parent;

        /// <summary>
        /// Holds the most recently spawned view; key 1 acts only once one exists.
        /// </summary>
        GameOver gameOver;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                gameOver = Prefab_GameOver.InstantiateUI<GameOver>(Parent);
                // The score and date arrays both have four entries because HighscorePanel reads
                // them by the same index.
                gameOver.Construct(Direction.Right, 0.5f, true, 9000, new string[] { "Good job", "Grr"}, 10000, -1000,
                    new int[] { 6000, 8000, 9000,10500},
                    new DateTime[] {new DateTime(2015, 2 ,1), new DateTime(2015, 3, 22),
                    new DateTime(2015, 5, 1), new DateTime(2015, 5, 1)},
                    () =>
                    { },
                    () =>
                    { },
                    () =>
                    { });
            }
            if (Input.GetKeyDown(KeyCode.Alpha1) && gameOver != null)
            {
                gameOver.SetPercentileRank(true, 89, 3);
            }
        }
    }
}
