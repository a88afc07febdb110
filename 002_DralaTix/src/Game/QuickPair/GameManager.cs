/*
 * Runs a find-the-pair round: nine items show digits, two share one digit and the rest are all
 * different, and clicking both matching items scores 50 before a new set is dealt. A wrong click
 * marks the item, locks the set and deals a new one without a penalty. StartGame must run first
 * because it creates the lists. The start button's countdown starts the timer and the first deal,
 * and OnTimeDone locks the items, submits the score and moves to game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DralaTix.GameMisc;

namespace DralaTix.Game.QuickPair
{
    public class GameManager : MonoBehaviour
    {
        public HeadManager HeadMGR;
        public Prefabs Prefabs;
        public NonAction NonAction;
        public MiscObjects MiscObjects;
        Misc.IntSecure score;

        public int Score
        {
            get => score;
            set
            {
                MiscObjects.Text_Score.text = value.ToString();
                score = value;
            }
        }

        public Color Color_Correct;
        public Color Color_InCorrect;
        List<Item> items;
        List<Item> correctItems;
        /// <summary>
        /// Correct items already clicked; reaching two completes the pair.
        /// </summary>
        List<Item> clickedItems;

        /// <summary>
        /// Must stay between 2 and 11. The 9 digits left after the pair's digit must cover the
        /// other items without repeats, and the loop that picks the second pair slot needs at least
        /// 2 items.
        /// </summary>
        readonly int maxItemCount = 9;


        public void StartGame()
        {
            items = new List<Item>();
            correctItems = new List<Item>();
            clickedItems = new List<Item>();

        }

        public void Click_Start()
        {
            StartCoroutine(Coro_Click_Start());
        }
        IEnumerator Coro_Click_Start()
        {
            NonAction.StartPanel.Hide();
            Score = 0;
            MiscObjects.TimeBar.TweenToFull(0.2f);

            yield return new WaitForSeconds(0.2f);

            NonAction.ReadyGo.StartCountdown(() =>
            {
                enabled = true;
                MiscObjects.TimeBar.StartTimer();
                StartCoroutine(Coro_SpawnItems());
            });
        }

        public void OnTimeDone()
        {
            StartCoroutine(Coro_OnTimeDone());
        }
        IEnumerator Coro_OnTimeDone()
        {
            foreach (Item item in items)
                item.CanClick = false;

            HeadMGR.Button_Pause.enabled = false;
            HeadMGR.SubmitGameScore();

            yield return new WaitForSeconds(2);
            HeadMGR.GotoGameOver();
        }

        IEnumerator Coro_SpawnItems()
        {
            // Before spawn
            {
                // Only after the first deal: old items are hidden and destroyed, every list is
                // cleared, and the 0.5 second wait passes before the new set appears.
                if (items.Count > 0)
                {
                    foreach (Item item in items)
                        item.HideAndDestroy(null);
                    items.Clear();
                    clickedItems.Clear();
                    correctItems.Clear();

                    Core.SoundManager.Inst.PlaySound(Core.SoundManager.Inst.Prefabs_Other.Swoosh);
                    yield return new WaitForSeconds(0.5f);
                }
            }

            if (MiscObjects.TimeBar.CurTime <= 0f) // the time ran out meanwhile: no new items after it
                yield break;


            // Spawn
            {
                var availableNumbers = new List<int>();
                for (int i = 0; i < 10; i++)
                    availableNumbers.Add(i);

                // For example, correctNumber 4 leaves {0,1,2,3,5,6,7,8,9}. The pair might land at
                // indexes 2 and 7, and each other slot takes and removes one digit from the pool,
                // so no other digit appears twice.
                int correctNumber = availableNumbers[Random.Range(0, availableNumbers.Count)];
                List<int> correctIndexes = new List<int>();

                availableNumbers.Remove(correctNumber);


                correctIndexes.Add(Random.Range(0, maxItemCount));
                int correctIndex2;
                // Redraws until the second slot differs from the first, so the pair always
                // occupies two distinct items.
                do
                {
                    correctIndex2 = Random.Range(0, maxItemCount);
                } while (correctIndex2 == correctIndexes[0]);
                correctIndexes.Add(correctIndex2);


                for (int i = 0; i < maxItemCount; i++)
                {
                    var item = this.Prefabs.Item.InstantiateUI<Item>(MiscObjects.Folder_GameItems);

                    if (correctIndexes.Contains(i))
                    {
                        item.Construct(correctNumber, Click_Item);
                        correctItems.Add(item);
                    }
                    else
                    {
                        int randIndex = Random.Range(0, availableNumbers.Count);
                        int randNumber = availableNumbers[randIndex];
                        availableNumbers.RemoveAt(randIndex);

                        item.Construct(randNumber, Click_Item);
                    }

                    items.Add(item);
                }
            }

            // After spawn
            {
                Core.SoundManager.Inst.PlaySound(Core.SoundManager.Inst.Prefabs_Other.Swoosh);
            }
        }

        void Click_Item(Item item)
        {
            StartCoroutine(Coro_Click_Item(item));
        }
        IEnumerator Coro_Click_Item(Item item)
        {
            // Repeated clicks on an already-found pair item are ignored.
            if (clickedItems.Contains(item))
                yield break;

            if (!correctItems.Contains(item))
            {
                Core.SoundManager.Inst.PlaySound(Core.SoundManager.Inst.Prefabs_Core.Fail);
                item.ChangeColor(Color_InCorrect);
                // Locking every item during the 0.3 second wait stops further clicks on a set that
                // is about to be replaced.
                foreach (Item _item in items)
                    _item.CanClick = false;

                yield return new WaitForSeconds(0.3f);
                StartCoroutine(Coro_SpawnItems());
            }
            else
            {
                clickedItems.Add(item);
                item.CanClick = false;
                item.ChangeColor(Color_Correct);

                // The second correct click completes the pair: 50 points, then the same lock, wait
                // and redeal as a miss.
                if (clickedItems.Count >= 2)
                {
                    Core.SoundManager.Inst.PlaySound(Core.SoundManager.Inst.Prefabs_Core.Bonus);
                    Score += 50;

                    foreach (Item _item in items)
                        _item.CanClick = false;

                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(Coro_SpawnItems());
                }
                else
                {
                    Core.SoundManager.Inst.PlaySound(Core.SoundManager.Inst.Prefabs_Core.Good);
                }
            }
        }
    }
}
