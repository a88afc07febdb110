/*
 * One clickable row of the player list that shows a name and a portrait and reports its index when
 * clicked.
 */
using System;
using DralaTix.Misc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DralaTix.Prefab.playerSelector
{
    [ExecuteInEditMode]
    public class PlayerItem : UIBehaviour
    {
        public int Index { get; private set; }

        public Button Button;
        public RectTransform Mask;
        public Image Image_Portrait;
        public TextMeshProUGUI Text_Name;
        public int TextPosOffset;

        Action<int> click;

        public void Construct(string name, Sprite portrait, int index, Action<int> click)
        {
            Text_Name.text = name;

            // A null portrait keeps the sprite already on the image.
            if (portrait != null)
            {
                Image_Portrait.sprite = portrait;
            }

            Index = index;
            this.click = click;
        }

        protected override void OnRectTransformDimensionsChange()
        {
            // Places the name just right of the portrait mask, plus TextPosOffset, whenever the
            // rect resizes.
            Text_Name.rectTransform.anchoredPosition = new Vector2(Mask.GetPosRightAnchored() + TextPosOffset, 0);
        }

        public virtual void Click_Button()
        {
            // Index is the position in the selector's PlayerInfos.
            click(Index);
        }
    }
}
