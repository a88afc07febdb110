// Moonlight as a player plays it, and its mirror generator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;
using ML = DralaTix.Game.Moonlight;

namespace DralaTix.Tests
{
    public class MoonlightTests
    {
        // Follows the light from the moon's edge cell through the mirrors ("/" swaps the steps, "\" swaps and negates them)
        // to the edge cell it leaves by; Y counts up.
        private static Point Trace(Point size, Point moon, Dictionary<Point, ML.MirrorAxis> mirrors, out int turns)
        {
            // The starting step depends on the moon's edge. Left edge (X 0) gives dx 1, right edge
            // gives -1, bottom (Y 0) gives dy 1, top gives -1. A corner would give a diagonal
            // step, which is why the generator test skips corners.
            int dx = moon.X == 0 ? 1 : moon.X == size.X - 1 ? -1 : 0, dy = moon.Y == 0 ? 1 : moon.Y == size.Y - 1 ? -1 : 0;
            Point p = moon;
            turns = 0;
            // The do-while steps at least once, so the moon's own edge cell does not end the
            // trace.
            do
            {
                p = new Point(p.X + dx, p.Y + dy);
                // Each mirror cell entered counts as one turn and rotates the step. Example:
                // moving right (1,0) into BotLeftTopRight gives (0,1), up. Into TopLeftBotRight it
                // gives (0,-1), down.
                if (mirrors.TryGetValue(p, out ML.MirrorAxis axis))
                {
                    turns++;
                    int t = dx;
                    dx = axis == ML.MirrorAxis.BotLeftTopRight ? dy : -dy;
                    dy = axis == ML.MirrorAxis.BotLeftTopRight ? t : -t;
                }
            } while (p.X > 0 && p.Y > 0 && p.X < size.X - 1 && p.Y < size.Y - 1);
            return p;
        }

        // The board on screen (the newest one): its cells row by row from the top, the moon's cell, each mirror's cell and slant;
        // returns the edge cell's button where the light leaves and one where it does not.
        private static (Button Right, Button Wrong) ReadBoard(ML.GameManager game)
        {
            // Last takes the table that comes last in hierarchy order.
            ML.MoonTable table = game.PlayRect.GetComponentsInChildren<ML.MoonTable>().Last();
            Transform grid = table.GridLayoutGroupFitter.transform;
            // The column count is the grid's fixed constraintCount. The row count is derived from
            // the number of cells.
            int w = table.GridLayoutGroupFitter.GridLayoutGroup.constraintCount, h = grid.childCount / w;
            // Sibling indexes run row by row from the top, so Y is flipped. Example: with w = 5
            // and h = 5, index 7 becomes (2, 5 - 1 - 1) = (2, 3).
            Func<Transform, Point> at = cell => new Point(cell.GetSiblingIndex() % w, h - 1 - cell.GetSiblingIndex() / w);
            Dictionary<Point, ML.MirrorAxis> mirrors = new Dictionary<Point, ML.MirrorAxis>();
            // Passing true also includes inactive images. Mirrors are found by the "Mirror" name
            // prefix.
            foreach (Image mirror in grid.GetComponentsInChildren<Image>(true).Where(i => i.name.StartsWith("Mirror")))
            {
                // A z rotation within 1° of 45 reads as BotLeftTopRight. Any other angle reads as
                // TopLeftBotRight. The mirror's parent is its cell.
                mirrors.Add(at(mirror.transform.parent), Math.Abs(mirror.transform.localEulerAngles.z - 45f) < 1f ? ML.MirrorAxis.BotLeftTopRight : ML.MirrorAxis.TopLeftBotRight);
            }
            Point end = Trace(new Point(w, h), at(table.Moon.parent), mirrors, out int turns);
            // The interactable buttons are taken as the answerable edge cells. Single throws
            // unless exactly one of them is the exit.
            List<Button> edge = grid.GetComponentsInChildren<Button>().Where(b => b.interactable).ToList();
            Button right = edge.Single(b => at(b.transform) == end);
            return (right, edge.First(b => b != right));
        }

        [Fact]
        public void Play_TheCellTheLightLeavesByScoresAndLevelsUp_AnotherLevelsDown_ThirteenBoardsThenGameOver()
        {
            Play.Start();
            ML.GameManager game = Play.LoadGame<ML.HeadManager>(GameEnum.Moonlight).GameMGR;
            Play.Click(game.NonAction.StartPanel.GetComponentsInChildren<Button>().Single(), 4f);

            Button right = ReadBoard(game).Right;
            // The target is read before the click.
            ML.Target target = right.GetComponentInParent<ML.MoonTable>().Target;
            Play.Click(right, 3f);
            Assert.Equal(50, game.Score);
            Assert.Equal(2, game.Level);
            // GamesLeft is 11 after the first board.
            Assert.Equal(11, game.GamesLeft);
            Assert.Contains("hit", StandIn.AnimatorTriggers(target.Animator));

            Play.Seconds(3f);
            Play.Click(ReadBoard(game).Wrong, 3f);
            Assert.Equal(50, game.Score);
            // A wrong cell leaves the score at 50 and lowers the level from 2 to 1.
            Assert.Equal(1, game.Level);

            int boards = 2;
            // Wrong cells are clicked until GameOver appears. The cap of 20 boards stops the loop
            // if it never does.
            while (Play.Screen<C.GameOver>() == null && boards < 20)
            {
                Play.Seconds(3f);
                Play.Click(ReadBoard(game).Wrong, 4f);
                boards++;
            }
            Assert.NotNull(Play.Screen<C.GameOver>());
            Assert.Equal(ML.GameManager.PlayCount + 1, boards); // the board on screen, then GamesLeft (PlayCount) more
            DralaTix.GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.Moonlight];
            Assert.Equal(50, stats.Highscore.Score);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(50, PlayerPrefs.GetInt("game_local_moonlight_highscore0"));
            Assert.Equal(1, PlayerPrefs.GetInt("game_local_moonlight_LastLevelPlayed"));
            // MaxLevelReached keeps the 2 reached on the first board. LastLevelPlayed is 1.
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_moonlight_MaxLevelReached"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void GetMirrorConstructs_ForEveryMoonCell_TheLightTurnsHitCountTimesThenLeaves_WithMirrorCountMirrorsInside()
        {
            // Reset, not Start, is used. The generator is driven on a bare GameManager added to a
            // new GameObject.
            Play.Reset();
            // A fixed seed makes the mirror layouts reproducible.
            UnityEngine.Random.InitState(10);
            ML.GameManager game = new GameObject("GameManager").AddComponent<ML.GameManager>();
            MethodInfo tableSize = typeof(ML.GameManager).GetMethod("GetTableSize", BindingFlags.Instance | BindingFlags.NonPublic);
            // The algorithm type is fetched by its full name from the game's assembly and driven
            // through reflection.
            Type algorithm = typeof(ML.GameManager).Assembly.GetType("DralaTix.Game.Moonlight.MirrorConstructAlgorithm");
            foreach (int level in new[] { 1, 2, 5, 12, 25, 40, 55, 70 })
            {
                ML.GameManager.SetHitCountAndMirrorCount(level, out int mirrorCount, out int hitCount);
                // The table size comes from the private GetTableSize, given the level's mirror
                // count.
                Point size = (Point)tableSize.Invoke(game, new object[] { mirrorCount });
                for (int x = 0; x < size.X; x++)
                {
                    for (int y = 0; y < size.Y; y++)
                    {
                        // edgeX == edgeY holds either for a corner (both true) or for an inside
                        // cell (both false). Only the remaining edge cells are tried as moon
                        // cells.
                        bool edgeX = x == 0 || x == size.X - 1, edgeY = y == 0 || y == size.Y - 1;
                        if (edgeX == edgeY)
                        {
                            continue; // inside, or a corner
                        }
                        // A fresh algorithm instance is built for each moon cell from the mirror
                        // count, hit count and size.
                        object algo = Activator.CreateInstance(algorithm, mirrorCount, hitCount, size);
                        var mirrors = (ML.PointMirror[])algorithm.GetMethod("GetMirrorConstructs").Invoke(algo, new object[] { new Point(x, y) });
                        Assert.Equal(mirrorCount, mirrors.Length);
                        // Every mirror lies strictly inside the table, never on an edge cell.
                        Assert.All(mirrors, m => Assert.True(m.Point.X > 0 && m.Point.Y > 0 && m.Point.X < size.X - 1 && m.Point.Y < size.Y - 1));
                        Trace(size, new Point(x, y), mirrors.ToDictionary(m => m.Point, m => m.MirrorAxis), out int turns);
                        // Each mirror entered counts as a turn. This requires the light to turn
                        // exactly hitCount times before it leaves.
                        Assert.Equal(hitCount, turns);
                    }
                }
            }
        }
    }
}
