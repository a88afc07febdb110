/*
 * Builds and resolves one suitcase puzzle. Construct picks a random target spot in a random bag
 * and splits the item count between the bags within their limits. Each bag then fills spots from a
 * shared index list, and the player is placed in the chosen bag. ShowContent reveals everything
 * and enables the player bag's free spots. CloseSuitcase starts the close animation. Its events
 * call Anim_OnBagClose, which merges each bag into its ChildBag and reports a slam onto an item,
 * and Anim_OnPackedDone, which reports whether the player sits on the target. The index list runs
 * from 0 to MainBag.Spots.Length − 1, so bag SpotIndex values are expected in that range.
 */
using UnityEngine;
using System.Collections.Generic;
using DralaTix.GameMisc;
using System.Linq;
using System;
using DralaTix.Core;

namespace DralaTix.Game.DonutPacker
{
    [RequireComponent(typeof(Animator))]
    public class Suitcase : MonoBehaviour
    {
        [HideInInspector]
        public RectTransform RectT;

        public Animator Animator;
        public Color Color_BagPlayer;
        public GameObject Prefab_Item;
        public GameObject Prefab_Player;
        public Bag MainBag;
        public Bag[] Bags;

        public Bag PlayerBag { get; private set; }
        /// <summary>
        /// The spot the player has to end on. Anim_OnPackedDone compares it with PlayerSpotIndex.
        /// </summary>
        public int PlayerTargetSpot { get; private set; }
        Action<bool, RectTransform> onCloseDone;
        [HideInInspector]
        public int PlayerSpotIndex;
        [HideInInspector]
        public int[] ValidPlayerPositions;
        Action<RectTransform, bool> onSlamFail; // Bool: LastSmack
        Action onCloseSuitcaseClicked;
        /// <summary>
        /// Counts Anim_OnBagClose calls; it only decides whether the door sound plays.
        /// </summary>
        int bagSlamCount;

        void Awake()
        {
            RectT = GetComponent<RectTransform>();
        }

        /// <summary>
        /// The callbacks are stored first, then the suitcase is filled in three steps: choose the
        /// target, size each bag's item count, then spawn items and the player. When
        /// accumulatedMaxCount ≥ bagsItems, the counts add up to MainBag.Spots.Length − 1. That is
        /// one item per index left after the target is removed.
        /// </summary>
        public void Construct(Action onCloseSuitcaseClicked, Action<bool, RectTransform> onCloseDone, Action<RectTransform, bool> onSlamFail)
        {
            this.onCloseSuitcaseClicked = onCloseSuitcaseClicked;
            this.onCloseDone = onCloseDone;
            this.onSlamFail = onSlamFail;
            // Connect bags and player
            // 1. Select random availableSpotPositions
            List<int> availableSpotIndexes = new List<int>(); // Player will take 1 spot, gets ignore when createing items
            for (int i = 0; i < MainBag.Spots.Length; i++)
            {
                availableSpotIndexes.Add(i);
            }

            // 2. Create player, Set player's spot on random DONUT container
            PlayerBag = Bags[UnityEngine.Random.Range(0, Bags.Length)];
            PlayerTargetSpot = PlayerBag.Spots[UnityEngine.Random.Range(0, PlayerBag.Spots.Length)].SpotIndex;
            // No item can land on the target spot. The player's bag gets one item fewer to match.
            availableSpotIndexes.Remove(PlayerTargetSpot);

            // 3. Create items
            int itemsLeft = MainBag.Spots.Length;
            int minItemCount = 0;
            foreach (var bag in Bags) { minItemCount += bag.MinItemCount; }
            int bagsItems = itemsLeft - minItemCount;

            int accumulatedMaxCount = 0;
            List<_BagItemCount> bagsAccumulatableList = new List<_BagItemCount>();
            foreach (var bag in Bags)
            {
                var countAccu = bag.MaxItemCount - bag.MinItemCount;
                if (countAccu > 0)
                {
                    bagsAccumulatableList.Add(new _BagItemCount(bag, countAccu)); 
                    accumulatedMaxCount += countAccu;
                }
            }

            // Example: with 10 spots and two bags with min 2 and 3, minItemCount is 5 and
            // bagsItems is 5. With max 6 and 5, the extras are 4 and 2, so accumulatedMaxCount is
            // 6 and countToReduce is 1. One random extra is reduced by one, so 5 of the 6 extras
            // remain.
            int countToReduce = accumulatedMaxCount - bagsItems;

            // Each pass removes one unit of extra from a random bag. A bag whose extra reaches
            // zero is dropped, so later draws only pick bags with extra left.
            for (int i = 0; i < countToReduce; i++) // reduce until reaching the acculated
            {
                int rand = UnityEngine.Random.Range(0, bagsAccumulatableList.Count);
                bagsAccumulatableList[rand].Count--;
                if (bagsAccumulatableList[rand].Count <= 0) bagsAccumulatableList.RemoveAt(rand);
            }

            foreach (var bag in Bags)
            {
                // The player's bag gets MinItemCount − 1, because its target spot was taken out of
                // the shared list.
                int finCount = bag == PlayerBag ? bag.MinItemCount - 1 : bag.MinItemCount;
                foreach (var bagAccUnit in bagsAccumulatableList)
                {
                    if (bag == bagAccUnit.Bag) { finCount += bagAccUnit.Count; break; }
                }
                
                // Create items
                bag.CreateItems(Prefab_Item, finCount, availableSpotIndexes);
            }

            // Create player on player bag
            {
                // The player is created after all items, so SetPlayer sees the full Items of its
                // bag when choosing a free start spot.
                var player = Prefab_Player.InstantiateUI<Player>(PlayerBag.ItemParent);
                player.Construct(PlayerBag);
                PlayerBag.SetPlayer(player);
            }
        }

        /// <summary>
        /// Fires "inflate" on every item and on the player. It then makes only the player bag's
        /// free spots clickable.
        /// </summary>
        public void ShowContent()
        {
            // Avoid bugs refrain from using SetActive(true), use animation
            foreach (Bag bag in Bags)
            {
                foreach (var items in bag.Items)
                {
                    items.Value.GetComponent<Animator>().SetTrigger("inflate");
                }
            }
            PlayerBag.Player.GetComponent<Animator>().SetTrigger("inflate");
            PlayerBag.InitInteractableButtons();
        }

        /// <summary>
        /// Disables the spots before notifying GameManager, which stops the timer. The null check
        /// lets a suitcase work without that callback.
        /// </summary>
        public void CloseSuitcase()
        {
            Animator.SetTrigger("close");
            
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.BoxDoor);
            DisableAllButtons();

            if (onCloseSuitcaseClicked != null)
                onCloseSuitcaseClicked();
        }

        // Animation event: OnPackedDone
        public void Anim_OnPackedDone()
        {
            // compare player result
            if (PlayerSpotIndex == PlayerTargetSpot)
            {
                // complete game
               onCloseDone(true, PlayerBag.Player.RectT);
            }
            else
            {
                // false condition
                onCloseDone(false, PlayerBag.Player.RectT);
            }
        }

        /// <summary>
        /// Called once per closing bag, with its index in Bags. If the player is in this bag, an
        /// item in the child bag at the player's index is a slam fail, and the player moves to the
        /// child bag. If the child bag holds the player, an item in this bag at that index is a
        /// slam fail. lastSmack is true when the child is MainBag. This bag's items and transform
        /// then move into the child. The door sound plays while bagSlamCount + 1 &lt; Bags.Length:
        /// with 3 bags, it plays on the first call (1 + 1 &lt; 3) and not on the second.
        /// </summary>
        public void Anim_OnBagClose(int bagIndex)
        {
            var bagAlpha = Bags[bagIndex];
            // Items is read on this value below, so every bag that closes here needs a ChildBag.
            var bagOmega = bagAlpha.ChildBag;
            bagSlamCount++;
            if (bagSlamCount + 1 < Bags.Length)
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.BoxDoor);

            if (bagAlpha == PlayerBag)
            { // player passes to next bag, set player to next bag
                // Check a condition that Player is overriding a item position
                if (bagOmega.Items.ContainsKey(PlayerSpotIndex))
                {
                    // Player will lose
                    onSlamFail(bagAlpha.SpotsMainIndexDic[PlayerSpotIndex].GetComponent<RectTransform>(), bagOmega == MainBag ? true : false);
                }
                // PlayerBag and its Player reference move to the child bag. The Player component's
                // own Bag field is not changed here.
                PlayerBag = bagOmega;
                PlayerBag.Player = bagAlpha.Player;
            }
            else if (bagOmega == PlayerBag)
            { // next bag holds the player
                if (bagAlpha.Items.ContainsKey(PlayerSpotIndex))
                {
                    // Player will lose
                    onSlamFail(bagAlpha.SpotsMainIndexDic[PlayerSpotIndex].GetComponent<RectTransform>(), bagOmega == MainBag ? true : false);
                }
                // keep playerbag and player
            }

            // move alpha bag items to bagOmega
            foreach (var item in bagAlpha.Items)
            {
                // Keys do not collide, because CreateItems took each index from the shared list
                // only once. The player is not in Items, so its overlap is caught only by the
                // checks above.
                bagOmega.Items.Add(item.Key, item.Value);
            }
            // SetParent keeps the world position, so the closed bag moves with its child bag in
            // the rest of the animation.
            bagAlpha.transform.SetParent(bagOmega.transform);
        }

        /// <summary>
        /// Only the spots of the current PlayerBag are disabled. That is the bag whose free spots
        /// ShowContent enabled.
        /// </summary>
        public void DisableAllButtons()
        {
            foreach (Spot spot in PlayerBag.Spots)
            {
                spot.IsInteractable = false;
            }
        }

        /// <summary>
        /// A mutable pair, so the reduction loop in Construct can lower a bag's extra count in
        /// place inside the list.
        /// </summary>
        class _BagItemCount
        {
            public Bag Bag;
            public int Count;
            public _BagItemCount(Bag bag, int count)
            {
                Bag = bag;
                Count = count;
            }
        }
    }
}
