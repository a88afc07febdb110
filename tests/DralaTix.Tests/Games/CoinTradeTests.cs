// CoinTrade as a player plays it, and its coin bookkeeping at the fastest levels.
using System;
using System.Linq;
using System.Threading.Tasks;
using BrainPacket.Mid;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = DralaTix.UI.Controller;
using CT = DralaTix.Game.CoinTrade;

namespace DralaTix.Tests
{
    public class CoinTradeTests
    {
        private static void Start(CT.GameManager game)
        {
            // Starts the round from the start panel and lets 3.5 s pass before any coin is
            // checked.
            Play.Click(game.transform.Find("StartPanel/Button_Start").GetComponent<Button>(), 3.5f);
        }

        // Each hand's count, the first one off by one when wrongFirst; then the next round comes.
        private static void Answer(CT.GameManager game, bool wrongFirst)
        {
            foreach (CT.Hand hand in game.Map.Hands)
            {
                int count = hand.CoinCount;
                if (wrongFirst && hand == game.Map.Hands[0])
                {
                    // One more, wrapping 9 to 0, so the first hand's answer is always a wrong
                    // digit within the 0 to 9 buttons.
                    count = (count + 1) % 10;
                }
                Play.Click(game.MiscObjects.AnswerButtons.transform.Find("Button_" + count).GetComponent<Button>(), 0.1f);
            }
            // Eleven seconds bring the next round after all hands are answered.
            Play.Seconds(11f);
        }

        // The coins the round sent are all in the hands, none is left on screen.
        private static void AssertCoinsLanded(CT.GameManager game)
        {
            Assert.Equal((int)game.TotalCoins, game.Map.Hands.Sum(hand => (int)hand.CoinCount));
            Assert.All(game.Map.Hands, hand => Assert.InRange((int)hand.CoinCount, 0, 9));
            // Hands hold at most nine coins, and an empty Folder_Coins means no coin object is
            // still moving.
            Assert.Equal(0, game.NonAction.Folder_Coins.childCount);
        }

        [Fact]
        public void Play_AllHandsRightScoresWithABonusAndLevelsUp_AWrongHandLevelsDown_FiveRoundsThenGameOver()
        {
            Play.Start();
            CT.GameManager game = Play.LoadGame<CT.HeadManager>(GameEnum.CoinTrade).GameMGR;
            Start(game);
            // Nine seconds after the start, the first round's coins have all landed.
            Play.Seconds(9f);
            AssertCoinsLanded(game);

            Answer(game, false);
            // All hands right at level 1 give 4 × 50 plus another 4 × 50, 400; the level rises to
            // 2 and four rounds are left.
            Assert.Equal(4 * 50 + 4 * 50, game.Score);
            Assert.Equal(2, game.Level);
            Assert.Equal(4, game.GamesBack);

            AssertCoinsLanded(game);
            Answer(game, true);
            // One wrong hand: the three right ones earn 100 each at level 2, 700 in all, and the
            // level drops back to 1.
            Assert.Equal(400 + 3 * 100, game.Score);
            Assert.Equal(1, game.Level);

            for (int round = 3; round <= 5; round++)
            {
                Answer(game, true);
            }
            Assert.NotNull(Play.Screen<C.GameOver>());
            // Three more rounds of three right hands at 50 make 700 + 450 = 1150; the highest
            // level, 2, and the last level played, 1, are saved.
            Assert.Equal(700 + 3 * 3 * 50, game.Score);
            DralaTix.GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.CoinTrade];
            Assert.Equal(game.Score, stats.Highscore.Score);
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(game.Score, PlayerPrefs.GetInt("game_local_cointrade_highscore0"));
            Assert.Equal(1, PlayerPrefs.GetInt("game_local_cointrade_LastLevelPlayed"));
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_cointrade_MaxLevelReached"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Round_AtTheFastestLevels_CoinsStillInFlightNeverStallIt_AndEveryCoinEndsInAHand_NineAtMost()
        {
            foreach (int level in new[] { 85, 100 })
            {
                foreach (int seed in new[] { 0, 1, 2, 3, 9 }) // 9: a coin moved to a full hand at level 100
                {
                    Play.Start();
                    Play.Offline();
                    // Offline first so the stats exist; the saved levels make the game open at the
                    // level under test.
                    Play.Core.GameStatMGR.GameStats[GameEnum.CoinTrade].CustomGameData["LastLevelPlayed"] = level;
                    Play.Core.GameStatMGR.GameStats[GameEnum.CoinTrade].CustomGameData["MaxLevelReached"] = level;
                    CT.GameManager game = Play.LoadGame<CT.HeadManager>(GameEnum.CoinTrade).GameMGR;
                    // Seeded after loading and before the start so each seed deals the same round.
                    UnityEngine.Random.InitState(seed);
                    Start(game);
                    Assert.Equal(level, game.Level);
                    // a main-thread loop waiting for a landed coin would never return
                    Assert.True(Task.Run(() => Play.Seconds(18f)).Wait(TimeSpan.FromSeconds(60)), "the round stalled at level " + level);
                    Assert.True(game.MiscObjects.AnswerButtons.gameObject.activeSelf);
                    AssertCoinsLanded(game);
                    Assert.Empty(StandIn.Exceptions);
                }
            }
        }
    }
}
