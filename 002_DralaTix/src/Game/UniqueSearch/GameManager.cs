/*
 * Runs a round-based search game in which the player must tap the one item that equals none of the
 * others on a grid. StartGame loads the saved levels into the level slider. Click_Start resets the
 * score, runs a countdown and builds the first grid. Each item click scores or fails, shows result
 * popups and pauses the timer, and Click_Continue moves the level by answer speed and builds the
 * next grid. Every grid repeats a few ItemProp variants grown by mutation from one random prop,
 * plus one prop derived to equal none of them. The canClickItem flag gates input between these
 * phases.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Prefab;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;
using DralaTix.Prefab.bar;
using DralaTix.SimpleComponent;
using DralaTix.Misc;
using Random = UnityEngine.Random;

namespace DralaTix.Game.UniqueSearch
{
    /// <summary>
    /// Groups scene references set in the inspector; Serializable lets Unity show these nested
    /// fields.
    /// </summary>
    [Serializable]
    public class MiscObjects
    {
        public TextMeshProUGUI Text_Score;
        public TextMeshProUGUI Text_Level;
        /// <summary>
        /// Each child of ItemsGrid is one cell; CreateLevel puts one item per cell, so the grid
        /// needs at least as many children as the level's item count, up to 25.
        /// </summary>
        public RectTransform ItemsGrid;
        public TimeBar TimeBar;
        public Button Button_Continue;
    }

    [Serializable]
    public class NonAction
    {
        public ShowHide StartPanel;
        public ReadyGo ReadyGo;
        public SliderText SliderLevel;
    }

    [Serializable]
    public class Prefabs
    {
        public GameObject Item;
        public GameObject ResultPopup;
    }


    public class GameManager : MonoBehaviour
    {
        #region Props, Fields
        public HeadManager HeadMGR;
        public MiscObjects MiscObjects;
        public NonAction NonAction;
        public Prefabs Prefabs;

        IntSecure score;
        /// <summary>
        /// Setting Score also refreshes the score label.
        /// </summary>
        public int Score
        {
            get => score;
            set
            {
                score = value;
                MiscObjects.Text_Score.text = value.ToString();
            }
        }

        IntSecure level;
        public int Level
        {
            get => level;
            set
            {
                // Clamps to 1..84 before storing, so lowering from level 1 stays at 1.
                // MaxLevelReached then keeps the larger of its old value and the stored level, for
                // example 12 and 15 gives 15.
                value = Mathf.Clamp(value, 1, MaxPossibleLevel);
                level = value;
                MaxLevelReached = Mathf.Max(MaxLevelReached, Level);
                MiscObjects.Text_Level.text = value.ToString();
            }
        }
        /// <summary>
        /// Seeded from the saved stats in StartGame; during play only the Level setter changes it,
        /// and only upward.
        /// </summary>
        public int MaxLevelReached { get; private set; }

        /// <summary>
        /// Every item spawned for the current grid, the target included; ClearLevel hides them and
        /// empties the list.
        /// </summary>
        List<Item> Items = new List<Item>();

        public Color[] Colors;
        public Shape[] Shapes;
        public Sprite[] Textures;

        /// <summary>
        /// The unique item of the current grid; a click is correct only when it is this exact
        /// instance.
        /// </summary>
        Item targetItem;
        /// <summary>
        /// Time.time when the current grid was built; answerTime is measured from it.
        /// </summary>
        float creationTime;
        float answerTime;
        /// <summary>
        /// Correct answers faster than this raise the level, and those slower than 1.5 times it
        /// (7.5 s) lower it.
        /// </summary>
        float maxAnswerTimeToIncreaseLevel = 5f;
        /// <summary>
        /// True only while a grid is shown and unanswered; it blocks clicks during the countdown,
        /// while results are shown and after the game ends.
        /// </summary>
        bool canClickItem;
        bool lastClickCorrect;
        /// <summary>
        /// Level 1 starts at 4 items and grids hold at most 25. Level is clamped to 84, the last
        /// growth step traced in SetDifferenceAndItemCount.
        /// </summary>
        readonly int StartItemCount = 4;
        readonly int MaxItemCount = 25;
        readonly int MaxPossibleLevel = 84;
        #endregion Props, Fields


        #region Events
        public void Click_Start()
        {
            StartCoroutine(Coro_Click_Start());
        }

        public void Click_Item(Item item)
        {
            StartCoroutine(Coro_Click_Item(item));
        }
        public void Click_Continue()
        {
            StartCoroutine(Coro_Click_Continue());
        }
        #endregion Events
        #region Methods

        /// <summary>
        /// Must run after the head manager has filled OrgScore, since the saved maximum level and
        /// both slider values come from it.
        /// </summary>
        public void StartGame()
        {
            MaxLevelReached = (int)HeadMGR.OrgScore.MaxLevelReached;
            NonAction.SliderLevel.Construct((int)HeadMGR.OrgScore.LastLevelPlayed, (int)HeadMGR.OrgScore.MaxLevelReached);
        }

        IEnumerator Coro_Click_Start()
        {
            NonAction.StartPanel.Hide();
            // The chosen start level goes through the Level setter, so it is clamped and may raise
            // MaxLevelReached.
            Level = NonAction.SliderLevel.CurValue;
            Score = 0;
            MiscObjects.TimeBar.TweenToFull(0.5f);

            // Waits out the 0.5 s time bar fill before the countdown begins.
            yield return new WaitForSeconds(0.5f);


            // Clicks, the timer and the first grid all start only once the countdown completes.
            NonAction.ReadyGo.StartCountdown(() =>
            {
                canClickItem = true;

                MiscObjects.TimeBar.StartTimer();
                CreateLevel(level);
            });
        }

        /// <summary>
        /// Stops this behaviour's coroutines first, so a pending Continue cannot build another grid
        /// after the end. The score is submitted before moving to game over.
        /// </summary>
        public void OnTotalGameDone()
        {
            StopAllCoroutines();
            MiscObjects.TimeBar.StopTimer();
            canClickItem = false;
            HeadMGR.Button_Pause.enabled = false;
            HeadMGR.SubmitGameScore();
            HeadMGR.GotoGameOver();
        }

        IEnumerator Coro_Click_Item(Item item)
        {
            // Clicks outside an open grid are ignored, so a second click on the same grid cannot
            // score again.
            if (!canClickItem)
                yield break;

            if (item == targetItem)
            {
                lastClickCorrect = true;
                // Only correct answers record answerTime; Continue reads it only when
                // lastClickCorrect is set.
                answerTime = Time.time - creationTime;
                // Adds 50 times the current level, for example 450 at level 9.
                Score += ScoreIncrement;
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
            }
            else
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                lastClickCorrect = false;

                // The popup is created on the clicked item's shape, then lifted two levels up the
                // hierarchy and given zero local rotation so it does not turn with the shape.
                var resultPopup = Prefabs.ResultPopup.InstantiateUI<ResultPopup>(item.ShapeRectT);
                resultPopup.RectT.SetParent(resultPopup.RectT.parent.parent);
                resultPopup.RectT.localEulerAngles = new Vector3(0, 0, 0);
                resultPopup.Construct(false, 99999);
                resultPopup.gameObject.AddComponent<DestroyOnDisable>();
            }

            // The target is always marked, so a wrong click shows both the failure and where the
            // unique item was.
            var targetResultPopup = Prefabs.ResultPopup.InstantiateUI<ResultPopup>(targetItem.ShapeRectT);
            targetResultPopup.RectT.SetParent(targetResultPopup.RectT.parent.parent);
            targetResultPopup.RectT.localEulerAngles = new Vector3(0, 0, 0);
            targetResultPopup.Construct(true, 99999);
            targetResultPopup.gameObject.AddComponent<DestroyOnDisable>();

            // The round now waits for Continue, with input off, the timer stopped and the button
            // shown.
            canClickItem = false;
            MiscObjects.TimeBar.StopTimer();
            MiscObjects.Button_Continue.gameObject.SetActive(true);
        }
        /// <summary>
        /// Fills itemCount - 1 cells by cycling through the prop list in order, then puts the
        /// unique prop in one more cell. With 3 props and 9 items, the eight common items use props
        /// 0,1,2,0,1,2,0,1.
        /// </summary>
        void CreateLevel(int level)
        {
            creationTime = Time.time;

            SetDifferenceAndItemCount(level, out int differenceCount, out int itemCount);
            var itemProps = CreateItemProps(differenceCount);

            // Indexes of all grid cells; each item's cell is drawn from this list.
            var indexes = new List<int>();
            for (int j = 0; j < MiscObjects.ItemsGrid.childCount; j++)
                indexes.Add(j);

            int index = 0;
            for (int i = 0; i < itemCount - 1; i++)
            {
                int selectedIndex = indexes.GetAndRemoveRandomItemFromList();

                ItemProp itemProp = itemProps[index];
                var item = Prefabs.Item.InstantiateUI<Item>(MiscObjects.ItemsGrid.GetChild(selectedIndex).GetComponent<RectTransform>());
                item.Construct(this, itemProp.Color, itemProp._Shape, itemProp.Texture, itemProp.RotationType, itemProp.StartRotation);
                Items.Add(item);

                index++;
                if (index >= itemProps.Count)
                    index = 0;
            }

            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);

            // Create different one
            int uniqueIndex = indexes.GetAndRemoveRandomItemFromList();
            ItemProp uniqueItemProp;

            // With a single prop, one mutation of it gives the unique prop; with more props, it is
            // blended from two of them. Either way the draw repeats until it equals none of the
            // existing props.
            if (itemProps.Count <= 1)
            {
                do
                {
                    uniqueItemProp = GetMutatedItemProp(itemProps[Random.Range(0, itemProps.Count)], 1, false);
                }
                while (!IsItemPropUnique(itemProps, uniqueItemProp));
            }
            else
            {
                do
                {
                    uniqueItemProp = CreateItemPropAlmostSameFromTwoItems(itemProps);
                }
                while (!IsItemPropUnique(itemProps, uniqueItemProp));
            }

            var uniqueItem = Prefabs.Item.InstantiateUI<Item>(MiscObjects.ItemsGrid.GetChild(uniqueIndex).GetComponent<RectTransform>());
            uniqueItem.Construct(this, uniqueItemProp.Color, uniqueItemProp._Shape, uniqueItemProp.Texture, uniqueItemProp.RotationType, uniqueItemProp.StartRotation);
            Items.Add(uniqueItem);
            targetItem = uniqueItem;
        }

        /// <summary>
        /// Starts the hide of every item, then empties the list and drops the target right away
        /// without waiting for the animations.
        /// </summary>
        void ClearLevel()
        {
            foreach (var item in Items)
                item.HideAndDestroy();

            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);

            Items.Clear();
            targetItem = null;
        }
        IEnumerator Coro_Click_Continue()
        {
            // Correct in under 5 s gives +1, correct in over 7.5 s gives -1, and correct in
            // between, such as 6 s, keeps the level. A wrong answer gives -1, and the setter keeps
            // the result at 1 or above.
            if (lastClickCorrect)
            {
                if (answerTime < maxAnswerTimeToIncreaseLevel)
                    Level++;
                else if (answerTime > maxAnswerTimeToIncreaseLevel * 1.5f)
                    Level -= 1;
            }
            else
            {
                Level -= 1;
            }

            ClearLevel();



            MiscObjects.Button_Continue.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.3f);

            MiscObjects.TimeBar.StartTimer();
            canClickItem = true;
            // Builds from the stored, already clamped level.
            CreateLevel(level);
        }

        /// <summary>
        /// Builds differenceCount distinct props. The first is random, and each later one is a copy
        /// of a random earlier prop with two attributes changed, redrawn until it differs from all
        /// so far. From 3 props up, the second prop must change color first.
        /// </summary>
        List<ItemProp> CreateItemProps(int differenceCount)
        {
            var itemProps = new List<ItemProp>();
            itemProps.Add(CreateRandomItemProp());
            bool mustMutateColor = differenceCount >= 3;


            for (int i = 1; i < differenceCount; i++)
            {
                ItemProp itemProp;
                do
                {
                    itemProp = GetMutatedItemProp(itemProps[Random.Range(0, itemProps.Count)], 2, mustMutateColor);
                } while (!IsItemPropUnique(itemProps, itemProp));

                itemProps.Add(itemProp);
                mustMutateColor = false;
            }
            return itemProps;
        }
        /// <summary>
        /// Walks up one level at a time, adding an item at each step. When the count would pass 25,
        /// the prop count rises and the item count resets to (2 × props + 1) × 1.4, truncated.
        /// Levels 1 to 22 give one prop with 4 to 25 items. Level 23 gives 2 props with (int)(5 ×
        /// 1.4) = 7 items, level 42 gives 3 and 9, level 59 gives 4 and 12, level 73 gives 5 and
        /// 15, and level 84 gives 6 and 18.
        /// </summary>
        void SetDifferenceAndItemCount(int level, out int differenceCount, out int itemCount)
        {
            differenceCount = 1;
            itemCount = StartItemCount;

            for (int i = 1; i < level; i++)
            {
                itemCount += 1;
                if (itemCount > MaxItemCount)
                {
                    differenceCount += 1;
                    itemCount = differenceCount * 2 + 1;
                    itemCount = (int)(itemCount * 1.4f);
                }
            }

            if (itemCount > MaxItemCount)
                itemCount = MaxItemCount;
        }

        /// <summary>
        /// Tries up to 100 random pairs of different props and keeps only pairs whose
        /// GetDifferenceCount is 2. From such a pair it returns the first prop with one attribute
        /// where the two differ taken from the second, chosen by coin flip. Pairs that match no
        /// branch are skipped, and after 100 failures it throws.
        /// </summary>
        ItemProp CreateItemPropAlmostSameFromTwoItems(List<ItemProp> itemProps)
        {
            if (itemProps.Count <= 1)
                throw new ArgumentException("Must be more than 1");

            ItemProp itemProp1, itemProp2;

            for (int i = 0; i < 100; i++)
            {
                itemProp1 = itemProps[Random.Range(0, itemProps.Count)];
                do
                {
                    itemProp2 = itemProps[Random.Range(0, itemProps.Count)];
                }
                while (itemProp1 == itemProp2);

                if (itemProp1.GetDifferenceCount(itemProp2) != 2)
                    continue;



                // Shape holds sprites here, so this branch handles pairs with the same sprite. The
                // else branch handles different sprites, where the borrowed attribute is texture,
                // color or the second prop's shape.
                if (itemProp1.Shape == itemProp2.Shape)
                {
                    if (itemProp1.Color != itemProp2.Color)
                    {
                        if (itemProp1.Texture != itemProp2.Texture)
                            return Random.Range(0, 2) == 0 ? new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp2.Texture, itemProp1.Color, itemProp1.RotationType, itemProp1.StartRotation) : new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp1.Texture, itemProp2.Color, itemProp1.RotationType, itemProp1.StartRotation);
                        else if (itemProp1.RotationType != itemProp2.RotationType)
                            return Random.Range(0, 2) == 0 ? new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp1.Texture, itemProp1.Color, itemProp2.RotationType, itemProp1.StartRotation) : new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp1.Texture, itemProp2.Color, itemProp1.RotationType, itemProp1.StartRotation);
                        else if (itemProp1.StartRotation != itemProp2.StartRotation)
                            return Random.Range(0, 2) == 0 ? new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp1.Texture, itemProp1.Color, itemProp1.RotationType, itemProp2.StartRotation) : new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp1.Texture, itemProp2.Color, itemProp1.RotationType, itemProp1.StartRotation);
                    }
                    else if (itemProp1.Texture != itemProp2.Texture)
                    {
                        if (itemProp1.RotationType != itemProp2.RotationType)
                            return Random.Range(0, 2) == 0 ? new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp2.Texture, itemProp1.Color, itemProp1.RotationType, itemProp1.StartRotation) : new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp1.Texture, itemProp1.Color, itemProp2.RotationType, itemProp1.StartRotation);
                        else if (itemProp1.StartRotation != itemProp2.StartRotation)
                            return Random.Range(0, 2) == 0 ? new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp2.Texture, itemProp1.Color, itemProp1.RotationType, itemProp1.StartRotation) : new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp1.Texture, itemProp1.Color, itemProp1.RotationType, itemProp2.StartRotation);
                    }
                    else if (itemProp1.RotationType != itemProp2.RotationType && itemProp1.StartRotation != itemProp2.StartRotation)
                    {
                        return Random.Range(0, 2) == 0 ? new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp1.Texture, itemProp1.Color, itemProp2.RotationType, itemProp1.StartRotation) : new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp1.Texture, itemProp1.Color, itemProp1.RotationType, itemProp2.StartRotation);
                    }
                }
                else
                {
                    if (itemProp1.Color == itemProp2.Color)
                    {
                        if (itemProp1.Texture != itemProp2.Texture)
                            return Random.Range(0, 2) == 0 ? new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp2.Texture, itemProp1.Color, itemProp1.RotationType, itemProp1.StartRotation) : new ItemProp(itemProp2._Shape, itemProp2.Shape, itemProp1.Texture, itemProp1.Color, itemProp1.RotationType, itemProp1.StartRotation);
                    }
                    else if (itemProp1.Texture == itemProp2.Texture)
                    {
                        if (itemProp1.Color != itemProp2.Color)
                            return Random.Range(0, 2) == 0 ? new ItemProp(itemProp1._Shape, itemProp1.Shape, itemProp1.Texture, itemProp2.Color, itemProp1.RotationType, itemProp1.StartRotation) : new ItemProp(itemProp2._Shape, itemProp2.Shape, itemProp1.Texture, itemProp1.Color, itemProp1.RotationType, itemProp1.StartRotation);
                    }
                }
            }
            throw new ArgumentException("Wtf");
        }
        /// <summary>
        /// Returns a copy of the given prop with one or two attributes changed, leaving the input
        /// unmodified.
        /// </summary>
        ItemProp GetMutatedItemProp(ItemProp itemProp, int mutationCount, bool mustMutateColor)
        {
            if (mutationCount != 1 && mutationCount != 2)
                throw new ArgumentException("There must be 1 or 2 mutation count");

            ItemProp mutatedItemProp = new ItemProp(itemProp._Shape, itemProp.Shape, itemProp.Texture, itemProp.Color, itemProp.RotationType, itemProp.StartRotation);
            int curMutationID = -1;

            for (int i = 0; i < mutationCount; i++)
            {
                // Shape(0) -> Texture(1) | Color(2)
                // RotationType(3) -> Texture(1) | Color(2)
                // StartRotation(4) -> Texture(1) | Color(2)

                if (curMutationID == -1)
                {
                    // The first change is color when forced, or else any of the five ids, since
                    // integer Random.Range excludes its upper bound.
                    if (mustMutateColor)
                        curMutationID = 2;
                    else
                        curMutationID = Random.Range(0, 5);
                }
                else if (curMutationID == 0)
                {
                    // A shape change is followed only by a texture or color change.
                    curMutationID = Random.Range(0, 2) == 0 ? 1 : 2;
                }
                else if (curMutationID == 3 || curMutationID == 4)
                {
                    // Random.Range(1, 3) yields 1 or 2, so a rotation change is followed by a
                    // texture or color change.
                    curMutationID = Random.Range(1, 3);
                }
                else
                {
                    // After a texture or color change, any other id is redrawn until it differs,
                    // so no attribute is changed twice.
                    int newMutationID;
                    do
                    {
                        newMutationID = Random.Range(0, 5);
                    } while (newMutationID == curMutationID);

                    curMutationID = newMutationID;
                }


                // Each case changes its attribute in place on the copy.
                switch (curMutationID)
                {
                    case 0:
                        MutateItemPropShape(mutatedItemProp);
                        break;
                    case 1:
                        MutateItemPropTexture(mutatedItemProp);
                        break;
                    case 2:
                        MutateItemPropColor(mutatedItemProp);
                        break;
                    case 3:
                        MutateItemPropRotationType(mutatedItemProp);
                        break;
                    case 4:
                        MutateItemPropStartRotation(mutatedItemProp);
                        break;
                    default:
                        throw new ArgumentException("No other prop index");
                }
            }
            return mutatedItemProp;
        }
        /// <summary>
        /// Picks a random shape, texture and color. Every fresh prop is static, with a start
        /// rotation taken from that shape's own allowed rotations.
        /// </summary>
        ItemProp CreateRandomItemProp()
        {
            Shape shape = Shapes[Random.Range(0, Shapes.Length)];
            Sprite sprite = shape.Sprite;

            Sprite texture = Textures[Random.Range(0, Textures.Length)];
            Color color = Colors[Random.Range(0, Colors.Length)];
            RotationType rotationType = RotationType.Static;
            int startRotation = shape.StaticRotations[Random.Range(0, shape.StaticRotations.Length)];

            return new ItemProp(shape, sprite, texture, color, rotationType, startRotation);
        }

        /// <summary>
        /// Uniqueness comes from IsSame, so only the sprite and the four other fields count, not
        /// which Shape object was used.
        /// </summary>
        bool IsItemPropUnique(List<ItemProp> itemProps, ItemProp itemProp)
        {
            for (int i = 0; i < itemProps.Count; i++)
            {
                if (itemProps[i].IsSame(itemProp))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Reads the level field directly; at level 84 this is 4200 per correct answer.
        /// </summary>
        int ScoreIncrement => 50 * (int)level;
        #endregion Methods


        #region Prop Modifier
        /// <summary>
        /// Redraws until a different Shape object comes up, so Shapes needs at least two entries
        /// for this loop to end. The start rotation is redrawn from the new shape's list because
        /// allowed rotations belong to each shape.
        /// </summary>
        void MutateItemPropShape(ItemProp itemProp)
        {
            Shape _shape;
            do
            {
                _shape = Shapes[Random.Range(0, Shapes.Length)];
            }
            while (itemProp._Shape == _shape);

            itemProp._Shape = _shape;
            itemProp.Shape = _shape.Sprite;
            itemProp.StartRotation = _shape.StaticRotations[Random.Range(0, _shape.StaticRotations.Length)];
        }

        /// <summary>
        /// Redraws until the texture differs, so Textures needs at least two distinct sprites.
        /// </summary>
        void MutateItemPropTexture(ItemProp itemProp)
        {
            Sprite texture;
            do
            {
                texture = Textures[Random.Range(0, Textures.Length)];
            }
            while (itemProp.Texture == texture);

            itemProp.Texture = texture;
        }

        /// <summary>
        /// Redraws until the color differs by Color equality, so Colors needs at least two distinct
        /// values.
        /// </summary>
        void MutateItemPropColor(ItemProp itemProp)
        {
            Color color;
            do
            {
                color = Colors[Random.Range(0, Colors.Length)];
            }
            while (itemProp.Color == color);

            itemProp.Color = color;
        }

        /// <summary>
        /// Redraws an enum value until it differs, so RotationType needs at least two values.
        /// </summary>
        void MutateItemPropRotationType(ItemProp itemProp)
        {
            RotationType rotType;
            do
            {
                rotType = (RotationType)MyMath.RandomEnumIndex(typeof(RotationType));
            }
            while (itemProp.RotationType == rotType);

            itemProp.RotationType = rotType;
        }

        /// <summary>
        /// Picks another rotation from the prop's own shape, so that shape needs at least two
        /// distinct StaticRotations entries.
        /// </summary>
        void MutateItemPropStartRotation(ItemProp itemProp)
        {
            int startRotation;
            do
            {
                startRotation = itemProp._Shape.StaticRotations[Random.Range(0, itemProp._Shape.StaticRotations.Length)];
            }
            while (itemProp.StartRotation == startRotation);

            itemProp.StartRotation = startRotation;
        }
        #endregion Prop Modifier
    }
}
