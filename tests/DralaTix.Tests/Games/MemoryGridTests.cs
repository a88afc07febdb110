// MemoryGrid played through the main scene: the tiles flashed, tapped right and wrong, 13 rounds to GameOver.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.Game.MemoryGrid;
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using V = DralaTix.UI.View;

namespace DralaTix.Tests.Games
{
    public class MemoryGridTests
    {
        private static HashSet<Point> Targets(GameManager m)
        {
            // Reads the non-public targetPoints set of the current round by reflection.
            return (HashSet<Point>)typeof(GameManager).GetField("targetPoints", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
        }

        private static void Tap(Cell cell)
        {
            // A tap is a pointer down followed by a pointer up on the same cell.
            StandIn.PointerDown(cell.gameObject);
            StandIn.PointerUp(cell.gameObject);
        }

        // Taps `count` cells that are (or are not) targets of the round.
        private static void TapCells(GameManager m, bool targets, int count)
        {
            // The indexed Where uses each cell's position in Children as its grid index. So the
            // order of Children must match GetPointFromIndex. Take stops after count cells, or
            // fewer if not enough match.
            HashSet<Point> t = Targets(m);
            foreach (Cell cell in m.Table.GridBestFit.Children.Select(r => r.GetComponent<Cell>())
                .Where((c, i) => t.Contains(m.Table.GridBestFit.GetPointFromIndex(i)) == targets).Take(count))
            {
                Tap(cell);
            }
        }

        [Fact]
        public void Play_FlashedTilesTapped_ScoreAndLevelUp_WrongTapsLevelDown_ThirteenRoundsToGameOver()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.MemoryGrid).GameMGR;
            Play.Click(m.transform.Find("Button_Start").GetComponent<Button>(), 5f);
            Assert.Equal(3, m.Level);
            // The first round at level 3 flashes 3 targets.
            Assert.Equal(3, Targets(m).Count);

            TapCells(m, true, 3);
            // Three right taps give 3 * 50 plus 50 * (3 / 2). Integer division makes 3 / 2 equal
            // 1, so the score is 200.
            Assert.Equal(3 * 50 + 50 * (3 / 2), m.Score);
            Play.Seconds(1.5f);
            // After 1.5 s the cleared round has raised the level from 3 to 4.
            Assert.Equal(4, m.Level);

            for (int round = 2; round <= 13; round++)
            {
                Assert.Null(Play.View<V.GameOver>());
                Play.Seconds(4f);
                // Each round flashes as many targets as the current level.
                Assert.Equal(m.Level, Targets(m).Count);
                // Taps as many non-target cells as the level, so every tap in the round is wrong.
                TapCells(m, false, m.Level);
                Play.Seconds(3f);
                // Round 2 drops the level from 4 to 3. Every later wrong round leaves it at 3.
                Assert.Equal(3, m.Level);
            }
            // Twelve wrong rounds add nothing to the first round's 200.
            Assert.Equal(200, m.Score);

            Assert.NotNull(Play.View<V.GameOver>());
            GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.MemoryGrid];
            Assert.Equal(200, stats.Highscore.Score);
            Assert.Equal(3, stats.CustomGameData["LastLevelPlayed"]);
            // MaxLevelReached is 4 from the first round. LastLevelPlayed is 3.
            Assert.Equal(4, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(4, PlayerPrefs.GetInt("game_local_memorygrid_MaxLevelReached"));
            Assert.Equal(3, PlayerPrefs.GetInt("game_local_memorygrid_LastLevelPlayed"));
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
