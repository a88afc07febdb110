/*
 * Lays out and animates one puzzle column. Construct sizes the ladder from its parent's height,
 * flies in the shown numbers and then the "?" items one at a time from alternating sides, and
 * calls back when done. SpawnDifferItems later places an operator item in each gap between
 * neighbours. The hidden items sit after the shown ones in both Items and ItemNumbers, and
 * ShowResult and IsAnswerCorrect map an answer index onto them the same way GameManager does.
 */
namespace DralaTix.Game.LogicStep {
    using DralaTix.GameMisc;
    using DralaTix.Misc;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    #region Structs

    namespace ladder {
        using DralaTix.Misc;

        public struct ItemInfo
        {
            public int Number;
            public Color Color;

            public ItemInfo(int number, Color color)
            {
                this.Number = number;
                this.Color = color;
            }
        }

        public struct DifferItemInfo
        {
            public MathOperator mathOperator;
            public int Number;

            public DifferItemInfo(MathOperator mathOperator, int number)
            {
                this.mathOperator = mathOperator;
                this.Number = number;
            }

            /// <summary>
            /// Maps each operator to its inverse for ReverseItems; any other value, such as None,
            /// throws.
            /// </summary>
            public MathOperator GetReversedOperator()
            {
                switch(mathOperator)
                {
                    case MathOperator.Addition:
                        return MathOperator.Subtraction;
                    case MathOperator.Subtraction:
                        return MathOperator.Addition;
                    case MathOperator.Multiply:
                        return MathOperator.Division;
                    case MathOperator.Division:
                        return MathOperator.Multiply;
                    default:
                        throw new System.ArgumentException("No other operators");
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Ladder includes items
    /// </summary>
    public class Ladder : MonoBehaviour
    {
        public GameManager GameMGR;
        public RectTransform RectT;
        public float MinRowHeight;
        public float MaxRowHeight;
        public float ItemSpacePercent;

        // --------------------------------------------------

        public System.Action OnSpawnItemDone;
        /// <summary>
        /// Called after every operator item has been placed.
        /// </summary>
        public System.Action OnSpawnDifferItemDone;

        // --------------------------------------------------

        public float SpaceHeight { get { return ItemHeight * ItemSpacePercent; } }
        /// <summary>
        /// Divides the parent's height evenly among all rows, clamps that to
        /// MinRowHeight..MaxRowHeight, then removes the ItemSpacePercent share kept for spacing.
        /// For example, a parent of 1000 with 5 rows and 0.2 gives 200, then an item height of 160
        /// and a spacing of 32.
        /// </summary>
        public float ItemHeight { get
        {
            float ladderArea = ((RectTransform)RectT.parent).GetComponent<RectTransform>().rect.height;
            float percentage = Mathf.Clamp(ladderArea / TotalItemCount, MinRowHeight, MaxRowHeight);
            percentage -= percentage * ItemSpacePercent;

            return percentage;
        } }

        /// <summary>
        /// The number of shown items, which must match the count Coro_CreateLevel generates.
        /// </summary>
        public int ItemCount { get { return ItemDifferTypeCount * 3 + 1; } }
        /// <summary>
        /// Shown items plus one hidden item per differ type.
        /// </summary>
        public int TotalItemCount { get { return ItemCount + ItemDifferTypeCount; } }
        public int ItemDifferTypeCount { get; private set; }

        public List<Item> Items { get; private set; }
        public List<DifferItem> DifferItems { get; private set; }
        public List<int> ItemNumbers { get; private set; }

        // --------------------------------------------------

        public void Construct(GameManager gameMGR, Action onSpawnItemDone, Action onSpawnDifferItemDone, List<int> itemNumbers, int itemDifferTypeCount)
        {
            StartCoroutine(Coro_Construct(gameMGR, onSpawnItemDone, onSpawnDifferItemDone, itemNumbers, itemDifferTypeCount));
        }

        public void SpawnDifferItems(List<ladder.DifferItemInfo> differItemInfos)
        {
            StartCoroutine(Coro_SpawnDifferItems(differItemInfos));
        }

        /* Coroutines */

        private IEnumerator Coro_Construct(GameManager gameMGR, Action onSpawnItemDone, Action onSpawnDifferItemDone, List<int> itemNumbers, int itemDifferTypeCount)
        {
            Items = new List<Item>();
            DifferItems = new List<DifferItem>();
            ItemNumbers = itemNumbers;

            GameMGR = gameMGR;
            OnSpawnItemDone = onSpawnItemDone;
            OnSpawnDifferItemDone = onSpawnDifferItemDone;
            ItemDifferTypeCount = itemDifferTypeCount;
            
            // Each row takes an item plus a spacing, with one extra spacing; with the numbers
            // above, (160 + 32) * 5 + 32 = 992.
            RectT.SetHeight((ItemHeight + SpaceHeight) * TotalItemCount + SpaceHeight); // set height; spaceHeight is done by the addition    
            RectT.anchoredPosition = new Vector2(0, 0);

            float itemSpawnInterval = 0.05f;
            float flyInTime = 0.5f;
            // Rows stack downward, starting one spacing below the top.
            float posY = -SpaceHeight;
            bool flyFromLeft = true;

            for (int n = 0; n < ItemCount; n++)
            {
                SpawnItem(itemNumbers[n], flyFromLeft, posY, ItemHeight, flyInTime);
                flyFromLeft = !flyFromLeft;
                posY -= (ItemHeight + SpaceHeight);

                yield return new WaitForSeconds(itemSpawnInterval);
            }

            // The hidden items follow the shown ones, so their indexes in Items match the mapping
            // in ShowResult.
            for (int n = 0; n < ItemDifferTypeCount; n++)
            {
                SpawnItem(null, flyFromLeft, posY, ItemHeight, flyInTime);
                flyFromLeft = !flyFromLeft;
                posY -= (ItemHeight + SpaceHeight);

                yield return new WaitForSeconds(itemSpawnInterval);
            }

            // Runs only after every item has been added, so Items is complete when GameManager
            // highlights the first hidden item.
            OnSpawnItemDone();
        }

        private IEnumerator Coro_SpawnDifferItems(List<ladder.DifferItemInfo> differItemInfos)
        {
            // The first item's width sets how far each operator item ends up left or right of
            // centre.
            float itemWidth = Items[0].RectT.rect.width;
            bool spawnFromLeft = true;

            // One operator item per gap, Items.Count - 1 in all, which matches the entry count
            // GetResultNumbers produces.
            for (int n = 0; n < Items.Count - 1; n++)
            {
                // Items flying in from the left and from the right use separate prefabs.
                DifferItem differItem = (spawnFromLeft ? GameMGR.Prefabs.DifferItem : GameMGR.Prefabs.DifferItem2).InstantiateUI<DifferItem>(RectT);
                ladder.DifferItemInfo itemInfo = differItemInfos[n];
                // Placed one item height plus half a spacing below item n's Y.
                float posY = Items[n].RectT.anchoredPosition.y - ItemHeight - (SpaceHeight / 2);

                // A negative addition is shown as a subtraction of its magnitude; itemInfo is a
                // struct copy, so the list is unchanged.
                if (itemInfo.mathOperator == MathOperator.Addition && itemInfo.Number < 0)
                {
                    itemInfo.mathOperator = MathOperator.Subtraction;
                    itemInfo.Number = -itemInfo.Number;
                }

                // Colours cycle by n mod the differ count, so gaps using the same differ type
                // share a colour, and DifferColors needs at least that many entries.
                differItem.Construct(GameMGR, itemInfo.Number, ItemHeight, GameMGR.DifferColors[n % ItemDifferTypeCount], GameMGR.MathOperatorSprites.GetSprite(itemInfo.mathOperator), posY, spawnFromLeft, itemWidth);

                spawnFromLeft = !spawnFromLeft;
                DifferItems.Add(differItem);

                DralaTix.Core.SoundManager.Inst.PlaySound(DralaTix.Core.SoundManager.Inst.Prefabs_Other.Swoosh);
                yield return new WaitForSeconds(0.05f);
            }

            OnSpawnDifferItemDone();
        }

        // --------------------------------------------------

        public void ShowResult(int index, bool correct)
        {
            // Hidden items are the last ItemDifferTypeCount entries; with 9 items and 2 hidden,
            // index 1 maps to 9 - 2 + 1 = 8.
            int orgNumberIndex = Items.Count - ItemDifferTypeCount + index;

            Items[orgNumberIndex].SetValue(ItemNumbers[orgNumberIndex], correct);
        }

        public bool IsAnswerCorrect(int index, int number)
        {
            // Uses the same mapping as ShowResult and compares against the stored number.
            int orgNumberIndex = Items.Count - ItemDifferTypeCount + index;

            if (ItemNumbers[orgNumberIndex] == number)
                return true;

            return false;
        }

        // --------------------------------------------------

        private void SpawnItem(Nullable<int> value, bool flyInFromLeft, float posY, float height, float flyInTime)
        {
            // The item is created under the ladder, moved just outside the canvas on the chosen
            // side, then tweened to x = 0.
            Item item = GameMGR.Prefabs.Item.InstantiateUI<Item>(RectT);
            item.Construct(value, posY, height);
            Items.Add(item);

            if (flyInFromLeft)
                item.RectT.SetOuterScreenPosition(Direction.Left, GameMGR.HeadMGR.Canvas.GetComponent<RectTransform>().GetSize());
            else
                item.RectT.SetOuterScreenPosition(Direction.Right, GameMGR.HeadMGR.Canvas.GetComponent<RectTransform>().GetSize());

            DralaTix.Core.SoundManager.Inst.PlaySound(DralaTix.Core.SoundManager.Inst.Prefabs_Other.Swoosh);
            LeanTween.value(item.gameObject, (float posX) => { item.RectT.SetPosXAnchor(posX); }, item.RectT.anchoredPosition.x, 0, flyInTime).setEase(LeanTweenType.easeOutQuad);
        }

        public void MoveOutAndDestroy()
        {
            // Slides the ladder to the left edge over 0.5 s, then destroys it together with its
            // child items.
            RectT.Tween_MoveToEdge(Direction.Left, 0.5f, LeanTweenType.easeOutQuad, () => { Destroy(gameObject); });
        }
    }
}
