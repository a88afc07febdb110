// RouteTracker as a player plays it, and its route generator.
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Game.RouteTracker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using V = DralaTix.UI.View;

namespace DralaTix.Tests.Games
{
    public class RouteTrackerTests
    {
        private static GameObject Tile(GameManager m, Point p)
        {
            // Maps a table point to its child index and returns that tile's object.
            return m.TableGrid.Children[m.TableGrid.GetIndexFromPoint(p)].gameObject;
        }

        private static void Continue(GameManager m)
        {
            // Clicking Continue moves to the next round. Level changes are asserted only after it.
            Play.Click(m.MiscObjects.Button_Continue.GetComponent<Button>(), 0.5f);
        }

        [Fact]
        public void Play_RightTileScoresAndLevelsUp_WrongOneLevelsDown_TenRoundsEndInGameOver()
        {
            Play.Start();
            HeadManager head = Play.LoadGame<HeadManager>(GameEnum.RouteTracker);
            GameManager m = head.GameMGR;
            Play.Click(m.MiscObjects.StartBox.transform.Find("Button_Start").GetComponent<Button>(), 4f);
            // The first round deals 3 turn cards.
            Assert.Equal(3, m.TurnPoints.Count);

            // A pointer down on the route's end tile is the right answer.
            StandIn.PointerDown(Tile(m, m.EndPoint));
            Play.Seconds(0.2f);
            Assert.Equal(50, m.Score);
            Continue(m);
            Assert.Equal(2, m.Level);

            // Shifts one column right, wrapping on the 5-wide table, so the tile always differs
            // from EndPoint. Example: X 4 becomes 0.
            Point wrong = new Point((m.EndPoint.X + 1) % 5, m.EndPoint.Y);
            StandIn.PointerDown(Tile(m, wrong));
            Play.Seconds(0.2f);
            Assert.Equal(50, m.Score);
            Continue(m);
            Assert.Equal(1, m.Level);

            // The remaining rounds are left untouched. Waiting MaxTime + 1 s runs each timer out
            // and shows Continue, and the level stays at 1.
            while (m.GamesBack > 0)
            {
                Play.Seconds(m.MiscObjects.TimeBar.MaxTime + 1f);
                Assert.True(m.MiscObjects.Button_Continue.activeSelf);
                Continue(m);
                Assert.Equal("1", m.MiscObjects.Text_Level.text);
            }
            Play.Seconds(2f);

            // The GameOver view shows the single 50 earned in the first round.
            Assert.Equal("50", Play.View<V.GameOver>().Text_Score.text);
            GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.RouteTracker];
            Assert.Equal(50, stats.Highscores[0].Score);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(1, stats.CustomGameData["LastLevelPlayed"]);
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_routetracker_MaxLevelReached"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Generator_EveryLevelDealsItsCardCount_EachCardMovesByItsShape_AndTheRouteStaysOnTheTable()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.RouteTracker).GameMGR;
            // GenerateGrid and GetTurnPointCount are private, so both are invoked by reflection
            // with the level.
            MethodInfo generate = typeof(GameManager).GetMethod("GenerateGrid", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo count = typeof(GameManager).GetMethod("GetTurnPointCount", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int level = 1; level <= 40; level++)
            {
                generate.Invoke(m, new object[] { level });
                Assert.Equal((int)count.Invoke(m, new object[] { level }), m.TurnPoints.Count);
                Point at = m.StartPoint;
                foreach (TurnPoint card in m.TurnPoints)
                {
                    // The shape is the absolute deltas sorted small to large, so the card's
                    // direction does not matter. Example: MoveDelta (-2,1) gives [1,2].
                    int dx = Mathf.Abs(card.MoveDelta.X), dy = Mathf.Abs(card.MoveDelta.Y);
                    int[] shape = new[] { Mathf.Min(dx, dy), Mathf.Max(dx, dy) };
                    // Straight moves one step along an axis (0,1). Turn moves one diagonal step
                    // (1,1). Any other type moves (1,2).
                    int[] expected = card.TurnType == TurnType.Straight ? new[] { 0, 1 } : card.TurnType == TurnType.Turn ? new[] { 1, 1 } : new[] { 1, 2 };
                    Assert.Equal(expected, shape);
                    // Every point along the route must stay on the 0 to 4 table, and the last one
                    // must equal EndPoint.
                    at = at + card.MoveDelta;
                    Assert.InRange(at.X, 0, 4);
                    Assert.InRange(at.Y, 0, 4);
                }
                Assert.Equal(at, m.EndPoint);
                foreach (TurnPoint card in m.TurnPoints)
                {
                    // Destroys each level's cards so they do not pile up in the scene across the
                    // 40 levels.
                    Object.DestroyImmediate(card.gameObject);
                }
            }
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
