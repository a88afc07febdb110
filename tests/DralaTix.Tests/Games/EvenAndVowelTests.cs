// EvenAndVowel as a player plays it: a top item asks "is the number even?", a bottom item "is the letter a vowel?".
using System.Linq;
using BrainPacket.Mid;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;
using EV = DralaTix.Game.EvenAndVowel;

namespace DralaTix.Tests
{
    public class EvenAndVowelTests
    {
        // Taps the button that answers the item on screen rightly (or wrongly); returns whether it was on top.
        private static bool Answer(EV.GameManager game, bool right)
        {
            // SingleOrDefault gives null when the top folder is empty and throws if it holds more
            // than one item.
            EV.Item top = game.MiscObjects.Folder_ItemTop.GetComponentsInChildren<EV.Item>().SingleOrDefault();
            // With no top item, exactly one bottom item must exist.
            EV.Item item = top ?? game.MiscObjects.Folder_ItemBot.GetComponentsInChildren<EV.Item>().Single();
            bool onTop = top != null;
            // A top item is answered Yes when even, a bottom item when it is a vowel.
            bool yes = onTop ? item.IsEven : item.IsVowel;
            Play.Click(yes == right ? game.MiscObjects.Button_Yes : game.MiscObjects.Button_No, 0.5f);
            return onTop;
        }

        [Fact]
        public void Play_RightAnswersOnTopAndBottomScoreWithTheCombo_AWrongOneResetsIt_TimeUpSubmits()
        {
            Play.Start();
            // Seeding the generator fixes the items drawn, which the test relies on to get both
            // top and bottom questions.
            Random.InitState(6);
            EV.GameManager game = Play.LoadGame<EV.HeadManager>(GameEnum.EvenAndVowel).GameMGR;
            Play.Click(game.GetComponentsInChildren<Button>().Single(b => b.name == "Button_Start"), 4f);
            Assert.True(game.IsInAction);

            // Index 0 records that a top item was asked, index 1 a bottom item.
            bool[] asked = new bool[2];
            asked[Answer(game, true) ? 0 : 1] = true;
            Assert.Equal(50, game.Score);
            asked[Answer(game, false) ? 0 : 1] = true;
            Assert.Equal(50, game.Score);
            Assert.Equal(0, (int)game.MiscObjects.ComboBonus.CurComboCount);
            for (int i = 0; i < 5; i++)
            {
                asked[Answer(game, true) ? 0 : 1] = true;
            }
            // After the reset, four right answers score 50 each and one scores 100: 50 + 200 + 100
            // = 350.
            Assert.Equal(50 + 4 * 50 + 100, game.Score);
            Assert.True(asked[0] && asked[1]);

            // 60 s of play uses up the time and brings up GameOver, which submits the 350.
            Play.Seconds(60f);
            Assert.NotNull(Play.Screen<C.GameOver>());
            DralaTix.GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.EvenAndVowel];
            Assert.Equal(350, stats.Highscore.Score);
            Assert.Equal(350, PlayerPrefs.GetInt("game_local_evenandvowel_highscore0"));
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
