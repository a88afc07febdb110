// WeightScaler as a player plays it, and its seesaw generator over the level table.
using System;
using System.Collections.Generic;
using System.Linq;
using BrainPacket.Mid;
using DralaTix.UI;
using UnityEngine;
using Xunit;
using C = DralaTix.UI.Controller;
using WS = DralaTix.Game.WeightScaler;

namespace DralaTix.Tests
{
    /// <summary>
    /// The tests solve each shown puzzle from the screen alone: they read the seesaws, find the
    /// order that fits them with a weight search, and drag the answers into it.
    /// </summary>
    public class WeightScalerTests
    {
        // Drags the answers into `order` (each to its place in the list), then (slide) slides the unlock handle to the end.
        private static void Answer(WS.GameManager game, List<char> order, bool slide = true)
        {
            DragList list = game.MiscObjects.DragList;
            // Slots are filled left to right: item order[i] is dragged by (i - its index) cell
            // widths, so an item at index 2 going to slot 0 moves -2 cells, and earlier slots are
            // already in place.
            for (int i = 0; i < order.Count; i++)
            {
                DragItem item = list.DragItems.First(d => d.GetComponent<WS.AnswerButton>().ItemID.CharID == order[i]);
                Vector2 move = new Vector2((i - list.DragItems.IndexOf(item)) * list.GetCellSize().x, 0f);
                StandIn.PointerDown(item.Image_Target.gameObject, Vector2.zero);
                StandIn.Drag(item.Image_Target.gameObject, move, move);
                StandIn.PointerUp(item.Image_Target.gameObject, move);
                Play.Seconds(0.5f);
            }
            // Checks the drags produced the asked order before anything is submitted.
            Assert.Equal(order, list.DragItems.Select(d => d.GetComponent<WS.AnswerButton>().ItemID.CharID));
            if (!slide)
            {
                return;
            }
            // The handle is dragged 5000 units right, beyond the slider's end, then released; a
            // second later the answer has been applied.
            GameObject handle = game.MiscObjects.SlideUnlock.Handle.gameObject;
            StandIn.PointerDown(handle, Vector2.zero);
            StandIn.Drag(handle, new Vector2(5000f, 0f), new Vector2(5000f, 0f));
            StandIn.PointerUp(handle);
            Play.Seconds(1f);
        }

        // The order, lightest first (or last), that the seesaws on screen show: each plate's items named by the answer button of
        // the same picture, each seesaw's tilt read off its Animator; the one order whose rising weights fit every seesaw.
        private static List<char> Lightest(WS.GameManager game, bool first)
        {
            // Maps each answer button's sprite to its CharID; ToDictionary throws if two buttons
            // share a sprite.
            Dictionary<Sprite, char> names = game.MiscObjects.DragList.DragItems.Select(d => d.GetComponent<WS.AnswerButton>())
                .ToDictionary(a => a.Image.sprite, a => a.ItemID.CharID);
            // Every Image under a plate, the plate's own included, must show an answer sprite,
            // else the dictionary lookup throws KeyNotFoundException.
            Func<WS.Plate, List<char>> items = plate => plate.GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => names[i.sprite]).ToList();
            // A seesaw whose Animator is in neither the Left nor the Right state is read as
            // balanced.
            List<WS.SeesawInfo> shown = game.MiscObjects.WeightScaleArea.GetComponentsInChildren<WS.WeightScale>().Select(w => new WS.SeesawInfo(
                items(w.PlateLeft), items(w.PlateRight), w.Animator.GetCurrentAnimatorStateInfo(0).IsName("Left") ? WS.WinSide.Left
                : w.Animator.GetCurrentAnimatorStateInfo(0).IsName("Right") ? WS.WinSide.Right : WS.WinSide.Equal)).ToList();
            // Renames items by their place in a candidate order: for the order [p, q], p becomes
            // 'a' and q becomes 'b', the letters Weigh expects, lightest first.
            Func<List<char>, List<char>, List<char>> ranks = (order, side) => side.Select(c => (char)('a' + order.IndexOf(c))).ToList();
            // Tries every order of the items with weights from 1 to 60; Assert.Single fails when
            // none fits or several fit, so each shown puzzle must have exactly one answer.
            List<char> fit = Assert.Single(Orders(names.Values.ToList()), order => Weigh(shown.Select(s =>
                new WS.SeesawInfo(ranks(order, s.LeftItems), ranks(order, s.RightItems), s.WinSide)).ToList(), new int[order.Count], 0, 60));
            if (!first)
            {
                // Reversed, the fitting order is heaviest first.
                fit.Reverse();
            }
            return fit;
        }

        /// <summary>
        /// Yields every order of items: [p, q] gives [p, q] then [q, p], and an empty list gives
        /// one empty order. Where drops all copies of c, so the items are taken as distinct.
        /// </summary>
        private static IEnumerable<List<char>> Orders(List<char> items)
        {
            if (items.Count == 0)
            {
                yield return new List<char>();
            }
            foreach (char c in items)
            {
                foreach (List<char> rest in Orders(items.Where(i => i != c).ToList()))
                {
                    // Each yielded list comes from its own base call, so inserting into it in
                    // place never changes another yielded order.
                    rest.Insert(0, c);
                    yield return rest;
                }
            }
        }

        private static void Continue(WS.GameManager game)
        {
            // 2.5 seconds after Continue let the next round be dealt.
            Play.Click(game.NonAction.Button_Continue, 2.5f);
        }

        [Fact]
        public void Play_TheLightestFirstScoresAndLevelsUp_AnotherOrderOrTheTimeUpLevelsDown_GamesUsedUpThenGameOver()
        {
            Play.Start();
            WS.GameManager game = Play.LoadGame<WS.HeadManager>(GameEnum.WeightScaler).GameMGR;
            Assert.False(game.NonAction.StartPanel.Button_TipNormal.interactable);
            Play.Click(game.NonAction.StartPanel.GetComponentsInChildren<UnityEngine.UI.Button>().Single(b => b.name == "Button_Start"), 4f);
            // Level 1 deals two items to order.
            Assert.Equal(2, game.ItemIDs.Count);
            Assert.True(game.MiscObjects.TimeBar.enabled);

            Answer(game, Lightest(game, true));
            // The right order scores 100 at level 1 and another 200 at level 2, giving 300.
            Assert.Equal(100, game.Score);
            Continue(game);
            Assert.Equal(2, game.Level);
            // GamesLeft is a float; it reads 2 after the first round.
            Assert.Equal(2f, game.GamesLeft);
            Assert.Equal(3, game.ItemIDs.Count);
            Answer(game, Lightest(game, true));
            Continue(game);
            Assert.Equal(300, game.Score);
            Assert.Equal(3, game.Level);

            // Heaviest first is a wrong order: the score holds at 300 and level 3 falls to 2,
            // leaving GamesLeft at 0.5.
            Answer(game, Lightest(game, false));
            Assert.Equal(300, game.Score);
            Continue(game);
            Assert.Equal(2, game.Level);
            Assert.Equal(0.5f, game.GamesLeft);

            // The wrong order is set but the handle left alone, so only the time-up submits it.
            Answer(game, Lightest(game, false), false);
            Play.Seconds(40f); // 20 s a seesaw: the time-up applies the order as it stands
            Assert.False(game.MiscObjects.TimeBar.enabled);
            Continue(game);
            Assert.Equal(0f, game.GamesLeft);
            Assert.NotNull(Play.Screen<C.GameOver>());
            DralaTix.GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.WeightScaler];
            Assert.Equal(300, stats.Highscore.Score);
            Assert.Equal(3, stats.CustomGameData["MaxLevelReached"]);
            Assert.Equal(300, PlayerPrefs.GetInt("game_local_weightscaler_highscore0"));
            // LastLevelPlayed is 1 because the time-up lowered level 2 to 1, while MaxLevelReached
            // keeps 3.
            Assert.Equal(1, PlayerPrefs.GetInt("game_local_weightscaler_LastLevelPlayed"));
            Assert.Equal(3, PlayerPrefs.GetInt("game_local_weightscaler_MaxLevelReached"));
            Assert.Empty(StandIn.Exceptions);
        }
        // Gives the items from `next` on weights above the previous one (up to max), so that every seesaw whose items all have one
        // balances or tips as it says.
        private static bool Weigh(List<WS.SeesawInfo> seesaws, int[] weights, int next, int max)
        {
            // Backtracking: weights[next] runs from one above the previous weight up to max, each
            // seesaw whose letters all have weights is checked, and the search goes one letter
            // deeper; once every letter has a weight it returns true. Example: one seesaw a
            // against b tipping Right fits with a = 1, b = 2; tipping Left never fits, as b is
            // always heavier.
            if (next == weights.Length)
            {
                return true;
            }
            // Strictly rising weights make 'a' the lightest; with more than max letters no
            // assignment can fit.
            for (weights[next] = next == 0 ? 1 : weights[next - 1] + 1; weights[next] <= max; weights[next]++)
            {
                // Seesaws holding a letter beyond next are left to deeper calls, when all their
                // weights are known.
                bool fits = seesaws.Where(s => s.LeftItems.Concat(s.RightItems).All(c => c - 'a' <= next)).All(s =>
                {
                    int left = s.LeftItems.Sum(c => weights[c - 'a']), right = s.RightItems.Sum(c => weights[c - 'a']);
                    // Left means the left plate is heavier, Right the right plate, and Equal needs
                    // both sums alike.
                    return s.WinSide == WS.WinSide.Equal ? left == right : s.WinSide == WS.WinSide.Left ? left > right : left < right;
                });
                if (fits && Weigh(seesaws, weights, next + 1, max))
                {
                    return true;
                }
            }
            return false;
        }

        [Fact]
        public void Algorithm_EveryLevel_GivesItsSeesawsOverOneItemMore_PlatesOfOneToFour_TrueForWeightsLightestFirst()
        {
            Play.Start();
            // A bare GameManager on a new GameObject is enough to ask the level table.
            WS.GameManager game = new GameObject("GameManager").AddComponent<WS.GameManager>();
            UnityEngine.Random.InitState(10);
            for (int level = 1; level <= game.GetMaxPossibleLevel(); level++)
            {
                // Each level gives a difficulty, passed one lower to Difficulty, and a seesaw
                // count; the puzzle then has one item more than it has seesaws.
                game.GetDifficultyAndScales(level, out int difficulty, out int seesawCount);
                for (int i = 0; i < 10; i++)
                {
                    WS.Algorithm algorithm = new WS.Algorithm(seesawCount + 1, (WS.Difficulty)(difficulty - 1));
                    Assert.Equal(seesawCount, algorithm.Seesaws.Count);
                    Assert.Equal(Enumerable.Range(0, seesawCount + 1).Select(n => (char)('a' + n)), algorithm.Ranks);
                    Assert.All(algorithm.Seesaws, s => Assert.True(s.LeftItems.Count is >= 1 and <= 4 && s.RightItems.Count is >= 1 and <= 4, s.ToString()));
                    // Weigh must find rising weights for the ranks 'a', 'b', ... in their
                    // generated order; the message prints the seesaws on failure.
                    Assert.True(Weigh(algorithm.Seesaws, new int[seesawCount + 1], 0, 60), algorithm.GetSeesawsToString());
                }
            }
        }
    }
}
