// SpinBoard as a player plays it, and the board's turns and mirrors.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Game.SpinBoard;
using DralaTix.Game.SpinBoard.board;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using V = DralaTix.UI.View;

namespace DralaTix.Tests.Games
{
    /// <summary>
    /// Each test reads the board's private correctItems to know where the placed tiles are after
    /// every turn.
    /// </summary>
    public class SpinBoardTests
    {
        /// <summary>
        /// correctItems holds the grid points of the tiles the player must tap; Rotate moves these
        /// points, so the set is read again after each turn.
        /// </summary>
        private static HashSet<Point> Tiles(Board board)
        {
            return (HashSet<Point>)typeof(Board).GetField("correctItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(board);
        }

        // Waits until the board has flashed its tiles, turned and opens for taps; then taps a tile the game placed (or one it did not).
        private static void Tap(GameManager m, bool right)
        {
            Item_Button[] buttons = null;
            // Polls every half second, at most 60 times (30 seconds), until any tile button is
            // Clickable, which is when the board takes taps.
            for (int i = 0; i < 60 && (buttons == null || !buttons.Any(b => b.Clickable)); i++)
            {
                Play.Seconds(0.5f);
                buttons = m.Board.Folder_Buttons.GetComponentsInChildren<Item_Button>();
            }
            HashSet<Point> tiles = Tiles(m.Board);
            // Presses the first button whose (X, Y) lies in correctItems when right is true, or
            // outside it when false; 2.5 seconds then let the board finish the answer.
            StandIn.PointerDown(buttons.First(b => tiles.Contains(new Point(b.X, b.Y)) == right).gameObject);
            Play.Seconds(2.5f);
        }

        [Fact]
        public void Play_RightTileScoresAndLevelsUp_WrongOneLevelsDown_SixBoardsEndInGameOver_KeepingTheLastLevelUp()
        {
            Play.Start();
            HeadManager head = Play.LoadGame<HeadManager>(GameEnum.SpinBoard);
            GameManager m = head.GameMGR;
            Play.Click(m.transform.Find("Button_Start").GetComponent<Button>(), 0.1f);

            // A right tap at level 1 scores 50 and raises the level to 2.
            Tap(m, true);
            Assert.Equal(50, m.Score);
            Assert.Equal(2, m.Level);
            // A wrong tap keeps the score and lowers the level back to 1.
            Tap(m, false);
            Assert.Equal(50, m.Score);
            Assert.Equal(1, m.Level);
            // Boards 3 to 5 are wrong taps, so after five boards GamesLeft is 0 and the next board
            // is the last.
            for (int board = 3; board <= 5; board++)
            {
                Tap(m, false);
            }
            Assert.Equal(0, m.GamesLeft);
            // The last board answered right brings the score to 100 and the level to 2, which
            // GameOver and the saved LastLevelPlayed and MaxLevelReached then show.
            Tap(m, true);

            Assert.Equal("100", Play.View<V.GameOver>().Text_Score.text);
            GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.SpinBoard];
            Assert.Equal(100, stats.Highscores[0].Score);
            Assert.Equal(2, stats.CustomGameData["LastLevelPlayed"]);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_spinboard_LastLevelPlayed"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Board_TurnsAndMirrorsMoveTheTilesWithTheirViews()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.SpinBoard).GameMGR;
            // A board built on its own with empty callbacks: a 3 by 3 table with tiles at (0,0)
            // and (1,0).
            Board board = m.Prefab_Board.InstantiateUI<Board>(m.MiscObjects.Folder_GameUI);
            board.Construct(() => { }, () => { }, () => { });
            board.Start_CreateTable(m, 3, new HashSet<Point> { new Point(0, 0), new Point(1, 0) }, () => { });
            // 4.5 seconds let the table's timed creation finish so its views exist.
            Play.Seconds(4.5f);
            Item_View[] views = board.Folder_ViewItems.GetComponentsInChildren<Item_View>();
            // The first two views in child order are taken as the two placed tiles; the loop below
            // checks that they move with them.
            Item_View[] flashed = { views[0], views[1] };

            // A zero duration applies each turn at once. A clockwise turn on the 3 by 3 grid sends
            // (x, y) to (y, 2 - x): (0,0) goes to (0,2) and (1,0) to (0,1).
            board.Rotate(Board.RotateEnum.WithClock, 0f);
            Assert.Equal(new HashSet<Point> { new Point(0, 2), new Point(0, 1) }, Tiles(board));
            // The horizontal mirror sends (x, y) to (2 - x, y), so (0,2) and (0,1) become (2,2)
            // and (2,1).
            board.Rotate(Board.RotateEnum.Mirror_Horizontal, 0f);
            Assert.Equal(new HashSet<Point> { new Point(2, 2), new Point(2, 1) }, Tiles(board));
            // AgainstClock2 acts here as a half turn, (x, y) to (2 - x, 2 - y), bringing the tiles
            // to (0,0) and (0,1).
            board.Rotate(Board.RotateEnum.AgainstClock2, 0f);
            Assert.Equal(new HashSet<Point> { new Point(0, 0), new Point(0, 1) }, Tiles(board));
            foreach (Board.RotateEnum turn in new[] { Board.RotateEnum.Mirror_Vertical, Board.RotateEnum.AgainstClock, Board.RotateEnum.WithClock2 })
            {
                board.Rotate(turn, 0f);
                // After each further turn the two tile views must sit exactly on the tile points,
                // and all nine views on nine distinct cells within 0 to 2.
                Assert.Equal(Tiles(board), flashed.Select(v => new Point(v.X, v.Y)).ToHashSet());
                Assert.Equal(9, views.Select(v => new Point(v.X, v.Y)).Distinct().Count(p => p.X >= 0 && p.X < 3 && p.Y >= 0 && p.Y < 3));
            }
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
