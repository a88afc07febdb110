// MissingMatch played through the main scene: the countdown, the incomplete copy tapped and another copy tapped, the
// health kept up to the time-up, the level-up run's end to GameOver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.Game.MissingMatch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using V = DralaTix.UI.View;

namespace DralaTix.Tests.Games
{
    public class MissingMatchTests
    {
        /// <summary>
        /// Reads a private instance field by name; if the field is renamed, GetField returns null
        /// and the call throws NullReferenceException.
        /// </summary>
        private static T Get<T>(GameManager m, string field)
        {
            return (T)typeof(GameManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
        }

        // The copy the round left incomplete; every other copy has all its parts.
        private static Item Missing(GameManager m)
        {
            List<Item> items = Get<List<Item>>(m, "items");
            Assert.Equal(m.ItemCount, items.Count);
            Item missing = items[Get<int>(m, "missingItemIndex")];
            // A full copy has as many parts as the copy with the most children.
            int parts = items.Max(i => i.RectT_Wrapper.childCount);
            // Exactly one copy is short, and it must be the one at missingItemIndex.
            Assert.Equal(new[] { missing }, items.Where(i => i.RectT_Wrapper.childCount < parts));
            // It lacks exactly one part. For example, 4 parts on full copies means 3 on the
            // incomplete one.
            Assert.Equal(parts - 1, missing.RectT_Wrapper.childCount);
            return missing;
        }

        [Fact]
        public void Play_IncompleteCopyTapped_Scores_OtherCopyNot_HealthKeptToTimeUp_LevelUpToGameOver()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.MissingMatch).GameMGR;
            Play.Click(m.NonAction.StartPanel.transform.Find("Button_Start").GetComponent<Button>(), 0.5f);
            // Right after the start click the countdown is running: the game is not yet enabled
            // and health is full.
            Assert.True(m.IsPlayingToIncreaseNextLevel && !m.enabled && m.Health == m.MaxHP);
            // 3 s covers the countdown, after which the game and its time bar run.
            Play.Seconds(3f);
            Assert.True(m.enabled && m.MiscObjects.TimeBar.enabled);

            StandIn.Click(Missing(m).gameObject);
            Play.Seconds(1f);
            Assert.Equal(50, m.Score);
            // Missing(m) is read again here, since the tap above dealt a new round. A tap on any
            // other copy leaves the score at 50.
            StandIn.Click(Get<List<Item>>(m, "items").First(i => i != Missing(m)).gameObject);
            Play.Seconds(1f);
            Assert.Equal(50, m.Score);

            // Starts at 1 to count the first right tap; the wrong tap scores nothing and is not
            // counted.
            int right = 1;
            while (m.MiscObjects.TimeBar.enabled)
            {
                // Health must stay above zero until time is up, whatever the level-up run does to
                // it.
                Assert.True(m.Health > 0f);
                StandIn.Click(Missing(m).gameObject);
                right++;
                // 3 s lets each round clear and the next one deal before the next tap.
                Play.Seconds(3f);
            }
            // Every right tap is worth exactly 50.
            Assert.Equal(50 * right, m.Score);
            Play.Seconds(2.5f);
            Assert.Equal(2, m.Level);

            Assert.NotNull(Play.View<V.GameOver>());
            GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.MissingMatch];
            Assert.Equal(50 * right, stats.Highscore.Score);
            Assert.Equal(2, stats.CustomGameData["LastLevelPlayed"]);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            // Saved keys take the form "game_local_" + the game's name in lower case + "_" + the
            // key.
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_missingmatch_MaxLevelReached"));
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_missingmatch_LastLevelPlayed"));
            Assert.Empty(StandIn.Exceptions);
        }

        // A second tap before the next round comes is not taken (one score, no fault);
        // a tap whose round is being cleared when the time is up still ends the game.
        [Fact]
        public void Tap_ASecondTapBeforeTheNextRoundIsNotTaken_ATapJustBeforeTimeUpStillEndsTheGame()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.MissingMatch).GameMGR;
            // 3.5 s covers the 3 s countdown, so the first round is up.
            Play.Click(m.NonAction.StartPanel.transform.Find("Button_Start").GetComponent<Button>(), 3.5f);

            // a double tap on the incomplete copy, and a third tap as the round hides
            Item missing = Missing(m);
            // Two clicks in the same frame, then a third while the round hides; only one may
            // count.
            StandIn.Click(missing.gameObject);
            StandIn.Click(missing.gameObject);
            Play.Seconds(0.2f);
            StandIn.Click(missing.gameObject);
            Play.Seconds(1f);
            Assert.Equal(50, m.Score);
            // The folder holds exactly ItemCount copies, with none left over from the extra taps.
            Assert.Equal(m.ItemCount, m.MiscObjects.Folder_Items.childCount);
            Assert.Empty(StandIn.Exceptions);

            while (m.MiscObjects.TimeBar.CurTime > 0.2f)
            {
                // With more than 3.2 s left, a full 3 s round still fits before the cutoff, so tap
                // and wait; otherwise step single frames.
                if (m.MiscObjects.TimeBar.CurTime > 3.2f)
                {
                    StandIn.Click(Missing(m).gameObject);
                    Play.Seconds(3f);
                }
                StandIn.Step();
            }
            // This tap lands with at most 0.2 s left, so its round is still being cleared at
            // time-up.
            StandIn.Click(Missing(m).gameObject);
            Play.Seconds(3f);
            Assert.NotNull(Play.View<V.GameOver>());
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
