// DonutPacker as a player plays it, and the way a suitcase is packed.
using System.Linq;
using BrainPacket.Mid;
using DralaTix.Game.DonutPacker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using V = DralaTix.UI.View;

namespace DralaTix.Tests.Games
{
    public class DonutPackerTests
    {
        // Moves the donut to the spot (the game's own target, or another free spot), taps it again to close the suitcase,
        // and waits for the suitcase's close animation to fold it and tell it packed.
        private static void Pack(GameManager m, bool right)
        {
            Suitcase s = m.CurSuitcase;
            Bag bag = s.PlayerBag;
            // The target spot, or else the first spot of the player's bag that is not the target
            // and holds no item.
            int spot = right ? s.PlayerTargetSpot : bag.Spots.First(p => p.SpotIndex != s.PlayerTargetSpot && !bag.Items.ContainsKey(p.SpotIndex)).SpotIndex;
            GameObject button = bag.SpotsMainIndexDic[spot].GetComponentsInChildren<SpotButton>()[0].gameObject;
            // One tap moves the donut; when it already sits on the spot, that tap is skipped and
            // the next tap closes the suitcase.
            if (s.PlayerSpotIndex != spot)
            {
                StandIn.PointerDown(button);
                Play.Seconds(0.2f);
            }
            StandIn.PointerDown(button);
            // Closing the suitcase stops the time bar.
            Assert.False(m.MiscObjects.TimeBar.enabled);
            Play.Seconds(1.5f);
            // After 1.5 s a new suitcase must have replaced the old one.
            Assert.NotSame(s, m.CurSuitcase);
        }

        [Fact]
        public void Play_RightPackingScores_WrongOneDoesNot_TimeUpEndsTheGame_AndFiveHundredUnlocksMedium()
        {
            Play.Start();
            HeadManager head = Play.LoadGame<HeadManager>(GameEnum.DonutPacker);
            GameManager m = head.GameMGR;
            Play.Click(m.transform.Find("Button_Start").GetComponent<Button>(), 4f);
            Assert.Equal("Easy", m.MiscObjects.Text_Level.text);

            Pack(m, true);
            Assert.Equal(50, m.Score);
            Pack(m, false);
            Assert.Equal(50, m.Score);
            // Starting from 50, nine more right packs reach 500.
            while (m.Score < 500)
            {
                Pack(m, true);
            }
            // 62 s runs the clock out and ends the game.
            Play.Seconds(62f);

            Assert.Equal("500", Play.View<V.GameOver>().Text_Score.text);
            GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.DonutPacker];
            Assert.Equal(500, stats.Highscores[0].Score);
            // Reaching 500 is recorded as level 2 for both the highest level and the last level
            // played.
            Assert.Equal(2, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(2, stats.CustomGameData["LastLevelPlayed"]);
            Assert.Equal(2, PlayerPrefs.GetInt("game_local_donutpacker_LastLevelPlayed"));
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Packing_EverySpotButTheTargetHoldsOneItem_AndTheDonutStartsOnAFreeSpotOfItsBag()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.DonutPacker).GameMGR;
            for (int i = 0; i < 50; i++)
            {
                Suitcase s = Object.Instantiate(m.MiscObjects.Prefab_EasySuitcases[0]).GetComponent<Suitcase>();
                // Empty callbacks let the suitcase be built and filled without a running game.
                s.Construct(() => { }, (right, player) => { }, (spot, last) => { });
                for (int index = 0; index < 6; index++)
                {
                    // For spots 0 to 5, no bag holds the target spot, and exactly one bag holds
                    // each other spot.
                    Assert.Equal(index == s.PlayerTargetSpot ? 0 : 1, s.Bags.Count(b => b.Items.ContainsKey(index)));
                }
                // The player's bag may hold one item fewer than its minimum, since one of its
                // spots is left for the donut.
                Assert.All(s.Bags, b => Assert.InRange(b.Items.Count, b.MinItemCount - (b == s.PlayerBag ? 1 : 0), b.MaxItemCount));
                Assert.Contains(s.PlayerSpotIndex, s.PlayerBag.SpotsMainIndexDic.Keys);
                // The donut starts on a spot of its own bag that has no item on it.
                Assert.False(s.PlayerBag.Items.ContainsKey(s.PlayerSpotIndex));
                Object.DestroyImmediate(s.gameObject);
            }
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
