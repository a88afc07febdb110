/*
 * Generates a random seesaw puzzle over item types lettered 'a', 'b', 'c' and so on, where each
 * later item is tied by seesaws to lighter ones. The constructor adds one seesaw per new item
 * using one of three strategies, then pads the seesaws by difficulty so their outcomes stay the
 * same while they grow: Medium adds one item to both sides, Hard merges whole balanced seesaws
 * into the others, and Very Hard merges derived balanced formulas. Ranks, Seesaws and
 * SneakEqualFormulas are shared state that every step reads and changes. The whole build repeats
 * when Very Hard finds no formulas or cannot place them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DralaTix.Game.WeightScaler
{
    public class Algorithm
    {
        public int ItemTypeCount;
        /// <summary>
        /// Item letters in creation order, lightest first; GetItemCount keys its tally by these.
        /// </summary>
        public List<char> Ranks;
        public List<SeesawInfo> Seesaws;
        /// <summary>
        /// Balanced item combinations not shown as seesaws, filled by Create_RankTheory and
        /// CreateFindSneakEqualFormulas and merged into non-equal seesaws on Very Hard.
        /// </summary>
        public List<SeesawInfo> SneakEqualFormulas;
        public Random Rand = new Random();

        public Algorithm(int itemTypeCount, Difficulty difficulty)
        {
            // Only the Very Hard branch can leave this false, which restarts the whole build from
            // empty lists.
            bool generated = false;
            while (!generated)
            {
                // State is rebuilt on every attempt so a failed Very Hard attempt leaves nothing
                // behind.
                this.Ranks = new List<char>();
                this.Seesaws = new List<SeesawInfo>();
                this.SneakEqualFormulas = new List<SeesawInfo>();
                this.ItemTypeCount = itemTypeCount;
                // 'a' gets no seesaw of its own; it is the base that every later item is compared
                // against.
                this.Ranks.Add(this.GetCharFromItemIndex(0));

                int remaining = itemTypeCount - 1;
                // Roughly half the new items get a balanced seesaw, rounding up: 5 items gives 4
                // remaining, 2 equal and 2 non-equal; 4 items gives ceil(1.5) = 2 equal and 1
                // non-equal.
                int equalCount = (int)Mathf.Ceil(remaining / 2f);
                int nonEqualCount = remaining - equalCount;

                // Entry k decides whether the seesaw for item k + 1 balances.
                List<bool> createEqual = new List<bool>();
                for (int i = 0; i < itemTypeCount - 1; i++)
                {
                    createEqual.Add(true);
                }

                // Random entries are turned false until exactly nonEqualCount of them are false.
                int toFlip = nonEqualCount;
                while (toFlip > 0)
                {
                    int index = Random.Range(0, createEqual.Count - 1);
                    if (createEqual[index])
                    {
                        createEqual[index] = false;
                        toFlip--;
                    }
                }

                for (int itemIndex = 1; itemIndex < itemTypeCount; itemIndex++)
                {
                    this.Ranks.Add(this.GetCharFromItemIndex(itemIndex));
                    // Item 1 always takes this branch because no seesaw exists yet, so the other
                    // strategies only run from item 2 on, where lowIndex - 1 is at least 0.
                    if (this.Seesaws.Count == 0)
                    {
                        this.Create_Obvious(itemIndex, createEqual[0]);
                        continue;
                    }

                    bool equal = createEqual[itemIndex - 1];
                    bool created = false;
                    // Strategies are drawn again until one produces a seesaw.
                    while (!created)
                    {
                        switch (Random.Range(0, 3))
                        {
                            case 0:
                                // With three or more items the last one may not use the obvious
                                // form, so this case draws again.
                                if (itemTypeCount >= 3 && itemIndex == itemTypeCount - 1)
                                {
                                    break;
                                }
                                this.Create_Obvious(itemIndex, equal);
                                created = true;
                                break;
                            case 1:
                                this.Create_RankTheory(itemIndex, equal);
                                created = true;
                                break;
                            case 2:
                                // Switch theory can fail when no suitable source seesaw exists,
                                // which leads to another draw.
                                created = this.Create_SwitchTheory(itemIndex, equal);
                                break;
                            default:
                                throw new ArgumentException("Rand cant go here");
                        }
                    }
                }

                if (difficulty == Difficulty.Easy)
                {
                    MyDebug.Log(this.GetSeesawsToString());
                    generated = true;
                }
                else if (difficulty == Difficulty.Medium)
                {
                    MyDebug.Log(this.GetSeesawsToString());
                    this.PostAddItemsMedium();
                    generated = true;
                }
                else if (difficulty == Difficulty.Hard)
                {
                    MyDebug.Log(this.GetSeesawsToString());
                    this.PostAddItemsHard();
                    generated = true;
                }
                else
                {
                    // Very Hard needs at least one sneak formula; with none, generated stays false
                    // and the build restarts.
                    this.CreateFindSneakEqualFormulas();
                    if (this.SneakEqualFormulas.Count > 0)
                    {
                        MyDebug.Log(this.GetSeesawsToString());
                        MyDebug.Log("\n" + this.GetSneakEqualSeesawsToString());
                        generated = this.PostAddItemsVeryHard();
                    }
                }
            }
        }

        /// <summary>
        /// Adds one seesaw relating the target to the item just below it: balanced as low plus one
        /// random item at or below low against the target, or else low alone losing to the target
        /// on the right.
        /// </summary>
        public void Create_Obvious(int targetIndex, bool createEqual)
        {
            int lowIndex = targetIndex - 1;
            List<char> left = new List<char>();
            List<char> right = new List<char>();
            if (createEqual)
            {
                left.Add(this.GetCharFromItemIndex(lowIndex));
                // The integer Range excludes its upper bound, so the pick runs from 'a' up to the
                // low item itself.
                left.Add(this.GetCharFromItemIndex(Random.Range(0, lowIndex + 1)));
                right.Add(this.GetCharFromItemIndex(targetIndex));
                this.Seesaws.Add(new SeesawInfo(left, right, WinSide.Equal));
            }
            else
            {
                left.Add(this.GetCharFromItemIndex(lowIndex));
                right.Add(this.GetCharFromItemIndex(targetIndex));
                this.Seesaws.Add(new SeesawInfo(left, right, WinSide.Right));
            }
        }

        /// <summary>
        /// Adds superLow plus target against two of low, balanced or won by the left, so the
        /// target's weight sits relative to two lower items. A balanced result may also yield sneak
        /// formulas.
        /// </summary>
        public void Create_RankTheory(int targetIndex, bool createEqual)
        {
            int lowIndex = targetIndex - 1;
            List<char> left = new List<char>();
            List<char> right = new List<char>();
            char lowChar = this.GetCharFromItemIndex(lowIndex);
            char targetChar = this.GetCharFromItemIndex(targetIndex);
            // Never below 'a', since this strategy only runs from item 2 on.
            char superLowChar = this.GetCharFromItemIndex(lowIndex - 1);
            left.Add(superLowChar);
            left.Add(targetChar);
            right.Add(lowChar);
            right.Add(lowChar);
            this.Seesaws.Add(new SeesawInfo(left, right, createEqual ? WinSide.Equal : WinSide.Left));

            if (!createEqual)
            {
                return;
            }

            // Sources are balanced seesaws that pass Contains(lowChar, 1) and also hold superLow,
            // so low can be swapped out for its lighter parts.
            List<SeesawInfo> sources = this.Seesaws
                .Where(s => s.Contains(lowChar, 1) && s.Contains(superLowChar) && s.WinSide == WinSide.Equal)
                .ToList();
            if (sources.Count == 0)
            {
                return;
            }

            SeesawInfo source = sources[Random.Range(0, sources.Count)];
            // The formula is built on the side opposite the source's low item.
            WinSide side = source.Contains(lowChar, 1, WinSide.Right) ? WinSide.Left : WinSide.Right;
            List<char> doubledLeft = new List<char>();
            List<char> doubledRight = new List<char>();
            // Doubling both sides keeps the source balanced, giving two of low, which the new
            // seesaw equates with superLow plus target.
            foreach (char item in source.LeftItems)
            {
                doubledLeft.Add(item);
                doubledLeft.Add(item);
            }
            foreach (char item in source.RightItems)
            {
                doubledRight.Add(item);
                doubledRight.Add(item);
            }

            // Doubled formulas with more than four items on a side are dropped.
            if (doubledLeft.Count > 4 || doubledRight.Count > 4)
            {
                return;
            }

            // Example: source a + a = b and new seesaw a + c = b + b; doubling gives four a
            // against two b, removing one a leaves a + a + a, and the right becomes c alone, so a
            // + a + a = c.
            if (side == WinSide.Left)
            {
                doubledLeft.Remove(superLowChar);
                doubledRight = new List<char>();
                doubledRight.Add(targetChar);
                this.SneakEqualFormulas.Add(new SeesawInfo(doubledLeft, doubledRight, WinSide.Equal));

                bool onlySuperLow = true;
                foreach (char item in doubledLeft)
                {
                    if (item != superLowChar)
                    {
                        onlySuperLow = false;
                    }
                }
                // In that example the rest is all superLow, so a second formula b + a = c is
                // added, since a + a equals b.
                if (onlySuperLow)
                {
                    doubledLeft = new List<char>();
                    doubledLeft.Add(lowChar);
                    doubledLeft.Add(superLowChar);
                    this.SneakEqualFormulas.Add(new SeesawInfo(doubledLeft, doubledRight, WinSide.Equal));
                }
            }
            else
            {
                // Mirror of the left case when low sits on the source's left.
                doubledRight.Remove(superLowChar);
                doubledLeft = new List<char>();
                doubledLeft.Add(targetChar);
                this.SneakEqualFormulas.Add(new SeesawInfo(doubledLeft, doubledRight, WinSide.Equal));

                bool onlySuperLow = true;
                foreach (char item in doubledRight)
                {
                    if (item != superLowChar)
                    {
                        onlySuperLow = false;
                    }
                }
                if (onlySuperLow)
                {
                    doubledRight = new List<char>();
                    doubledRight.Add(lowChar);
                    doubledRight.Add(superLowChar);
                    this.SneakEqualFormulas.Add(new SeesawInfo(doubledLeft, doubledRight, WinSide.Equal));
                }
            }
        }

        /// <summary>
        /// Copies a balanced seesaw holding the low item and swaps one low for the target. Returns
        /// false without adding anything when no source exists or, for a balanced result, no item
        /// can be lowered.
        /// </summary>
        public bool Create_SwitchTheory(int targetIndex, bool createEqual)
        {
            int lowIndex = targetIndex - 1;
            char lowChar = this.GetCharFromItemIndex(lowIndex);
            char targetChar = this.GetCharFromItemIndex(targetIndex);
            List<char> left = new List<char>();
            List<char> right = new List<char>();

            List<SeesawInfo> sources = this.Seesaws
                .Where(s => s.Contains(lowChar) && s.WinSide == WinSide.Equal)
                .ToList();
            if (sources.Count == 0)
            {
                return false;
            }

            SeesawInfo source = sources[Random.Range(0, sources.Count)];
            // Items are copied so the source seesaw itself is not changed.
            foreach (char item in source.LeftItems)
            {
                left.Add(item);
            }
            foreach (char item in source.RightItems)
            {
                right.Add(item);
            }

            List<char> switchSide;
            WinSide side = source.GetSideOfItem(lowChar);
            if (side == WinSide.Equal)
            {
                // The low item is on both sides here, so either side can take the swap.
                side = Random.Range(0, 2) == 0 ? WinSide.Left : WinSide.Right;
            }
            if (side == WinSide.Right)
            {
                switchSide = right;
            }
            else
            {
                switchSide = left;
            }

            int index = switchSide.FindIndex(c => c == lowChar);
            // Only the first low on the chosen side is replaced.
            switchSide[index] = targetChar;

            SeesawInfo seesaw;
            if (createEqual)
            {
                List<int> lowerableIndices = new List<int>();
                for (int i = 0; i < switchSide.Count; i++)
                {
                    char item = switchSide[i];
                    // An item can be lowered only if it is above 'a' and is not the new target, so
                    // the decrement stays within the letters.
                    if (item > 'a' && item != targetChar)
                    {
                        lowerableIndices.Add(i);
                    }
                }
                if (lowerableIndices.Count == 0)
                {
                    return false;
                }
                index = lowerableIndices[Random.Range(0, lowerableIndices.Count)];
                // One other item on the swapped side drops by one rank.
                switchSide[index] = (char)(switchSide[index] - 1);
                seesaw = new SeesawInfo(left, right, WinSide.Equal);
            }
            else
            {
                // The side that received the target is the side that wins.
                seesaw = new SeesawInfo(left, right, side);
            }

            this.Seesaws.Add(seesaw);
            return true;
        }

        /// <summary>
        /// Gives each seesaw exactly one extra item placed on both sides, which leaves every
        /// outcome unchanged, each time choosing the currently least-used item.
        /// </summary>
        public void PostAddItemsMedium()
        {
            Dictionary<char, int> itemCount = this.GetItemCount();
            List<SeesawInfo> available = new List<SeesawInfo>();
            available.AddRange(this.Seesaws);

            for (int i = 0; i < this.Seesaws.Count; i++)
            {
                char charToAdd = this.GetRandomLeastUsedChar(itemCount);
                SeesawInfo target;
                // A seesaw that lacks the item is preferred; any remaining seesaw is used when all
                // of them have it.
                List<SeesawInfo> withoutChar = available.Where(s => !s.Contains(charToAdd)).ToList();
                if (withoutChar.Count == 0)
                {
                    target = available[Random.Range(0, available.Count)];
                }
                else
                {
                    target = withoutChar[Random.Range(0, withoutChar.Count)];
                }
                target.LeftItems.Add(charToAdd);
                target.RightItems.Add(charToAdd);
                itemCount[charToAdd]++;
                // Removing the target means no seesaw gets two additions; available starts with as
                // many seesaws as the loop has turns, so it is never empty.
                available.Remove(target);
            }
        }

        /// <summary>
        /// Pads each non-equal seesaw with both sides of a balanced seesaw, which adds equal weight
        /// and keeps its winner, then chains the balanced seesaws together.
        /// </summary>
        public void PostAddItemsHard()
        {
            List<SeesawInfo> equalSeesaws = this.GetEqualSeesaws();
            List<SeesawInfo> nonEqualSeesaws = this.GetNonEqualSeesaws();
            while (nonEqualSeesaws.Count > 0)
            {
                char charToAdd = this.GetRandomLeastUsedChar(this.GetItemCount());
                SeesawInfo source;
                List<SeesawInfo> withChar = equalSeesaws.Where(s => s.Contains(charToAdd)).ToList();
                if (withChar.Count == 0)
                {
                    source = equalSeesaws[Random.Range(0, equalSeesaws.Count)];
                    // With no balanced seesaw holding the item, '?' stands for no particular item,
                    // so the target filter below keeps every non-equal seesaw.
                    charToAdd = '?';
                }
                else
                {
                    source = withChar[Random.Range(0, withChar.Count)];
                }

                SeesawInfo target;
                List<SeesawInfo> withoutChar = nonEqualSeesaws.Where(s => !s.Contains(charToAdd)).ToList();
                if (withoutChar.Count == 0)
                {
                    target = nonEqualSeesaws[Random.Range(0, nonEqualSeesaws.Count)];
                }
                else
                {
                    target = withoutChar[Random.Range(0, withoutChar.Count)];
                }

                // Either orientation adds the same weight to both sides, so the source can also be
                // mirrored.
                if (Random.Range(0, 2) == 0)
                {
                    target.LeftItems.AddRange(source.LeftItems);
                    target.RightItems.AddRange(source.RightItems);
                }
                else
                {
                    target.LeftItems.AddRange(source.RightItems);
                    target.RightItems.AddRange(source.LeftItems);
                }
                // Each non-equal seesaw is padded once; balanced sources can be reused.
                nonEqualSeesaws.Remove(target);
            }
            this.PostAddItemsToEqual(equalSeesaws);
        }

        /// <summary>
        /// Like the Hard path but merges sneak formulas into the non-equal seesaws. Returns false
        /// when a target has no formula it can take, and the constructor then restarts.
        /// </summary>
        public bool PostAddItemsVeryHard()
        {
            List<SeesawInfo> equalSeesaws = this.GetEqualSeesaws();
            List<SeesawInfo> nonEqualSeesaws = this.GetNonEqualSeesaws();
            while (nonEqualSeesaws.Count > 0)
            {
                char charToAdd = this.GetRandomLeastUsedChar(this.GetItemCount());
                SeesawInfo targetSeesaw;
                List<SeesawInfo> withoutChar = nonEqualSeesaws.Where(s => !s.Contains(charToAdd)).ToList();
                if (withoutChar.Count == 0)
                {
                    targetSeesaw = nonEqualSeesaws[Random.Range(0, nonEqualSeesaws.Count)];
                    // '?' marks that no item preference is left, which changes the fallback below.
                    charToAdd = '?';
                }
                else
                {
                    targetSeesaw = withoutChar[Random.Range(0, withoutChar.Count)];
                }

                List<SeesawInfo> formulas;
                if (charToAdd != '?')
                {
                    formulas = this.SneakEqualFormulas
                        .Where(s => s.Contains(charToAdd) && s.HasEnoughSpaceToMerge(targetSeesaw))
                        .ToList();
                }
                else
                {
                    formulas = this.SneakEqualFormulas
                        .Where(s => s.HasEnoughSpaceToMerge(targetSeesaw))
                        .ToList();
                }

                // A missing formula with the item falls back to any formula that fits; without
                // even that, the attempt fails.
                if (formulas.Count == 0)
                {
                    if (charToAdd == '?')
                    {
                        return false;
                    }
                    formulas = this.SneakEqualFormulas
                        .Where(s => s.HasEnoughSpaceToMerge(targetSeesaw))
                        .ToList();
                    if (formulas.Count == 0)
                    {
                        return false;
                    }
                }

                SeesawInfo formula = formulas[Random.Range(0, formulas.Count)];
                // When both merge forms are allowed one is picked at random; otherwise the form
                // that is allowed is used, and opposite-side merge is the last resort.
                if (targetSeesaw.CanMergeSameSides(formula) && targetSeesaw.CanMergeOppositeSides(formula))
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        targetSeesaw.MergeSameSide(formula);
                    }
                    else
                    {
                        targetSeesaw.MergeOppositeSide(formula);
                    }
                }
                else if (targetSeesaw.CanMergeSameSides(formula))
                {
                    targetSeesaw.MergeSameSide(formula);
                }
                else
                {
                    targetSeesaw.MergeOppositeSide(formula);
                }
                nonEqualSeesaws.Remove(targetSeesaw);
            }
            this.PostAddItemsToEqual(equalSeesaws);
            return true;
        }

        /// <summary>
        /// Chains the balanced seesaws: each chosen target takes a copy of another balanced
        /// seesaw's sides and leaves the list, and that source becomes the next target. The one
        /// left at the end gets the least-used item on both sides.
        /// </summary>
        private void PostAddItemsToEqual(List<SeesawInfo> equalSeesaws)
        {
            if (equalSeesaws.Count > 1)
            {
                SeesawInfo nextTarget = null;
                SeesawInfo source;
                char desiredCharToAdd = this.GetRandomLeastUsedChar(this.GetItemCount());

                // The first target preferably lacks the least-used item, while the source below
                // preferably contains it.
                List<SeesawInfo> withoutChar = equalSeesaws.Where(s => !s.Contains(desiredCharToAdd)).ToList();
                if (withoutChar.Count == 0)
                {
                    nextTarget = equalSeesaws[Random.Range(0, equalSeesaws.Count)];
                    desiredCharToAdd = '?';
                }
                else
                {
                    nextTarget = withoutChar[Random.Range(0, withoutChar.Count)];
                }

                List<SeesawInfo> withChar = equalSeesaws
                    .Where(s => s.Contains(desiredCharToAdd) && s != nextTarget)
                    .ToList();
                // Repeats only on the random fallback, which can hit the target; with two or more
                // seesaws left this soon gets a different one.
                do
                {
                    if (withChar.Count == 0)
                    {
                        source = equalSeesaws[Random.Range(0, equalSeesaws.Count)];
                    }
                    else
                    {
                        source = withChar[Random.Range(0, withChar.Count)];
                    }
                } while (source == nextTarget);

                if (Random.Range(0, 2) == 0)
                {
                    nextTarget.LeftItems.AddRange(source.LeftItems);
                    nextTarget.RightItems.AddRange(source.RightItems);
                }
                else
                {
                    nextTarget.LeftItems.AddRange(source.RightItems);
                    nextTarget.RightItems.AddRange(source.LeftItems);
                }
                // The target is finished, and the source just copied in becomes the next one
                // padded.
                equalSeesaws.Remove(nextTarget);
                nextTarget = source;

                // Each pass removes one seesaw, so the loop ends with exactly one left.
                while (equalSeesaws.Count > 1)
                {
                    desiredCharToAdd = this.GetRandomLeastUsedChar(this.GetItemCount());
                    withChar = equalSeesaws
                        .Where(s => s.Contains(desiredCharToAdd) && s != nextTarget)
                        .ToList();
                    do
                    {
                        if (withChar.Count == 0)
                        {
                            source = equalSeesaws[Random.Range(0, equalSeesaws.Count)];
                        }
                        else
                        {
                            source = withChar[Random.Range(0, withChar.Count)];
                        }
                    } while (source == nextTarget);

                    if (Random.Range(0, 2) == 0)
                    {
                        nextTarget.LeftItems.AddRange(source.LeftItems);
                        nextTarget.RightItems.AddRange(source.RightItems);
                    }
                    else
                    {
                        nextTarget.LeftItems.AddRange(source.RightItems);
                        nextTarget.RightItems.AddRange(source.LeftItems);
                    }
                    equalSeesaws.Remove(nextTarget);
                    nextTarget = source;
                }
            }

            // This is the last source picked, or the only balanced seesaw when there was just one.
            SeesawInfo last = equalSeesaws[0];
            char charToAdd = this.GetRandomLeastUsedChar(this.GetItemCount());
            last.LeftItems.Add(charToAdd);
            last.RightItems.Add(charToAdd);
        }

        /// <summary>
        /// Combines every pair of balanced seesaws and known formulas, sides added straight and
        /// crossed, to find new small balanced formulas.
        /// </summary>
        public void CreateFindSneakEqualFormulas()
        {
            List<SeesawInfo> known = this.GetEqualSeesawsPlusSneak();
            List<SeesawInfo> found = new List<SeesawInfo>();
            for (int i = 0; i < known.Count; i++)
            {
                // Starting at i and skipping the same seesaw visits each unordered pair once.
                for (int j = i; j < known.Count; j++)
                {
                    SeesawInfo first = known[i];
                    SeesawInfo second = known[j];
                    if (first == second)
                    {
                        continue;
                    }

                    List<char> left = new List<char>();
                    List<char> right = new List<char>();
                    left.AddRange(first.LeftItems);
                    right.AddRange(first.RightItems);
                    left.AddRange(second.LeftItems);
                    right.AddRange(second.RightItems);
                    this.TryAddSneakFormula(left, right, known, found);

                    // Crossed combination: second's right joins first's left, which also balances
                    // since both inputs do.
                    left = new List<char>();
                    right = new List<char>();
                    left.AddRange(first.LeftItems);
                    right.AddRange(first.RightItems);
                    left.AddRange(second.RightItems);
                    right.AddRange(second.LeftItems);
                    this.TryAddSneakFormula(left, right, known, found);
                }
            }
            // New formulas are added only after the loop, so they are not combined with each other
            // in this pass.
            this.SneakEqualFormulas.AddRange(found);
        }

        private void TryAddSneakFormula(List<char> left, List<char> right, List<SeesawInfo> known, List<SeesawInfo> found)
        {
            SeesawInfo formula = new SeesawInfo(left, right, WinSide.Equal);
            formula.Reduce();
            // Kept formulas have 3 to 6 items after Reduce, with at most 3 on each side.
            if (formula.TotalItemCount > 6 || formula.TotalItemCount <= 2 || formula.LeftItems.Count > 3 || formula.RightItems.Count > 3)
            {
                return;
            }
            // Formulas already in known or found by HasSameItems are skipped.
            foreach (SeesawInfo existing in known)
            {
                if (formula.HasSameItems(existing))
                {
                    return;
                }
            }
            foreach (SeesawInfo existing in found)
            {
                if (formula.HasSameItems(existing))
                {
                    return;
                }
            }
            found.Add(formula);
        }

        /// <summary>
        /// Returns a random item among those with the lowest count; for counts a=2, b=1, c=1 it
        /// picks b or c.
        /// </summary>
        private char GetRandomLeastUsedChar(Dictionary<char, int> itemCount)
        {
            List<char> leastUsed = new List<char>();
            // Starts above any expected count so the first entry always sets the minimum.
            int lowestCount = 99;
            foreach (KeyValuePair<char, int> pair in itemCount)
            {
                if (pair.Value < lowestCount)
                {
                    leastUsed.Clear();
                    lowestCount = pair.Value;
                    leastUsed.Add(pair.Key);
                }
                else if (pair.Value == lowestCount)
                {
                    leastUsed.Add(pair.Key);
                }
            }
            return leastUsed[Random.Range(0, leastUsed.Count)];
        }

        public char GetCharFromItemIndex(int index)
        {
            // Index 0 gives 'a', 2 gives 'c', so index order is rank order.
            return (char)('a' + index);
        }

        public List<SeesawInfo> GetEqualSeesaws()
        {
            return this.Seesaws.Where(s => s.WinSide == WinSide.Equal).ToList();
        }

        public List<SeesawInfo> GetEqualSeesawsPlusSneak()
        {
            List<SeesawInfo> seesaws = this.GetEqualSeesaws();
            seesaws.AddRange(this.SneakEqualFormulas);
            return seesaws;
        }

        public List<SeesawInfo> GetNonEqualSeesaws()
        {
            return this.Seesaws.Where(s => s.WinSide != WinSide.Equal).ToList();
        }

        /// <summary>
        /// Maps each rank to the number of seesaws containing it; a seesaw counts once however many
        /// copies it holds, and sneak formulas are not counted.
        /// </summary>
        public Dictionary<char, int> GetItemCount()
        {
            Dictionary<char, int> itemCount = new Dictionary<char, int>();
            foreach (char rank in this.Ranks)
            {
                itemCount.Add(rank, 0);
                foreach (SeesawInfo seesaw in this.Seesaws)
                {
                    if (seesaw.Contains(rank))
                    {
                        itemCount[rank]++;
                    }
                }
            }
            return itemCount;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SeeSaws:\n\n");
            foreach (SeesawInfo seesaw in this.Seesaws)
            {
                builder.Append(seesaw.ToString() + "\n");
            }
            builder.Append("\nSneakEqualSeesaws:\n\n");
            foreach (SeesawInfo seesaw in this.SneakEqualFormulas)
            {
                builder.Append(seesaw.ToString() + "\n");
            }
            // Drops the final newline.
            builder.Remove(builder.Length - 1, 1);
            return builder.ToString();
        }

        public string GetSeesawsToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SeeSaws:\n\n");
            foreach (SeesawInfo seesaw in this.Seesaws)
            {
                builder.Append(seesaw.ToString() + "\n");
            }
            // Drops the final newline.
            builder.Remove(builder.Length - 1, 1);
            return builder.ToString();
        }

        public string GetSneakEqualSeesawsToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("\nSneakEqualSeesaws:\n\n");
            foreach (SeesawInfo seesaw in this.SneakEqualFormulas)
            {
                builder.Append(seesaw.ToString() + "\n");
            }
            // Drops the final newline.
            builder.Remove(builder.Length - 1, 1);
            return builder.ToString();
        }
    }
}
