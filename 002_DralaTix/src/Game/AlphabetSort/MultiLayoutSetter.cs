/*
 * Switches between portrait and landscape layouts when its rect changes size, picking the expert
 * variant on level 3. A layout is applied only when the orientation differs from
 * CurScreenOrientation, so repeated resizes in one orientation do nothing, and the inspector value
 * decides whether the first layout is applied at all.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DralaTix.Game.AlphabetSort
{
    public class MultiLayoutSetter : UIBehaviour
    {
        protected override void OnRectTransformDimensionsChange()
        {
            this.UpdateLayout();
        }

        public void UpdateLayout()
        {
            // Wider than tall counts as landscape; a square rect counts as portrait.
            if (this.RectT.rect.width > this.RectT.rect.height)
            {
                if (this.CurScreenOrientation == ScreenOrientation.Portrait)
                {
                    if (this.GameMGR.Level == 3)
                    {
                        this.MultiLayout.SetLayout("landscape_expert");
                    }
                    else
                    {
                        this.MultiLayout.SetLayout("landscape_normal");
                    }
                    this.CurScreenOrientation = ScreenOrientation.Landscape;
                }
            }
            else if (this.CurScreenOrientation == ScreenOrientation.Landscape)
            {
                if (this.GameMGR.Level == 3)
                {
                    this.MultiLayout.SetLayout("portrait_expert");
                }
                else
                {
                    this.MultiLayout.SetLayout("portrait_normal");
                }
                this.CurScreenOrientation = ScreenOrientation.Portrait;
            }
        }

        public RectTransform RectT;

        /// <summary>
        /// Last applied orientation; UpdateLayout compares against it and updates it after each
        /// switch.
        /// </summary>
        public MultiLayoutSetter.ScreenOrientation CurScreenOrientation;

        public GameManager GameMGR;

        public MultiLayout MultiLayout;

        public enum ScreenOrientation
        {
            Landscape,
            Portrait
        }
    }
}
