/*
 * Category filter bar above the game list. Construct maps each filter item by category and tints
 * the starting one opaque white. A click dims the previous item with Color_Disabled, tints the new
 * one and asks GameList to rebuild. Clicking the current category re-tints it and still rebuilds
 * the list.
 */
using DralaTix.Core;
using BrainPacket.Mid;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.UI.View.gameList
{
    public class SearchPanel : MonoBehaviour
    {
        public GameList GameList;
        public Color Color_Disabled;

        public List<SearchFilterItem> SearchFilterItems;
        public Dictionary<GameCategory, SearchFilterItem> SearchFilterItemsDic;
        private GameCategory curSearchCategory;

        public void Construct(GameCategory searchCategory)
        {
            curSearchCategory = searchCategory;

            SearchFilterItemsDic = new Dictionary<GameCategory, SearchFilterItem>();
            foreach (var item in SearchFilterItems)
            {
                // Add throws if two filter items share a category, and the lookups below throw for
                // a category with no item.
                SearchFilterItemsDic.Add(item.GameCategory, item);
            }

            SearchFilterItemsDic[searchCategory].Image.color = new Color(1, 1, 1, 1);
        }

        public void Click_FilterItem(GameCategory newGameCat)
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);

            SearchFilterItemsDic[curSearchCategory].Image.color = Color_Disabled;

            curSearchCategory = newGameCat;

            SearchFilterItemsDic[curSearchCategory].Image.color = new Color(1, 1, 1, 1);
            GameList.SetNewSearchCategories(newGameCat);
        }
    }

}
