// ShapeProcess and SpatialProcess (one code, two scenes): "is this card the same as the one before?", played through the main scene.
using System.Linq;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.Game.ShapeProcess;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;

namespace DralaTix.Tests
{
    public class ShapeProcessTests
    {
        /// <summary>
        /// Reads a private instance field of GameManager by name; a misspelt name makes GetField
        /// return null so GetValue throws NullReferenceException, and a wrong T fails at the cast.
        /// </summary>
        private static T Field<T>(GameManager m, string name)
        {
            return (T)typeof(GameManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m);
        }

        // The card shown repeats the one before (read from the round the game dealt).
        private static bool IsRepeat(GameManager m)
        {
            return Field<int>(m, "prevCardIndex") == Field<Card>(m, "curCard").cardIndex;
        }

        /// <summary>
        /// First throws InvalidOperationException when no child Button has that GameObject name, so
        /// a renamed button fails here rather than at an assert.
        /// </summary>
        private static Button Button(GameManager m, string name)
        {
            return m.GetComponentsInChildren<Button>().First(b => b.name == name);
        }

        [Theory]
        [InlineData(GameEnum.ShapeProcess)]
        [InlineData(GameEnum.SpatialProcess)]
        public void Play_RightAnswerScoresAndCombos_WrongResetsCombo_TimeUpSubmitsAndOpensGameOver(GameEnum game)
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(game).GameMGR;
            // The 4 seconds after Start let the opening run; by then the time bar runs and a card
            // is dealt.
            Play.Click(Button(m, "Button_Start"), 4f);
            Assert.True(m.MiscObjects.TimeBar.enabled);
            Assert.Equal(game == GameEnum.SpatialProcess, Field<Card>(m, "curCard") is SpatialCard);

            // Yes for a repeat and No otherwise is the right answer: it scores 50 and starts a
            // combo of 1.
            Play.Click(Button(m, IsRepeat(m) ? "Button_Yes" : "Button_No"), 0.2f);
            Assert.Equal(50, m.Score);
            Assert.Equal(1, (int)m.bonusScore.CurComboCount);

            // The opposite button is the wrong answer, so the score holds at 50 and the combo
            // count falls back to 0.
            Play.Click(Button(m, IsRepeat(m) ? "Button_No" : "Button_Yes"), 0.2f);
            Assert.Equal(50, m.Score);
            Assert.Equal(0, (int)m.bonusScore.CurComboCount);

            // Waiting 62 seconds lets the round time run out; the game then ends by itself, keeps
            // 50 as highscore and opens GameOver.
            Play.Seconds(62f);
            Assert.Equal(50, Play.Core.GameStatMGR.GameStats[game].Highscore.Score);
            // Local keys read game_local_<game in lower case>_<name>, for example
            // game_local_shapeprocess_highscore0.
            string pp = "game_local_" + game.ToString().ToLower() + "_";
            Assert.Equal(50, PlayerPrefs.GetInt(pp + "highscore0"));
            // GetInt returns the -1 default only for an absent key, so this expects a stored
            // ..._none entry holding 0.
            Assert.Equal(0, PlayerPrefs.GetInt(pp + "none", -1));
            Assert.NotNull(Play.Screen<C.GameOver>());
            Assert.Empty(StandIn.Exceptions);
        }

        // The next card repeats the one before about half the time, and is always one of the scene's card kinds.
        [Fact]
        public void Deal_RepeatsAboutHalfTheTime_WithinTheCardKinds()
        {
            foreach (GameEnum game in new[] { GameEnum.ShapeProcess, GameEnum.SpatialProcess })
            {
                Play.Start();
                HeadManager head = Play.LoadGame<HeadManager>(game);
                GameManager m = head.GameMGR;
                // ProcessNextCard is private, so it is reached by reflection; each call deals one
                // new card into curCard.
                MethodInfo next = typeof(GameManager).GetMethod("ProcessNextCard", BindingFlags.Instance | BindingFlags.NonPublic);
                // ShapeProcess has one card kind per sprite in Sprite_Shapes and SpatialProcess
                // has three, so valid indexes run from 0 to kinds - 1.
                int kinds = game == GameEnum.ShapeProcess ? head.Sprite_Shapes.Length : 3;
                int repeats = 0;
                // A fixed seed makes the 400 deals the same on each run.
                UnityEngine.Random.InitState(4);
                // This first deal is not counted, so every counted card has a card before it to
                // compare with.
                next.Invoke(m, null);
                for (int i = 0; i < 400; i++)
                {
                    next.Invoke(m, null);
                    int card = Field<Card>(m, "curCard").cardIndex;
                    Assert.InRange(card, 0, kinds - 1);
                    repeats += IsRepeat(m) ? 1 : 0;
                }
                // 160 to 240 of 400 deals is 40% to 60%, the band taken as about half.
                Assert.InRange(repeats, 160, 240);
                Assert.Empty(StandIn.Exceptions);
            }
        }
    }
}
