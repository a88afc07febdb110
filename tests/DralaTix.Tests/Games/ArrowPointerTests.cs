// ArrowPointer as a player plays it: swipe the way the middle arrow points, whatever way the others point.
using System.Collections.Generic;
using System.Linq;
using BrainPacket.Mid;
using DralaTix.Misc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;
using AP = DralaTix.Game.ArrowPointer;

namespace DralaTix.Tests
{
    /// <summary>
    /// Each test starts the app afresh and plays the first game through touches fed by StandIn,
    /// with Play.Seconds moving time on.
    /// </summary>
    public class ArrowPointerTests
    {
        private static AP.GameManager Start()
        {
            Play.Start();
            AP.GameManager game = Play.LoadGame<AP.HeadManager>(GameEnum.ArrowPointer).GameMGR;
            // The single button on the first game's start panel starts it; 3.5 s pass before the
            // first arrow is answered.
            Play.Click(game.NonActionObjects.StartPanel_Game1.GetComponentsInChildren<Button>().Single(), 3.5f);
            return game;
        }

        // A finger put on the Swiper and moved 200 px that way within a frame.
        private static void SwipeTo(AP.GameManager game, Vector2 way)
        {
            Vector2 from = new Vector2(540f, 960f);
            // A Began touch has to be present when the pointer goes down, since the last test
            // shows that a pointer down with only a Moved touch starts no swipe.
            StandIn.SetTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began });
            StandIn.PointerDown(game.MiscObjects.Swiper.gameObject, from);
            StandIn.SetTouches(new Touch { fingerId = 0, position = from + way * 200f, phase = TouchPhase.Moved });
            Play.Seconds(0.05f);
            // Clearing the touches lifts the finger; the 0.2 s let the swipe be judged before the
            // next one.
            StandIn.SetTouches();
            Play.Seconds(0.2f);
        }

        private static readonly Vector2 Up = new Vector2(0f, 1f), Down = new Vector2(0f, -1f), Left = new Vector2(-1f, 0f), Right = new Vector2(1f, 0f);

        private static Vector2 Way(Direction d)
        {
            // Any direction other than Up, Down or Left gives Right.
            return d == Direction.Up ? Up : d == Direction.Down ? Down : d == Direction.Left ? Left : Right;
        }

        [Fact]
        public void Play_TheRightSwipeScores_AWrongOneBreaksTheCombo_TimeUpLeadsToGame2_ItsTimeUpSubmits()
        {
            AP.GameManager game = Start();
            Assert.True(game.MiscObjects.Timebar.enabled);

            SwipeTo(game, Way(game.CurArrowObject.Direction));
            Assert.Equal(50, game.Score);
            // The opposite way scores nothing and resets the combo count to 0.
            SwipeTo(game, Way(game.CurArrowObject.Direction) * -1f);
            Assert.Equal(50, game.Score);
            Assert.Equal(0, (int)game.ComboBonus.CurComboCount);

            // time up in the first game: the second one's start panel, not the end
            Play.Seconds(62f);
            // After 62 s the first game's time is up: CurGameIndex is 1 and the second game's
            // start panel waits, with no game-over screen.
            Assert.Null(Play.Screen<C.GameOver>());
            Assert.Equal(1, game.CurGameIndex);
            Play.Click(game.NonActionObjects.StartPanel_Game2.GetComponentsInChildren<Button>().Single(), 3.5f);
            SwipeTo(game, Way(game.CurArrowObject.Direction));
            Assert.Equal(100, game.Score);

            // The second game's time up ends the run and submits the 100 carried over from both
            // games as the highscore.
            Play.Seconds(62f);
            Assert.NotNull(Play.Screen<C.GameOver>());
            DralaTix.GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.ArrowPointer];
            Assert.Equal(100, stats.Highscore.Score);
            Assert.Equal(100, PlayerPrefs.GetInt("game_local_arrowpointer_highscore0"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Swipe_TheWayTheMiddleArrowIsTurned_AlwaysScores_InAllFourWays_WithABonusEveryFourth()
        {
            AP.GameManager game = Start();
            Dictionary<int, Vector2> ways = new Dictionary<int, Vector2> { { 0, Right }, { 90, Up }, { 180, Left }, { 270, Down } };
            HashSet<Vector2> seen = new HashSet<Vector2>();
            int score = 0;
            for (int i = 1; i <= 16; i++)
            {
                // The way is read from the middle arrow's rotation, rounded and taken mod 360 so
                // that 0, 90, 180 and 270 map to right, up, left and down.
                Vector2 way = ways[Mathf.RoundToInt(game.CurArrowObject.Arrows[2].eulerAngles.z) % 360];
                seen.Add(way);
                SwipeTo(game, way);
                // Each swipe adds 50 plus 50 per completed four (integer i / 4): +50 for swipes 1
                // to 3, +100 for 4 to 7, +150 for 8 to 11, +200 for 12 to 15 and +250 for the
                // 16th, 2200 in all.
                score += 50 + 50 * (i / 4);
                Assert.Equal(score, game.Score);
            }
            // All four ways came up among the sixteen arrows.
            Assert.Equal(4, seen.Count);
            Assert.Empty(StandIn.Exceptions);
        }

        // The second finger, put down after the first one lifted, is the only touch (fingerId 1 at index 0); a pointer down
        // with no touch beginning starts no swipe.
        [Fact]
        public void Swipe_WithTheSecondFinger_Scores_AndAPointerDownWithoutANewTouch_StartsNone()
        {
            AP.GameManager game = Start();
            Vector2 from = new Vector2(540f, 960f);
            StandIn.SetTouches(new Touch { fingerId = 1, position = from, phase = TouchPhase.Began });
            StandIn.PointerDown(game.MiscObjects.Swiper.gameObject, from);
            StandIn.SetTouches(new Touch { fingerId = 1, position = from + Way(game.CurArrowObject.Direction) * 200f, phase = TouchPhase.Moved });
            Play.Seconds(0.05f);
            StandIn.SetTouches();
            Play.Seconds(0.2f);
            Assert.Equal(50, game.Score);

            // A Moved touch with no Began phase, then a pointer down: no swipe starts and the
            // score stays 50.
            StandIn.SetTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Moved });
            StandIn.PointerDown(game.MiscObjects.Swiper.gameObject, from);
            Play.Seconds(0.2f);
            StandIn.SetTouches();
            Assert.Equal(50, game.Score);
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
