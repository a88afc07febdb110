/*
 * Adds a toggleable selection highlight to a player list item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Prefab.multiPlayerSelector
{
    public class PlayerItemSelect : playerSelector.PlayerItem
    {
        public Image Image_Highlight;
        public bool IsSelected;

        public Color Color_Selected;
        public Color Color_Unselected;

        public void SetIsSelected(bool isSelected)
        {
            // The color follows IsSelected only through this method; setting the field directly
            // leaves the highlight unchanged.
            IsSelected = isSelected;

            if (IsSelected)
            {
                Image_Highlight.color = Color_Selected;
            }
            else
            {
                Image_Highlight.color = Color_Unselected;
            }
        }

        public override void Click_Button()
        {
            // Toggles before forwarding, so the click handler sees the new state.
            SetIsSelected(!IsSelected);
            base.Click_Button();
        }
    }
}
