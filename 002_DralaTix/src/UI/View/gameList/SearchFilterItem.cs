/*
 * Click_Button passes the GameCategory set on this item to SearchPanel.Click_FilterItem; Image is
 * only held here.
 */
using BrainPacket.Mid;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.UI.View.gameList
{
    public class SearchFilterItem : MonoBehaviour
    {
        public SearchPanel SearchPanel;
        public GameCategory GameCategory;
        public Image Image;
        public void Click_Button()
        {
            SearchPanel.Click_FilterItem(GameCategory);
        }
    }
}
