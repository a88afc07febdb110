// MathUp as a player plays it, and its sum generator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainPacket.Mid;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;
using MU = DralaTix.Game.MathUp;

namespace DralaTix.Tests
{
    public class MathUpTests
    {
        private static List<MU.Box> Boxes(MU.GameManager game)
        {
            return game.Misc.Folder_Boxes.GetComponentsInChildren<MU.Box>().ToList();
        }

        // The keypad's digit buttons, then its Apply button.
        private static void Enter(MU.GameManager game, int value)
        {
            Play.Type(game.Misc.KeyPad, value);
        }

        [Fact]
        public void Play_ARightResultScores_ALeakCostsALife_TheTimeUpEndsTheRoundAtTheNextLevel()
        {
            Play.Start();
            MU.GameManager game = Play.LoadGame<MU.HeadManager>(GameEnum.MathUp).GameMGR;
            Play.Click(game.NonAction.ShowHide_StartPanel.GetComponentsInChildren<Button>().Single(), 3.5f);
            Assert.True(game.Misc.TimeBar.enabled);

            // With one box showing, entering its result scores 50.
            Enter(game, Boxes(game).Single().Result);
            Assert.Equal(50, game.Score);
            Play.Seconds(3f);
            Enter(game, 0);
            Assert.Equal(50, game.Score);
            // A wrong entry scores nothing and costs no life.
            Assert.Equal(3, game.Lives);
            Play.Seconds(11f);
            // 11 s later a box left unanswered has leaked and cost a life.
            Assert.Equal(2, game.Lives);
            Assert.Equal(50, game.Score);

            // every box answered as it comes until the time is up: the round must still end
            while (Play.Screen<C.GameOver>() == null && Time.time < 120f)
            {
                foreach (MU.Box box in Boxes(game))
                {
                    Enter(game, box.Result);
                }
                Play.Seconds(0.1f);
            }
            Assert.NotNull(Play.Screen<C.GameOver>());
            Assert.True(game.Score > 50);
            // Keeping up with the boxes carries the player to level 2.
            Assert.Equal(2, game.Level);
            DralaTix.GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.MathUp];
            Assert.Equal(game.Score, stats.Highscore.Score);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(game.Score, PlayerPrefs.GetInt("game_local_mathup_highscore0"));
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_mathup_LastLevelPlayed"));
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_mathup_MaxLevelReached"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void SetCalculation_EveryLevelAndOperator_GivesExactDivisionsPositiveDifferencesAndNoTens()
        {
            // Play.Reset is used instead of a loaded game, so SetCalculation runs on a bare
            // GameManager.
            Play.Reset();
            UnityEngine.Random.InitState(6);
            MU.GameManager game = new GameObject("GameManager").AddComponent<MU.GameManager>();
            MethodInfo set = typeof(MU.GameManager).GetMethod("SetCalculation", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (MU.MathOperator op in Enum.GetValues(typeof(MU.MathOperator)))
            {
                for (int level = 1; level <= 100; level++)
                {
                    // Twenty draws for every operator and every level from 1 to 100.
                    for (int i = 0; i < 20; i++)
                    {
                        object[] args = { level, op, 0, 0 };
                        // The last two arguments come back through the args array, as reflection
                        // does for ref and out parameters.
                        set.Invoke(game, args);
                        int a = (int)args[2], b = (int)args[3];
                        string round = op + " L" + level + ": " + a + ", " + b;
                        // A division has two positive, different operands.
                        Assert.True(a > 0 && b > 0 && a != b || op != MU.MathOperator.Division, round);
                        Assert.True(op != MU.MathOperator.Division || a % b == 0, round);
                        Assert.True(op != MU.MathOperator.Subtraction || a - b > 0, round);
                        // For every other operator, neither operand is a multiple of 10. The check
                        // a % 10 != 0 also rules out 0, so 20 or 0 fails.
                        Assert.True(op == MU.MathOperator.Division || (a % 10 != 0 && b % 10 != 0), round);
                    }
                }
            }
        }

        // A first game: the level slider has one level (so it is not interactable); its constraint image spans no level, not NaN.
        [Fact]
        public void TheLevelSliderOfAFirstGame_HasOneLevel_AndItsConstraintImageRealOffsets()
        {
            Play.Start();
            DralaTix.Prefab.SliderText slider = Play.LoadGame<MU.HeadManager>(GameEnum.MathUp).GameMGR.NonAction.SliderText;
            Assert.False(slider.Slider.interactable);
            RectTransform constraint = slider.Image_Constraint.rectTransform;
            float width = ((RectTransform)constraint.parent).rect.width;
            // The offsets 0 and -width give the constraint image zero width at the slider's left
            // edge.
            Assert.Equal(new[] { 0f, -width }, new[] { constraint.offsetMin.x, constraint.offsetMax.x });
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
