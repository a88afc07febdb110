/*
 * Builds a drop-down list. Construct clears the old entries, creates one Item prefab per string
 * under the content rect and resets the caption to DefaultItemString. The scroller's active state
 * serves as the open flag, which Click_MainButton toggles. Picking an entry closes the menu, shows
 * that entry's text in the caption and then calls the caller's callback with its index.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace BrineRex.Prefab
{
    public class DropDownScrollMenu : MonoBehaviour
    {
        public bool IsOpen
        {
            get
            {
                return RectT_Scroller.gameObject.activeSelf;
            }
        }
        public RectTransform RectT_Scroller;
        public RectTransform RectT_ContentItems;
        public TextMeshProUGUI Text;
        public string DefaultItemString;
        public int ItemHeight;
        public GameObject Prefab_Item;
        public List<dropDownScrollMenu.Item> Items;
        int curIndex;
        public int CurIndex
        {
            get
            {
                return curIndex;
            }
            set
            {
                curIndex = value;
                // A value of -1 means nothing is selected and shows the default caption. Any other
                // value indexes Items, so it must lie within the list that was built.
                if (curIndex == -1) Text.text = DefaultItemString;
                else Text.text = Items[value].Text.text;
            }
        }


        public void Construct(string[] items, Action<int> click_Item)
        {
            ClearItems();

            // The content height is the item count times ItemHeight, so 5 items at height 40 give
            // 200.
            RectT_ContentItems.SetHeight(ItemHeight * items.Length);

            for (int i = 0; i < items.Length; i++)
            {
                var item = Prefab_Item.InstantiateUI<dropDownScrollMenu.Item>(RectT_ContentItems);
                item.Construct(items[i], i, index =>
                {
                    CloseMenu();
                    // The caption is updated before the caller's callback runs, so the callback
                    // already sees the new CurIndex.
                    CurIndex = index;
                    click_Item.Invoke(index);
                });
                Items.Add(item);
            }

            // A rebuild always starts with no selection.
            CurIndex = -1;
        }


        public void OpenMenu()
        {

            RectT_Scroller.gameObject.SetActive(true);
            // The content's anchored Y is reset to 0 on every open.
            RectT_ContentItems.SetPosYAnchor(0);
        }

        public void CloseMenu()
        {
            RectT_Scroller.gameObject.SetActive(false);
        }

        public void Click_MainButton()
        {
            if (IsOpen)
            {
                CloseMenu();
            }
            else
            {
                OpenMenu();
            }
        }

        public void ClearItems()
        {
            foreach (var item in Items)
            {
                Destroy(item.gameObject);
            }
            Items.Clear();

            // Collapsing the content height keeps it matched to the now empty list.
            RectT_ContentItems.SetHeight(0);
        }
    }
}
