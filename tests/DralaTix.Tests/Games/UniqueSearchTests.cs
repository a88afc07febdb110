// UniqueSearch played through the main scene: find the one item that differs from the rest; +50 x level, and the level follows
// how fast and how right the answers were.
using System.Collections.Generic;
using System.Linq;
using BrainPacket.Mid;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;
using U = DralaTix.Game.UniqueSearch;

namespace DralaTix.Tests
{
    /// <summary>
    /// Each round is read off the items on screen, so the tests need nothing of how the game builds
    /// a round.
    /// </summary>
    public class UniqueSearchTests
    {
        /// <summary>
        /// Seeding Unity's Random before loading makes the rounds the same on each run; Single
        /// fails unless the start panel has exactly one Button_Start.
        /// </summary>
        private static U.HeadManager StartGame(int seed)
        {
            Play.Start();
            Random.InitState(seed);
            U.HeadManager head = Play.LoadGame<U.HeadManager>(GameEnum.UniqueSearch);
            Play.Click(head.GameMGR.NonAction.StartPanel.GetComponentsInChildren<Button>().Single(b => b.name == "Button_Start"), 4f);
            return head;
        }

        private static U.Item[] Board(U.HeadManager head)
        {
            return head.GameMGR.MiscObjects.ItemsGrid.GetComponentsInChildren<U.Item>();
        }

        /// <summary>
        /// Two items look alike only when shape sprite name, colour, texture name, rotation type
        /// and start rotation all match.
        /// </summary>
        private static string Look(U.Item i)
        {
            return $"{i.Shape.name} {i.Color} {i.Texture.name} {i.RotationType} {i.StartRotationZ}";
        }

        // The item no other item looks like, read off the round on screen.
        private static U.Item Odd(U.Item[] board)
        {
            // Groups by look and takes the one group of size one; Single throws when no look or
            // more than one look occurs once, so it also checks the round.
            return board.GroupBy(Look).Single(g => g.Count() == 1).Single();
        }

        // Taps the item after `think` seconds, then Continue `pause` seconds later.
        private static void Answer(U.HeadManager head, U.Item item, float think = 0.1f, float pause = 0.1f)
        {
            // The item is clicked after think seconds; the Continue click then waits 0.5 seconds
            // for the next round.
            Play.Seconds(think);
            StandIn.Click(item.gameObject);
            Play.Seconds(pause);
            Play.Click(head.GameMGR.MiscObjects.Button_Continue, 0.5f);
        }

        [Fact]
        public void Play_TheOddItemScoresAndLevelsUp_ContinuedLateToo_AWrongOneLevelsDown_TimeUpSubmitsAndOpensGameOver()
        {
            U.HeadManager head = StartGame(5);
            U.Item[] board = Board(head);
            Assert.Equal(4, board.Length);

            // a quick answer levels up however long the player waits before Continue
            Answer(head, Odd(board), pause: 8f);
            // Level 2 then deals five items, one more than level 1.
            Assert.Equal(50, head.GameMGR.Score);
            Assert.Equal(2, head.GameMGR.Level);
            Assert.Equal(5, Board(head).Length);

            board = Board(head);
            // Any item other than the odd one is a wrong answer: the score holds at 50 and level 2
            // falls to 1.
            Answer(head, board.First(i => i != Odd(board)));
            Assert.Equal(50, head.GameMGR.Score);
            Assert.Equal(1, head.GameMGR.Level);

            // Sixty seconds let the time run out; LastLevelPlayed keeps the current level 1 while
            // MaxLevelReached keeps 2.
            Play.Seconds(60f);
            GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.UniqueSearch];
            Assert.Equal(50, stats.Highscore.Score);
            Assert.Equal(50, PlayerPrefs.GetInt("game_local_uniquesearch_highscore0"));
            Assert.Equal(1, stats.CustomGameData["LastLevelPlayed"]);
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_uniquesearch_MaxLevelReached"));
            Assert.NotNull(Play.Screen<C.GameOver>());
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Levels_EveryRoundToTheTopHasOneOddItemAmongRepeatedLooks_AndSlowAnswersHoldOrLowerTheLevel()
        {
            U.HeadManager head = StartGame(9);
            // Item counts expected at some levels; level 23 shows 7 items after 25 at level 22, so
            // the count does not only grow.
            Dictionary<int, int> itemCounts = new Dictionary<int, int> { { 1, 4 }, { 22, 25 }, { 23, 7 }, { 84, 18 } };
            int score = 0;
            for (int level = 1; level <= 84; level++)
            {
                Assert.Equal(level, head.GameMGR.Level);
                U.Item[] board = Board(head);
                Assert.InRange(board.Length, 4, 25);
                // Exactly one look occurs once on every board; every other look appears at least
                // twice.
                Assert.Single(board.GroupBy(Look), g => g.Count() == 1);
                if (itemCounts.TryGetValue(level, out int count))
                {
                    Assert.Equal(count, board.Length);
                }
                Answer(head, Odd(board));
                // A right answer adds 50 times its level; over levels 1 to 84 that sums to 50 x
                // 3570 = 178500.
                score += 50 * level;
            }
            Assert.Equal(score, head.GameMGR.Score);
            // A right answer at level 84 does not raise the level any further.
            Assert.Equal(84, head.GameMGR.Level);

            // A right answer after 6 seconds holds the level; after 8 seconds it lowers it to 83.
            Answer(head, Odd(Board(head)), 6f);
            Assert.Equal(84, head.GameMGR.Level);
            Answer(head, Odd(Board(head)), 8f);
            Assert.Equal(83, head.GameMGR.Level);
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
