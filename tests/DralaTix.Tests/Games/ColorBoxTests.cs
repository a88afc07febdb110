// ColorBox played through the main scene: the boxes clicked in the shown colour order, a box of another colour, eleven rounds
// to GameOver; and the round's colours at every level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.Game.ColorBox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using V = DralaTix.UI.View;

namespace DralaTix.Tests.Games
{
    public class ColorBoxTests
    {
        /// <summary>
        /// Reads the private instance field canClick by reflection, so it reports the game's own
        /// input lock rather than anything visible on screen.
        /// </summary>
        private static bool CanClick(GameManager m)
        {
            return (bool)typeof(GameManager).GetField("canClick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
        }

        /// <summary>
        /// Advances game time in 0.1 s steps until done() holds or maxSeconds have passed, then
        /// asserts it; with the default of 10 this allows about 100 steps before the test fails.
        /// </summary>
        private static void Until(Func<bool> done, float maxSeconds = 10f)
        {
            for (float t = 0f; !done() && t < maxSeconds; t += 0.1f)
            {
                Play.Seconds(0.1f);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Queried afresh on every call, so the list always reflects the boxes now under
        /// ButtonGrid, including any rebuilt for a new round.
        /// </summary>
        private static List<ButtonBox> Boxes(GameManager m)
        {
            return m.MiscObjects.ButtonGrid.GetComponentsInChildren<ButtonBox>().ToList();
        }

        [Fact]
        public void Play_BoxesInTheShownOrder_ScoreAndLevelUp_OtherColourLevelDown_SpaceStartsNoSecondGame_ElevenRoundsToGameOver()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.ColorBox).GameMGR;
            Play.Click(m.transform.Find("Button_Start").GetComponent<Button>(), 0f);
            Until(() => CanClick(m));
            Assert.Equal(1, m.Level);
            // Right after the start no box is revealing its colour yet.
            Assert.True(Boxes(m).All(b => !b.IsShowingColor));

            // Iterates a snapshot of the answer, so whatever the clicks do to ColorsAnswer cannot
            // disturb the loop.
            foreach (ColorEnum color in m.ColorsAnswer.ToList())
            {
                // Takes the first box of the wanted colour that is not yet showing, so each box of
                // a repeated colour is clicked exactly once.
                StandIn.Click(Boxes(m).First(b => b.ColorE == color && !b.IsShowingColor).gameObject);
            }
            // Level 1 asks for 3 colours: 3 × 50 = 150, plus 50 × (3 / 2), which is 50 × 1 by
            // integer division, giving 200.
            Assert.Equal(3 * 50 + 50 * (3 / 2), m.Score);

            // Rounds 2 to 11 are each lost on purpose. Round 2 opens at level 2 after the win, and
            // every later round opens at level 1.
            for (int round = 2; round <= 11; round++)
            {
                Until(() => CanClick(m));
                Assert.Equal(round == 2 ? 2 : 1, m.Level);
                if (round == 2)
                {
                    // Space (the start's key) in a running game starts nothing
                    StandIn.PressKey(KeyCode.Space);
                    Play.Seconds(3f);
                    // Round 2 of eleven leaves 9 rounds to come.
                    Assert.Equal(9, m.GamesBack);
                    // Level 2 still has its 2 + 2 = 4 boxes, so the key press built no new round.
                    Assert.Equal(4, Boxes(m).Count);
                    Assert.True(CanClick(m));
                }
                // The first box whose colour differs from the first answer colour is a wrong first
                // pick.
                StandIn.Click(Boxes(m).First(b => b.ColorE != m.ColorsAnswer[0]).gameObject);
                // A wrong pick locks input and reveals every box's colour.
                Assert.False(CanClick(m));
                Assert.True(Boxes(m).All(b => b.IsShowingColor));
                // Waits 1.6 s for the reveal to pass and the next round to open a level lower.
                Play.Seconds(1.6f);
                Assert.Equal(1, m.Level);
            }
            Until(() => Play.View<V.GameOver>() != null);

            // Lost rounds add nothing, so the score stays at the first round's 200.
            Assert.Equal(200, m.Score);
            GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.ColorBox];
            Assert.Equal(200, stats.Highscore.Score);
            // The stats and the PlayerPrefs keys both record the last level played (1) and the
            // highest level reached (2).
            Assert.Equal(1, stats.CustomGameData["LastLevelPlayed"]);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_colorbox_MaxLevelReached"));
            Assert.Equal(1, PlayerPrefs.GetInt("game_local_colorbox_LastLevelPlayed"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Round_EveryLevel_ColoursBalanced_ButtonsHoldTheAnswerColours_TheFirst24Shown()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.ColorBox).GameMGR;
            MethodInfo startLevel = typeof(GameManager).GetMethod("Coro_StartLevel", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo destroy = typeof(GameManager).GetMethod("DestroyCollection", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int level = 1; level <= 23; level++)
            {
                m.Level = level;
                // StartCoroutine runs the coroutine up to its first yield at once, so the answer
                // list and the boxes already exist for the asserts that follow.
                m.StartCoroutine((IEnumerator)startLevel.Invoke(m, null));
                // The answer holds two more colours than the level number: level 1 gives 3 and
                // level 23 gives 25.
                int n = 2 + level;
                Assert.Equal(n, m.ColorsAnswer.Count);
                // Each colour appears between floor(n/3) and ceil(n/3) times. For n = 25 that is 8
                // to 9 times; for n = 4 it is 1 to 2 times.
                Assert.All(m.ColorsInThisLevel, c => Assert.InRange(m.ColorsAnswer.Count(a => a == c), n / 3, (n + 2) / 3));
                // Sorting both sides compares the box colours and the answer as multisets,
                // ignoring their order.
                Assert.Equal(m.ColorsAnswer.OrderBy(c => c), Boxes(m).Select(b => b.ColorE).OrderBy(c => c));
                if (level == 23)
                {
                    Until(() => CanClick(m));
                    // At level 23 the answer has 25 colours, but the view grid holds only 24 boxes
                    // once input opens.
                    Assert.Equal(24, m.MiscObjects.ViewGrid.GetComponentsInChildren<ViewBox>().Length);
                }
                // Stops the round, clears its objects, and waits 0.3 s so the destroyed boxes are
                // gone before the next level is built.
                m.StopAllCoroutines();
                destroy.Invoke(m, null);
                Play.Seconds(0.3f);
            }
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
