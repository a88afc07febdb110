// AlphabetSort: tap the gap among four sorted letters where the shown letter belongs; played through the main scene.
using System.Linq;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.Game.AlphabetSort;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;

namespace DralaTix.Tests
{
    public class AlphabetSortTests
    {
        /// <summary>
        /// Loads AlphabetSort and clicks level 1 on the first level selector; the returned manager
        /// still waits for Ready.
        /// </summary>
        private static GameManager StartLevel1()
        {
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.AlphabetSort).GameMGR;
            Play.Click(m.GetComponentsInChildren<SelectLevel>()[0].Button_Level1);
            return m;
        }

        // Ready, the 3-2-1 countdown, the first letter and its four letters.
        private static void Ready(GameManager m)
        {
            // The 3.8 s wait covers the three-second countdown, with room for the first letter to
            // appear.
            Play.Click(m.MiscRef.Button_Ready.GetComponent<Button>(), 3.8f);
        }

        // The right gap is the count of the four letters shown before the shown letter.
        private static void Answer(GameManager m, bool right)
        {
            char letter = m.CurChar.Text.text[0];
            // Four letters leave five gaps, 0 to 4. With B D F H shown and E asked, the gap is 2.
            int gap = m.ActionButtons.Texts.Count(t => t.text[0] < letter);
            // A wrong click takes the next gap, wrapping 4 to 0. It never equals the right gap and
            // stays within the five buttons.
            Play.Click(m.ActionButtons.Buttons[right ? gap : (gap + 1) % 5], 0.6f);
        }

        /// <summary>
        /// Wins mixes from..3 of level 1's four. Each mix after the first needs 2 s and Ready
        /// first, and the last 4 s bring up GameOver.
        /// </summary>
        private static void WinMixes(GameManager m, int from)
        {
            for (int mix = from; mix < 4; mix++)
            {
                if (mix > from)
                {
                    Play.Seconds(2f);
                    Ready(m);
                }
                // From a fresh mix, OrgStrikesBack right answers in a row empty the strike bar and
                // win the mix.
                for (int i = 0; i < GameManager.OrgStrikesBack; i++)
                {
                    Answer(m, true);
                }
            }
            Play.Seconds(4f);
        }

        [Fact]
        public void Play_Level1_RightAndWrongGaps_WinningAllMixesUnlocksLevel2_ALostGameKeepsIt()
        {
            Play.Start();
            GameManager m = StartLevel1();
            Assert.False(m.StartPanelMisc.Button_Level2.enabled);
            Ready(m);
            Answer(m, true);
            // A right answer scores 50 and takes one off the strike bar, to 11.
            Assert.Equal(50, m.Score);
            Assert.Equal(11f, m.MiscRef.StrikeBar.CurValue);
            // A wrong one takes the score back to 0 and adds one to the bar. WinMixes then starts
            // from the bar the mix began with.
            Answer(m, false);
            Assert.Equal(0, m.Score);
            Assert.Equal(12f, m.MiscRef.StrikeBar.CurValue);
            WinMixes(m, 0);

            // Every mix of level 1 won: level 2 is unlocked.
            DralaTix.GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.AlphabetSort];
            // Each won mix is worth 600, so 4 × 600 = 2400; the later game's three won mixes make
            // 1800.
            Assert.Equal(2400, stats.Highscore.Score);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(2400, PlayerPrefs.GetInt("game_local_alphabetsort_highscore0"));
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_alphabetsort_MaxLevelReached"));
            Assert.NotNull(Play.Screen<C.GameOver>());

            // A game lost on time (first mix) keeps the level unlocked.
            m = StartLevel1();
            // The saved MaxLevelReached of 2 opens level 2's button on the next start, but not
            // level 3's.
            Assert.True(m.StartPanelMisc.Button_Level2.enabled);
            Assert.False(m.StartPanelMisc.Button_Level3.enabled);
            Ready(m);
            // 32 s with no answer runs the first mix's clock out, and the next Ready starts mix 1.
            Play.Seconds(32f);
            Assert.False(m.DidWinAll);
            Ready(m);
            WinMixes(m, 1);
            // 1800 sorts below the 2400 already kept, so it is the second highscore.
            Assert.Equal(1800, stats.Highscores[1].Score);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_alphabetsort_MaxLevelReached"));
            Assert.NotNull(Play.Screen<C.GameOver>());
            Assert.Empty(StandIn.Exceptions);
        }

        // Time up in level 1's last mix, or in any mix of level 2, unlocks no next level, whatever mixes were won.
        [Fact]
        public void Play_TimeUpInLevel1sLastMix_OrInALevel2Mix_UnlocksNothing()
        {
            Play.Start();
            GameManager m = StartLevel1();
            Ready(m);
            for (int mix = 0; mix < 4; mix++)
            {
                if (mix > 0)
                {
                    Play.Seconds(2f);
                    Ready(m);
                }
                // mix < 3 leaves the last mix unanswered, so its clock runs out.
                for (int i = 0; mix < 3 && i < GameManager.OrgStrikesBack; i++)
                {
                    Answer(m, true);
                }
            }
            // This is 32 s for that clock plus 4 s for GameOver to show.
            Play.Seconds(32f + 4f);
            Assert.False(m.DidWinAll);
            DralaTix.GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.AlphabetSort];
            Assert.Equal(1, stats.CustomGameData["MaxLevelReached"]);
            Assert.NotNull(Play.Screen<C.GameOver>());

            // A fresh start with level 2 saved as reached, set before loading so the game reads
            // it.
            Play.Start();
            Play.SeedStats(GameEnum.AlphabetSort, 0, 0, "");
            PlayerPrefs.SetInt("game_local_alphabetsort_MaxLevelReached", 2);
            m = Play.LoadGame<HeadManager>(GameEnum.AlphabetSort).GameMGR;
            stats = Play.Core.GameStatMGR.GameStats[GameEnum.AlphabetSort];
            Play.Click(m.GetComponentsInChildren<SelectLevel>()[0].Button_Level2);
            Ready(m);
            // Level 2's first mix times out and its other two are then won, yet MaxLevelReached
            // stays at 2.
            Play.Seconds(32f);
            for (int mix = 1; mix < 3; mix++)
            {
                Ready(m);
                for (int i = 0; i < GameManager.OrgStrikesBack; i++)
                {
                    Answer(m, true);
                }
                Play.Seconds(1f);
            }
            Play.Seconds(4f);
            Assert.False(m.DidWinAll);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.NotNull(Play.Screen<C.GameOver>());
            Assert.Empty(StandIn.Exceptions);
        }

        // The help line for a range of one letter, the focused one (as the last letter, Z): that letter in the focus colour, no highlight, 26 letters.
        [Fact]
        public void HelpLetters_OneLetterRangeThatIsTheFocus_ShowsItFocused_NothingHighlighted()
        {
            Play.Start();
            HelpLetters help = Play.LoadGame<HeadManager>(GameEnum.AlphabetSort).GameMGR.HelpLetters;
            // One-letter ranges at the start, middle and end of the alphabet.
            foreach (string range in new[] { "AAA", "MMM", "ZZZ" })
            {
                help.UpdateTextColorsFormatting(range);
                string text = help.Text.text;
                Assert.Contains("<" + help.ColorTag_Focused + ">" + range[0] + "</color>", text);
                Assert.DoesNotContain(help.ColorTag_Highlight, text);
                // With the colour tags and line breaks stripped, exactly the 26 letters remain.
                Assert.Equal(26, System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>|\\n", "").Length);
            }
        }

        // Turning the screen to landscape and back lays the action buttons out for each: landscape, then portrait again.
        [Fact]
        public void Screen_TurnedToLandscapeAndBack_TheLayoutFollows()
        {
            Play.Start();
            GameManager m = StartLevel1();
            RectTransform buttons = (RectTransform)m.ActionButtons.transform;
            MultiLayout layout = m.HeadMGR.GetComponentsInChildren<MultiLayoutSetter>().Single().MultiLayout;
            foreach (string turn in new[] { "landscape_normal", "portrait_normal", "landscape_normal" })
            {
                // Each name maps to an orientation; the sequence switches both ways.
                Screen.orientation = turn.StartsWith("landscape") ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
                // The 0.1 s wait lets the layout setter apply the new preset.
                Play.Seconds(0.1f);
                // The buttons' anchors must match the first preset of the layout with that name.
                Assert.Equal(layout.Layouts.Single(l => l.Name == turn).Presets[0].anchorMin, buttons.anchorMin);
            }
            Assert.Empty(StandIn.Exceptions);
        }

        // Each level's letter table (level 1: four mixes AG HN OU VZ, level 2: AN HU OZ, master: AZ without its ends for the
        // shown letter): four distinct sorted letters and the shown letter all in the mix's range, the shown one not among
        // them, and the game's right gap is where it sorts in.
        [Fact]
        public void Deal_KeepsEachMixsLetterRange_AndTheRightGapIsWhereTheLetterSortsIn()
        {
            Play.Reset();
            // A fixed seed makes the 100 deals per mix the same on every run.
            UnityEngine.Random.InitState(4);
            // A bare manager with no scene, so SetNewRandomChars is driven on its own.
            GameManager m = new GameObject("GameManager").AddComponent<GameManager>();
            BindingFlags hidden = BindingFlags.Instance | BindingFlags.NonPublic;
            // Level 3 lists BY: its shown letter stays within B..Y, while its four letters may
            // span A..Z.
            string[][] ranges = { new[] { "AG", "HN", "OU", "VZ" }, new[] { "AN", "HU", "OZ" }, new[] { "BY" } };
            for (int level = 1; level <= 3; level++)
            {
                for (int mix = 0; mix < ranges[level - 1].Length; mix++)
                {
                    m.Level = level;
                    // mixLevel is private and an IntSecure, so it is set by reflection after
                    // converting the int.
                    typeof(GameManager).GetField("mixLevel", hidden).SetValue(m, (DralaTix.Misc.IntSecure)mix);
                    string range = ranges[level - 1][mix];
                    for (int i = 0; i < 100; i++)
                    {
                        m.SetNewRandomChars();
                        string four = (string)typeof(GameManager).GetField("fourChars", hidden).GetValue(m);
                        char letter = (char)typeof(GameManager).GetField("curChar", hidden).GetValue(m);
                        // Being equal to its own sorted distinct form means it is sorted and free
                        // of repeats.
                        Assert.Equal(new string(four.Distinct().OrderBy(c => c).ToArray()), four);
                        Assert.Equal(4, four.Length);
                        Assert.All(four, c => Assert.InRange(c, level == 3 ? 'A' : range[0], level == 3 ? 'Z' : range[1]));
                        Assert.InRange(letter, range[0], range[1]);
                        Assert.DoesNotContain(letter, four);
                        // The game's index must agree with the rule that Answer clicks by.
                        Assert.Equal(four.Count(c => c < letter), typeof(GameManager).GetMethod("GetCorrectIndex", hidden).Invoke(m, null));
                    }
                }
            }
        }
    }
}
