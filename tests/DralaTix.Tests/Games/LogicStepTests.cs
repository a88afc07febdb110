// LogicStep as a player plays it: seven ladders, each missing its last numbers, typed on the keypad.
using System.Linq;
using BrainPacket.Mid;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;
using LS = DralaTix.Game.LogicStep;

namespace DralaTix.Tests
{
    public class LogicStepTests
    {
        private static LS.GameManager Start()
        {
            Play.Start();
            LS.GameManager game = Play.LoadGame<LS.HeadManager>(GameEnum.LogicStep).GameMGR;
            Play.Click(game.NonAction.ShowHide_StartPanel.GetComponentsInChildren<Button>().Single(), 4f);
            return game;
        }

        // The keypad's sign and digit buttons, then Apply.
        private static void Enter(LS.GameManager game, int value)
        {
            Play.Type(game.MiscObjects.Keypad, value);
            Play.Seconds(0.1f);
        }

        // The numbers the ladder hides, as it generated them.
        private static int Hidden(LS.GameManager game, int index)
        {
            LS.Ladder ladder = game.Ladder;
            // The hidden numbers are the last ItemDifferTypeCount entries. With 6 items and 2
            // hidden, index 0 reads ItemNumbers[4].
            return ladder.ItemNumbers[ladder.Items.Count - ladder.ItemDifferTypeCount + index];
        }

        private static void Solve(LS.GameManager game)
        {
            for (int i = 0; i < game.Ladder.ItemDifferTypeCount; i++)
            {
                Enter(game, Hidden(game, i));
            }
            // Waits 1.5 s for the solved ladder to be scored.
            Play.Seconds(1.5f);
        }

        private static void Continue(LS.GameManager game)
        {
            Play.Click(game.MiscObjects.RectT_InvContinueImage.GetComponent<Button>(), 2f);
        }

        [Fact]
        public void Play_ASolvedLadderScores_AWrongNumberCostsTime_ALostOneCountsDown_ThreeNetWinsLevelUp_SevenLaddersEnd()
        {
            LS.GameManager game = Start();
            Assert.True(game.MiscObjects.Keypad.Activated);
            float time = game.MiscObjects.TimeBar.CurTime;
            // One above the first hidden number is wrong.
            Enter(game, Hidden(game, 0) + 1);
            Play.Seconds(0.4f);
            Assert.Equal(0, game.Score);
            // A wrong number takes about 10 s off the clock. The 0.5 s band covers the 0.1 s and
            // 0.4 s waits already played.
            Assert.InRange(game.MiscObjects.TimeBar.CurTime, time - 10.5f, time - 9.5f);
            Solve(game);
            // The first ladder is worth 1000 at level 1.
            Assert.Equal(1000, game.Score);
            Continue(game);

            // 50 s with nothing entered loses the ladder: the continue image appears and nothing
            // is scored.
            Play.Seconds(50f);
            Assert.True(game.MiscObjects.RectT_InvContinueImage.gameObject.activeSelf);
            Assert.Equal(1000, game.Score);
            Continue(game);
            for (int ladder = 3; ladder <= 7; ladder++)
            {
                // Net wins run 1, 0, 1, 2, 3 over ladders 1 to 5, so level 2 begins at ladder 6.
                Assert.Equal(ladder <= 5 ? 1 : 2, game.Level);
                Assert.Equal(7 - ladder, game.GamesLeft);
                Solve(game);
                Continue(game);
            }
            // Ladders 1, 3, 4 and 5 score 1000 at level 1, ladders 6 and 7 score 2000 at level 2:
            // 8000 in all.
            Assert.Equal(1000 + 3 * 1000 + 2 * 2000, game.Score);
            Assert.NotNull(Play.Screen<C.GameOver>());
            DralaTix.GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.LogicStep];
            Assert.Equal(8000, stats.Highscore.Score);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(8000, PlayerPrefs.GetInt("game_local_logicstep_highscore0"));
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_logicstep_LastLevelPlayed"));
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_logicstep_MaxLevelReached"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void SolvedLadders_AtEveryLevel_ShowStepsThatLeadFromEachNumberToTheNext()
        {
            Random.InitState(6);
            LS.GameManager game = Start();
            LS.MathOperatorSprites sprites = game.MathOperatorSprites;
            for (int level = 1; level <= 6; level++)
            {
                Solve(game);
                LS.Ladder ladder = game.Ladder;
                // Each neighbouring pair of numbers has one step between them.
                Assert.Equal(ladder.Items.Count - 1, ladder.DifferItems.Count);
                for (int n = 0; n < ladder.DifferItems.Count; n++)
                {
                    LS.DifferItem step = ladder.DifferItems[n];
                    // A step's number is read from its text and its operation from its operator
                    // sprite.
                    int a = ladder.Items[n].Value.Value, b = ladder.Items[n + 1].Value.Value, k = int.Parse(step.Text.text);
                    Sprite op = step.Image_Operator.sprite;
                    // Applies the step: a = 12, divided by k = 4, gives 3. Division also needs a %
                    // k == 0, so no step may round.
                    int expected = op == sprites.Addition ? a + k : op == sprites.Subtraction ? a - k : op == sprites.Multiply ? a * k : a / k;
                    Assert.True(expected == b && (op != sprites.Division || a % k == 0), "L" + level + ": " + a + " " + op.name + " " + k + " -> " + b);
                }
                // Raises Level before Continue moves on to the next ladder.
                game.Level = level + 1;
                Continue(game);
            }
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
