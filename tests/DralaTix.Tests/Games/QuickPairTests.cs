// QuickPair played through the main scene: nine digits, one of them twice; both copies score 50 and bring a new board.
using System.Linq;
using BrainPacket.Mid;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;
using Q = DralaTix.Game.QuickPair;

namespace DralaTix.Tests
{
    public class QuickPairTests
    {
        private static Q.HeadManager StartGame(int seed)
        {
            Play.Start();
            // The seed is set after Start and before the game loads, so each test deals the same
            // boards each run.
            Random.InitState(seed);
            Q.HeadManager head = Play.LoadGame<Q.HeadManager>(GameEnum.QuickPair);
            // The start panel must hold exactly one button, or Single throws.
            Play.Click(head.GameMGR.NonAction.StartPanel.GetComponentsInChildren<Button>().Single(), 4f);
            return head;
        }

        // The board now up: the items under the folder that are not hiding.
        private static Q.Item[] Board(Q.HeadManager head)
        {
            // Only items with CanClick set count, so items still hiding from the last board are
            // left out.
            return head.GameMGR.MiscObjects.Folder_GameItems.GetComponentsInChildren<Q.Item>().Where(i => i.CanClick).ToArray();
        }

        /// <summary>
        /// Each tap clicks the item and then lets play run for wait seconds, 0.1 s by default.
        /// </summary>
        private static void Tap(Q.Item item, float wait = 0.1f)
        {
            StandIn.Click(item.gameObject);
            Play.Seconds(wait);
        }

        [Fact]
        public void Play_ThePairScores_AWrongTapDoesNot_TimeUpSubmitsAndOpensGameOver()
        {
            Q.HeadManager head = StartGame(7);
            Q.Item[] board = Board(head);
            // The board's one digit that appears twice gives the two copies that make the pair.
            Q.Item[] pair = board.GroupBy(i => i.Number).Single(g => g.Count() == 2).ToArray();

            Tap(pair[0]);
            // One copy alone scores nothing.
            Assert.Equal(0, head.GameMGR.Score);
            Tap(pair[1], 1f);
            Assert.Equal(50, head.GameMGR.Score);
            Assert.Equal("50", head.GameMGR.MiscObjects.Text_Score.text);
            // Unity's == reports destroyed objects as null. So after one second every item of the
            // old board is gone.
            Assert.True(board.All(i => i == null));

            board = Board(head);
            // A digit that appears once is a wrong tap. The score stays at 50 but the board is
            // still replaced.
            Tap(board.First(i => board.Count(o => o.Number == i.Number) == 1), 1f);
            Assert.Equal(50, head.GameMGR.Score);
            Assert.True(board.All(i => i == null));
            Assert.Equal(9, Board(head).Length);

            Play.Seconds(60f);
            GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.QuickPair];
            Assert.Equal(50, stats.Highscore.Score);
            Assert.Equal(50, PlayerPrefs.GetInt("game_local_quickpair_highscore0"));
            // The custom stat "none" is stored as 0, and its PlayerPrefs key exists.
            Assert.Equal(0, stats.CustomGameData["none"]);
            Assert.True(PlayerPrefs.HasKey("game_local_quickpair_none"));
            Assert.NotNull(Play.Screen<C.GameOver>());
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Boards_HoldNineDigits_ExactlyOneOfThemTwice_AndOnlyBothCopiesScore()
        {
            Q.HeadManager head = StartGame(11);
            for (int round = 0; round < 20; round++)
            {
                Q.Item[] board = Board(head);
                Assert.Equal(9, board.Length);
                // InRange is inclusive, so digits run from 0 to 9.
                Assert.All(board, i => Assert.InRange(i.Number, 0, 9));
                // Sorted counts of one 2 and seven 1s mean eight distinct digits across nine
                // items.
                Assert.Equal(new[] { 2, 1, 1, 1, 1, 1, 1, 1 }, board.GroupBy(i => i.Number).Select(g => g.Count()).OrderByDescending(c => c));
                Q.Item twice = board.GroupBy(i => i.Number).Single(g => g.Count() == 2).First();
                // Tapping the same copy twice never counts as the pair.
                Tap(twice);
                Tap(twice);
                // A different digit ends the round. The next pass re-reads a fresh board of nine.
                Tap(board.First(i => i.Number != twice.Number), 1f);
            }
            // Twenty rounds of double taps and wrong digits leave the score at 0.
            Assert.Equal(0, head.GameMGR.Score);
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
