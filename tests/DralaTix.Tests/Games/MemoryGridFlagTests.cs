// MemoryGridFlag played through the main scene: a step onto a tile and back, a path drawn to the flag round the flashed tiles,
// the tiles found, a path across a bad tile, eight rounds to GameOver; and the round generator (start, flag, bad tiles that
// leave a path).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.Game.MemoryGridFlag;
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using V = DralaTix.UI.View;

namespace DralaTix.Tests.Games
{
    public class MemoryGridFlagTests
    {
        /// <summary>
        /// Reads a non-public instance field of GameManager by name through reflection and casts it
        /// to T. If the name is wrong, GetField returns null and the call throws. If T does not
        /// match the field's type, the cast throws InvalidCastException.
        /// </summary>
        private static T Get<T>(GameManager m, string field)
        {
            return (T)typeof(GameManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
        }

        /// <summary>
        /// Advances play in 0.1 s steps until done returns true or maxSeconds have passed, then
        /// asserts done. With the default of 10 s, that is at most about 100 steps.
        /// </summary>
        private static void Until(Func<bool> done, float maxSeconds = 10f)
        {
            for (float t = 0f; !done() && t < maxSeconds; t += 0.1f)
            {
                Play.Seconds(0.1f);
            }
            Assert.True(done());
        }

        // The shortest way from start to goal over the grid, stepping on no bad tile (breadth-first), start left out.
        private static List<Point> SafePath(int w, int h, Point start, Point goal, HashSet<Point> bad)
        {
            // The map both marks cells as visited and records the cell each one was reached from.
            // The start maps to itself, so the walk back at the end has a place to stop.
            Dictionary<Point, Point> from = new Dictionary<Point, Point> { { start, start } };
            Queue<Point> queue = new Queue<Point>(new[] { start });
            // The search ends as soon as the goal is first discovered. In a breadth-first search
            // the first discovery is already a shortest one.
            while (queue.Count > 0 && !from.ContainsKey(goal))
            {
                Point p = queue.Dequeue();
                // Only the four orthogonal neighbours are tried, so the path never moves
                // diagonally.
                foreach (Point n in new[] { new Point(p.X + 1, p.Y), new Point(p.X - 1, p.Y), new Point(p.X, p.Y + 1), new Point(p.X, p.Y - 1) })
                {
                    // The start itself is never checked against bad. If the goal is in bad, it is
                    // never reached.
                    if (n.X >= 0 && n.Y >= 0 && n.X < w && n.Y < h && !bad.Contains(n) && !from.ContainsKey(n))
                    {
                        from[n] = p;
                        queue.Enqueue(n);
                    }
                }
            }
            // Null means every route to the goal crosses a bad tile or leaves the grid. The
            // generator test requires a non-null result.
            if (!from.ContainsKey(goal))
            {
                return null;
            }
            List<Point> path = new List<Point>();
            // Walks the predecessors back from the goal, inserting each at the front, so the list
            // runs from the start's neighbour to the goal. Example: start (0,0) and goal (2,0)
            // with no bad tiles give [(1,0),(2,0)]. Start equal to goal gives an empty list.
            for (Point p = goal; p != start; p = from[p])
            {
                path.Insert(0, p);
            }
            return path;
        }

        // Along the start's column to the flag's row, then along that row to the flag, start left out.
        private static List<Point> CornerPath(Point start, Point flag)
        {
            List<Point> path = new List<Point>();
            for (Point p = start; p != flag; path.Add(p))
            {
                // The body moves one step and the loop's update adds it, so the start is never
                // added and the flag is added last. Example: start (0,2) and flag (2,0) give
                // (0,1),(0,0),(1,0),(2,0). Start equal to flag gives an empty list.
                p = p.Y != flag.Y ? new Point(p.X, p.Y + Math.Sign(flag.Y - p.Y)) : new Point(p.X + Math.Sign(flag.X - p.X), p.Y);
            }
            return path;
        }

        /// <summary>
        /// Holds mouse button 0 while entering each tile's object in list order, then releases it.
        /// The list holds the tiles entered after the start.
        /// </summary>
        private static void Drag(GameManager m, List<Point> path)
        {
            StandIn.SetMouseButton(0, true);
            foreach (Point p in path)
            {
                StandIn.PointerEnter(m.Tiles[p.X, p.Y].gameObject);
            }
            StandIn.SetMouseButton(0, false);
        }

        [Fact]
        public void Play_PathToFlagAndTilesFound_ScoreAndLevelUp_StepOnBadTileLevelDown_EightRoundsToGameOver()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.MemoryGridFlag).GameMGR;
            Play.Click(m.transform.Find("Button_Start").GetComponent<Button>(), 0f);
            Until(() => m.curActionType == ActionType.Moving);
            Assert.Equal(3, m.Level);
            HashSet<Point> bad = Get<HashSet<Point>>(m, "targetPoints");

            Point start = Get<Point>(m, "startPlayerPoint");
            // Dimension 0 of Tiles is the width (X) and dimension 1 is the height (Y), matching
            // the Tiles[p.X, p.Y] indexing.
            List<Point> safe = SafePath(m.Tiles.GetLength(0), m.Tiles.GetLength(1), start, Get<Point>(m, "flagPoint"), bad);
            // onto the first tile and back: the tile hides, then shows normal, and can be walked onto again
            Drag(m, new List<Point> { safe[0], start });
            Play.Seconds(0.5f);
            Assert.Equal(ShowType.Normal, m.Tiles[safe[0].X, safe[0].Y].CurShowType);
            Drag(m, safe);
            Until(() => m.curActionType == ActionType.Finding);
            // Reaching the flag at level 3 gives 50 * 3 = 150.
            Assert.Equal(50 * 3, m.Score);
            // ToList copies the points first, so the loop does not enumerate the set while the
            // clicks run.
            foreach (Point p in bad.ToList())
            {
                StandIn.Click(m.Tiles[p.X, p.Y].gameObject);
            }
            // 150 for the flag, plus 3 * 50 for the three tiles, plus 50 * (3 / 2). Integer
            // division makes 3 / 2 equal 1, so the total is 350. This stays the final score.
            Assert.Equal(50 * 3 + 3 * 50 + 50 * (3 / 2), m.Score);

            for (int round = 2; round <= 8; round++)
            {
                Until(() => m.curActionType == ActionType.Moving);
                int level = m.Level;
                // Expected levels are round 2 → 4, round 3 → 3, then 2 from round 4 on. So the
                // first round raised the level from 3 to 4, and later drops stop at 2.
                Assert.Equal(Math.Max(2, 6 - round), level);
                List<Point> path = CornerPath(Get<Point>(m, "startPlayerPoint"), Get<Point>(m, "flagPoint"));
                // CornerPath ignores the bad tiles. This assertion makes sure the drag really
                // steps on one.
                Assert.Contains(path, p => Get<HashSet<Point>>(m, "targetPoints").Contains(p));
                Drag(m, path);
                // A bad step costs a round and one level, with a floor of 2. After round 8,
                // GamesBack reaches 0.
                Until(() => m.GamesBack == 8 - round && m.Level == Math.Max(2, level - 1));
                // Rounds lost on a bad tile add nothing to the 350.
                Assert.Equal(350, m.Score);
            }
            Until(() => Play.View<V.GameOver>() != null);

            GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.MemoryGridFlag];
            Assert.Equal(350, stats.Highscore.Score);
            Assert.Equal(2, stats.CustomGameData["LastLevelPlayed"]);
            // MaxLevelReached is 4, the level after the first round. LastLevelPlayed is 2, the
            // floor the level fell to.
            Assert.Equal(4, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(4, PlayerPrefs.GetInt("game_local_memorygridflag_MaxLevelReached"));
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_memorygridflag_LastLevelPlayed"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Generator_EveryLevel_PutsLevelBadTilesOffStartAndFlag_AndLeavesAWayToTheFlag()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.MemoryGridFlag).GameMGR;
            for (int level = 2; level <= 23; level++)
            {
                for (int seed = 0; seed < 5; seed++)
                {
                    // Seeding with level * 100 + seed makes each of the 110 cases reproducible.
                    UnityEngine.Random.InitState(level * 100 + seed);
                    // Level is set first. The three private steps are then invoked in the listed
                    // order, without starting a round.
                    m.Level = level;
                    foreach (string step in new[] { "CreateTiles", "SetPlayerAndFlagPositions", "SetTargetPoints" })
                    {
                        typeof(GameManager).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m, null);
                    }
                    int w = m.Tiles.GetLength(0), h = m.Tiles.GetLength(1);
                    Point start = Get<Point>(m, "startPlayerPoint"), flag = Get<Point>(m, "flagPoint");
                    HashSet<Point> bad = Get<HashSet<Point>>(m, "targetPoints");
                    // The grid holds the bad tiles plus start and flag. Start and flag mirror each
                    // other through the grid's centre: with w = 5 and h = 4, start (0,1) means
                    // flag (4,2).
                    Assert.True(w * h >= level + 2 && start.X + flag.X == w - 1 && start.Y + flag.Y == h - 1);
                    // The set cannot hold duplicates, so this means exactly level distinct bad
                    // tiles.
                    Assert.Equal(level, bad.Count);
                    Assert.All(bad, p => Assert.True(p != start && p != flag && p.X >= 0 && p.Y >= 0 && p.X < w && p.Y < h));
                    // At least one route to the flag avoids every bad tile.
                    Assert.NotNull(SafePath(w, h, start, flag, bad));
                }
            }
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
