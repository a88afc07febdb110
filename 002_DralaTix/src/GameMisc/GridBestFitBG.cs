/*
 * Sizes a background rect to wrap a GridBestFit grid, adding an outline on each side equal to the
 * grid spacing times OutlineOGridSpacePercent. The change animates over 0.4 seconds while playing
 * and applies at once in edit mode.
 */
using DralaTix.Misc;
using UnityEngine;

namespace DralaTix.GameMisc
{
    public class GridBestFitBG : MonoBehaviour
    {
        public RectTransform RectT;

        public GridBestFit OGrid;
        public float OutlineOGridSpacePercent;


        public void UpdateBGSize()
        {
            if (OGrid.CellCountX <= 0 || OGrid.CellCountY <= 0) return;

            var size = OGrid.TotalSize;

            // Total for both sides, e.g. spacing 10 and percent 0.5 give 10, so a 230x170 grid
            // yields a 240x180 background.
            var outline = OGrid.GridLayoutGroup.spacing.x * OutlineOGridSpacePercent * 2f;
            // Exact float comparison; when the size already matches, no tween starts.
            if (RectT.rect.width == size.x + outline && RectT.rect.height == size.y + outline) return; //no change in size

            if (Application.isPlaying)
            {
                LeanTween.value(gameObject,
                    width => { RectT.SetWidth(width); }, RectT.rect.width,
                    size.x + OGrid.GridLayoutGroup.spacing.x * OutlineOGridSpacePercent * 2f, 0.4f).setEase(LeanTweenType
                    .easeOutQuad);
                LeanTween.value(gameObject,
                    height => { RectT.SetHeight(height); }, RectT.rect.height,
                    size.y + OGrid.GridLayoutGroup.spacing.x * OutlineOGridSpacePercent * 2f, 0.4f).setEase(LeanTweenType
                    .easeOutQuad);
            }
            else
            {
                RectT.SetWidth(size.x + OGrid.GridLayoutGroup.spacing.x * OutlineOGridSpacePercent * 2f);
                RectT.SetHeight(size.y + OGrid.GridLayoutGroup.spacing.x * OutlineOGridSpacePercent * 2f);
            }
        }
    }
}
