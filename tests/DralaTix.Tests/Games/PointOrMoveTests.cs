// PointOrMove: swipe (arrow keys) where the arrows move or where they point, as the focus says; played through the main scene.
using System.Linq;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.Game.PointOrMove;
using DralaTix.Misc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;

namespace DralaTix.Tests
{
    public class PointOrMoveTests
    {
        /// <summary>
        /// Indexed as Keys[(int)direction], so this order has to follow the values of Direction.
        /// </summary>
        private static readonly KeyCode[] Keys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };

        private static T Field<T>(GameManager m, string name)
        {
            return (T)typeof(GameManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m);
        }

        // The right swipe of the round the game dealt: the arrows' move direction under Moving focus, else their point direction.
        private static Direction Right(GameManager m)
        {
            return Field<Focus>(m, "curFocus") == Focus.Moving ? Field<Direction>(m, "curMoveDir") : Field<Direction>(m, "curPointDir");
        }

        private static GameManager StartGame()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.PointOrMove).GameMGR;
            // 4 s covers the countdown, so the time bar is running on return.
            Play.Click(m.GetComponentsInChildren<Button>().First(b => b.name == "Button_Start"), 4f);
            Assert.True(m.enabled && m.MiscObjects.TimeBar.enabled);
            return m;
        }

        [Fact]
        public void Play_RightSwipeScoresAndCombos_WrongResetsCombo_TimeUpSubmitsAndOpensGameOver()
        {
            GameManager m = StartGame();
            StandIn.PressKey(Keys[(int)Right(m)]);
            Play.Seconds(0.2f);
            Assert.Equal(50, m.Score);
            Assert.Equal(1, m.GoodActions);
            // One good swipe fills a quarter of the combo bar.
            Assert.Equal(0.25f, m.MiscObjects.BonusUI.Bar_Combo.Fill.anchorMax.x);

            // Adding 1 mod 4 always gives a key other than the right one.
            StandIn.PressKey(Keys[((int)Right(m) + 1) % 4]);
            Play.Seconds(0.2f);
            Assert.Equal(50, m.Score);
            Assert.Equal(1, m.BadActions);
            Assert.Equal(0f, m.MiscObjects.BonusUI.Bar_Combo.Fill.anchorMax.x);

            // 62 s runs past the 60 s round, so the time is surely up.
            Play.Seconds(62f);
            Assert.False(m.enabled);
            Assert.Equal(50, Play.Core.GameStatMGR.GameStats[GameEnum.PointOrMove].Highscore.Score);
            Assert.Equal(50, PlayerPrefs.GetInt("game_local_pointormove_highscore0"));
            // The default of -1 shows that the key was actually written as 0.
            Assert.Equal(0, PlayerPrefs.GetInt("game_local_pointormove_none", -1));
            Assert.NotNull(Play.Screen<C.GameOver>());
            Assert.Empty(StandIn.Exceptions);
        }

        // After each swipe the focus flips about 4 times in 10, and then the arrows point where they move; otherwise
        // they move one way and point another. Every arrow on screen takes the new directions; the focus panel shows the focus.
        [Fact]
        public void Swipe_DealsTheNextRound_FlipsFocusAboutFourInTen_AndAllArrowsFollow_ThePanelShowsTheFocus()
        {
            GameManager m = StartGame();
            // Seeded after the start, so the run of swipes deals the same rounds each time.
            UnityEngine.Random.InitState(4);
            int flips = 0;
            for (int i = 0; i < 80; i++)
            {
                Focus focus = Field<Focus>(m, "curFocus");
                // Swipe is called directly, with i % 4 cycling all four directions, so both right
                // and wrong swipes deal a new round.
                m.Swipe((Direction)(i % 4));
                Direction move = Field<Direction>(m, "curMoveDir");
                Direction point = Field<Direction>(m, "curPointDir");
                bool flipped = Field<Focus>(m, "curFocus") != focus;
                flips += flipped ? 1 : 0;
                Assert.Equal(flipped, move == point);
                Assert.All(m.NonActionsObject.ArrowObjectParent.GetComponentsInChildren<Arrow>(), a => Assert.True(a.MoveDirection == move && a.PointDirection == point));
                Assert.Equal(Field<Focus>(m, "curFocus") == Focus.Moving, m.MiscObjects.FocusPanel.Image_Moving.gameObject.activeSelf);
                Assert.Equal(Field<Focus>(m, "curFocus") == Focus.Pointing, m.MiscObjects.FocusPanel.Image_Pointing.gameObject.activeSelf);
                Play.Seconds(0.1f);
            }
            // Four in ten over 80 swipes is 32; 18–46 leaves room for chance.
            Assert.InRange(flips, 18, 46);
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
