// ColorMatch (code folder ColorMadness) as a player plays it, and its card generator and judge.
using System.Linq;
using BrainPacket.Mid;
using DralaTix.GameMisc;
using UnityEngine;
using Xunit;
using C = DralaTix.UI.Controller;
using CM = DralaTix.Game.ColorMadness;

namespace DralaTix.Tests
{
    public class ColorMatchTests
    {
        // The card on screen: the newest one not fading out.
        private static CM.ColorObject Card(CM.HeadManager head)
        {
            // Single throws unless exactly one card is free of the "fadeout" trigger, so every
            // answer also checks that only one card is live.
            return head.NonAction.Folder_ColorObject.GetComponentsInChildren<CM.ColorObject>()
                .Single(c => !StandIn.AnimatorTriggers(c.Animator).Contains("fadeout"));
        }

        private static void Answer(CM.HeadManager head, bool right)
        {
            CM.ColorObject card = Card(head);
            // The card matches when the word's colour and the ink colour are the same.
            bool same = card.ColorEnum_UpText == card.ColorEnum_DownObject;
            // Picks Yes or No so that the reply is right or wrong as requested.
            Play.Click(same == right ? head.MiscObjects.Button_Yes : head.MiscObjects.Button_No, 0.2f);
        }

        [Fact]
        public void Play_RightAnswersScoreWithTheCombo_AWrongOneResetsIt_TwoTimedRoundsThenGameOver()
        {
            Play.Start();
            CM.HeadManager head = Play.LoadGame<CM.HeadManager>(GameEnum.ColorMatch);
            Play.Click(head.NonAction.ShowHide_BoxStartBoxes[0].GetComponentsInChildren<UnityEngine.UI.Button>().Single(), 3f);
            Assert.True(head.MiscObjects.TimeBar.enabled);

            Answer(head, true);
            Assert.Equal(50, head.Score);
            Answer(head, false);
            Assert.Equal(50, head.Score);
            // A wrong answer scores nothing and drops the combo count to 0.
            Assert.Equal(0, (int)head.BonusScore.CurComboCount);
            for (int i = 0; i < 5; i++)
            {
                Answer(head, true);
            }
            // Of the five right answers after the reset, four are worth 50 and one is worth 100
            // with the combo: 50 + 200 + 100 = 350.
            Assert.Equal(50 + 4 * 50 + 100, head.Score);

            // After 45 s the first timed round is over. Yes is disabled, GameLevel is 2, and the
            // second start box is shown.
            Play.Seconds(45f);
            Assert.False(head.MiscObjects.Button_Yes.interactable);
            Assert.Equal(2, (int)head.GameLevel);
            ShowHide box2 = head.NonAction.ShowHide_BoxStartBoxes[1];
            Assert.True(box2.gameObject.activeSelf);
            Play.Click(box2.GetComponentsInChildren<UnityEngine.UI.Button>().Single(), 3f);
            int before = head.Score;
            Answer(head, true);
            Assert.Equal(before + 50, head.Score);

            // Another 47 s runs out the second round, which ends the game.
            Play.Seconds(47f);
            Assert.NotNull(Play.Screen<C.GameOver>());
            DralaTix.GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.ColorMatch];
            Assert.Equal(head.Score, stats.Highscore.Score);
            Assert.Equal(head.Score, PlayerPrefs.GetInt("game_local_colormatch_highscore0"));
            Assert.True(PlayerPrefs.HasKey("game_local_colormatch_none"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Constructor_DrawsTheNamedAndInkColours_HalfTheCardsMatch_AndIsCorrectJudgesYesByTheMatch()
        {
            Play.Start();
            CM.HeadManager head = Play.LoadGame<CM.HeadManager>(GameEnum.ColorMatch);
            // Seeding Unity's random generator makes the 400 drawn cards the same on every run.
            Random.InitState(6);
            int same = 0;
            for (int i = 0; i < 400; i++)
            {
                // Cards alternate between level 1 and level 2.
                int level = 1 + i % 2;
                CM.ColorObject card = head.Prefab_ColorObj.InstantiateUI<CM.ColorObject>(head.NonAction.Folder_ColorObject);
                card.Constructor(head, level);
                bool match = card.ColorEnum_UpText == card.ColorEnum_DownObject;
                same += match ? 1 : 0;
                Assert.Equal(card.ColorEnum_UpText.ToString(), card.Text_Up.text);
                Assert.Equal(head.ColorDataDic[card.ColorEnum_DownObject], card.Text_Down.color);
                // At level 1 the word is always drawn in white; level 2 is not checked here.
                Assert.True(level == 2 || card.Text_Up.color == Color.white);
                Assert.Equal(match, card.IsCorrect(true));
                Assert.Equal(!match, card.IsCorrect(false));
            }
            // 160 to 240 out of 400 cards is 40 % to 60 %, about half matching.
            Assert.InRange(same, 160, 240);
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
