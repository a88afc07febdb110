/*
 * Holds one layer of a suitcase. It has spots looked up by SpotIndex, items placed on some of them
 * and, for one bag, the player. Suitcase calls CreateItems on every bag, then SetPlayer on one
 * bag, then InitInteractableButtons when the content is shown. Spot clicks come back through
 * Click_Button, which either moves the player or asks the suitcase to close. The player's position
 * lives in Suitcase.PlayerSpotIndex, so every bag and the suitcase read the same value. Items and
 * the player are placed by copying anchors and offsets from a spot's RectTransform.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DralaTix.Core;

namespace DralaTix.Game.DonutPacker
{
    public class Bag : MonoBehaviour
    {
        public Suitcase Suitcase;
        public Image[] Image_Floors;
        public RectTransform ItemParent;
        public int MinItemCount;
        public int MaxItemCount;
        /// <summary>
        /// Suitcase.Anim_OnBagClose reads this as the bag that takes over this bag's items,
        /// transform and player when this bag slams shut.
        /// </summary>
        public Bag ChildBag; // No Child => last child
        public Spot[] Spots;

        /// <summary>
        /// Filled in Awake from Spots. Dictionary.Add throws on a repeated key, so every Spot in a
        /// bag needs a distinct SpotIndex.
        /// </summary>
        public Dictionary<int, Spot> SpotsMainIndexDic = new Dictionary<int, Spot>();

        [HideInInspector]
        public Player Player;
        /// <summary>
        /// Suitcase.Anim_OnBagClose also merges a closing bag's items into this dictionary, so it
        /// grows during the close animation.
        /// </summary>
        public Dictionary<int, RectTransform> Items = new Dictionary<int, RectTransform>(); // Items keyed by spot index

        private void Awake()
        {
            // Config SpotsMainIndexDic
            foreach (var spot in Spots)
            {
                SpotsMainIndexDic.Add(spot.SpotIndex, spot);
            }
        }

        /// <summary>
        /// Collects this bag's spots that have no item and picks one at random as the start. For
        /// example, with spots 3, 4 and 5 and an item on 4, the candidates are [3, 5]. The chosen
        /// index is written to the shared Suitcase.PlayerSpotIndex and the player is snapped there.
        /// Every spot is then tinted with Color_BagPlayer. It must run after CreateItems, because
        /// occupied spots are only known once Items is filled.
        /// </summary>
        public void SetPlayer(Player player) // No acumulation, shoud set once per game
        {
            Player = player;
            List<int> nonItems = new List<int>();
            for (int i = 0; i < Spots.Length; i++)
            {
                int curIndex = Spots[i].SpotIndex;
                if (!Items.ContainsKey(curIndex))
                {
                    nonItems.Add(curIndex);
                }
            }
            // The int overload of Random.Range excludes its upper bound, so the draw stays within
            // [0, Count).
            Suitcase.PlayerSpotIndex = nonItems[Random.Range(0, nonItems.Count)];
            SetRectTToSpot(player.RectT, Suitcase.PlayerSpotIndex);

            foreach (var spot in Spots)
            {
                spot.GetComponent<Image>().color = Suitcase.Color_BagPlayer;
            }
        }


        /// <summary>
        /// availableSpotIndexes is shared by all bags during Suitcase.Construct. Each item redraws
        /// from the whole list until it hits an index that belongs to this bag. It then spawns
        /// under ItemParent, is snapped to that spot and is recorded in Items. The index is removed
        /// from the list so no later bag reuses it. The draw loop only ends once the list still
        /// holds an index of this bag. An itemCount of zero or less spawns nothing.
        /// </summary>
        public void CreateItems(GameObject prefab_Item, int itemCount, List<int> availableSpotIndexes) // No accumulation
        {
            // Spawn Correct answer
            for (int i = 0; i < itemCount; i++)
            {
                int spotIndex;
                while (true)
                {
                    spotIndex = availableSpotIndexes[Random.Range(0, availableSpotIndexes.Count)];
                    if (SpotsMainIndexDic.ContainsKey(spotIndex))
                    { // spot belongs to this bag
                        break;
                    }
                }
                var itemRectT = prefab_Item.InstantiateUI<RectTransform>(ItemParent); 
                SetRectTToSpot(itemRectT, spotIndex);
                Items.Add(spotIndex, itemRectT);

                // The index was just read from the list, so Remove finds it; the exception only
                // guards that expectation.
                if (!availableSpotIndexes.Remove(spotIndex)) throw new System.ArgumentException("It should be removed");
            }
        }

        /// <summary>
        /// Only spots without items become clickable. Spots holding items keep their current
        /// IsInteractable, which stays false unless set elsewhere.
        /// </summary>
        public void InitInteractableButtons()
        {
            for (int i = 0; i < Spots.Length; i++)
            {
                int curIndex = Spots[i].SpotIndex;
                if (!Items.ContainsKey(curIndex))
                {
                    SpotsMainIndexDic[curIndex].IsInteractable = true;
                }
            }
        }

        /// <summary>
        /// A click on the spot the player already occupies counts as confirming the answer and
        /// closes the suitcase. Player.Click_Player uses this by passing PlayerSpotIndex. Any other
        /// spot moves the player there with a short tween.
        /// </summary>
        public void Click_Button(int spotIndex)
        {
            // if confirm correct 
            if (Suitcase.PlayerSpotIndex == spotIndex)
            {
                // Closed suitecase, send to Suitcase
                Suitcase.CloseSuitcase();
            }
            else
            {
                // Move player, calculate world position
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh2);
                // The index is updated before the tween starts, so a second click during the 0.1 s
                // move is compared against the new spot.
                Suitcase.PlayerSpotIndex = spotIndex;
                var spot = SpotsMainIndexDic[spotIndex];

                var spotRectT = spot.RectT;
                var playerRectT = Player.RectT;
                Vector3 preScale = playerRectT.localScale;
                // The original scale is put back two lines below, so only the position calculation
                // runs at scale 1.
                playerRectT.localScale = new Vector3(1, 1, 1); // This scale unbalances operation, modifiy it to new Vector3(1, 1, 1)
                Vector2 targetPosition = playerRectT.GetPositionRelativeToOther(spotRectT);
                playerRectT.localScale = preScale;

                // Tween to target
                if (LeanTween.isTweening(Player.gameObject))
                {
                    // cancel to prevent overflow
                    LeanTween.cancel(Player.gameObject);
                }
                // Animates anchoredPosition over 0.1 s with an ease-out curve. The Vector2 target
                // is widened to a Vector3 with z set to 0.
                LeanTween.value(Player.gameObject, (Vector3 position) =>
                {
                    playerRectT.anchoredPosition = position;
                }, playerRectT.anchoredPosition3D, targetPosition, 0.1f).setEaseOutQuad()
                    .setOnComplete(() =>
                {
                    // Set playerRectT anchor to spot's Rect T;
                    playerRectT.anchorMin = spotRectT.anchorMin;
                    // Once the tween ends, the player is re-anchored to the spot. Unlike
                    // SetRectTToSpot, the offsets are zeroed here instead of copied, so the player
                    // fills the spot's anchor box exactly.
                    playerRectT.anchorMax = spotRectT.anchorMax;
                    playerRectT.offsetMin = new Vector2(0, 0);
                    playerRectT.offsetMax = new Vector2(0, 0);
                });
            }
        }

        /// <summary>
        /// Anchors and offsets are relative to each transform's own parent. The copy therefore
        /// lines up with the spot only when both parents cover the same area.
        /// </summary>
        void SetRectTToSpot(RectTransform rectT, int spotIndex)
        {
            // Throws KeyNotFoundException when the index is not one of this bag's spots.
            var spot = SpotsMainIndexDic[spotIndex];
            var spotRectT = spot.RectT;

            // copy by value
            rectT.anchorMin = spotRectT.anchorMin;
            rectT.anchorMax = spotRectT.anchorMax;
            rectT.offsetMin = spotRectT.offsetMin;
            rectT.offsetMax = spotRectT.offsetMax;
        }
    }
}
