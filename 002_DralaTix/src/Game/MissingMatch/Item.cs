/*
 * A single grid copy. Construct orients and mirrors its inner wrapper, removes one random
 * descendant when it is the odd copy, and reports clicks through the callback it was given;
 * HideAndDestroy and Highlight animate it out or pulse it.
 */
using DralaTix.GameMisc;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DralaTix.Game.MissingMatch
{
    public class Item : MonoBehaviour
    {
        public RectTransform RectT;
        public RectTransform RectT_Wrapper;
        public ShowHide ShowHide;

        private Action<Item> onClick;

        public void Construct(bool isMissing, float zRotation, Vector2 scale, Action<Item> onClick)
        {
            this.RectT.localScale = new Vector3(0, 0, 0);

            // Rotate adds to the prefab's existing z rotation rather than replacing it.
            this.RectT_Wrapper.Rotate(0, 0, zRotation);
            this.RectT_Wrapper.localScale = scale;

            this.onClick = onClick;
            if (isMissing)
            {
                List<RectTransform> childRects = new List<RectTransform>();
                // GetComponentsInChildren lists the wrapper itself first, so drawing from index 1
                // removes a descendant, never the wrapper. The wrapper needs at least one child
                // RectTransform, or the index is out of range.
                this.RectT_Wrapper.GetComponentsInChildren(childRects);
                RectTransform toDelete = childRects[UnityEngine.Random.Range(1, childRects.Count)];
                Destroy(toDelete.gameObject);
            }

            this.Show();
        }

        public void Click()
        {
            this.onClick(this);
        }

        private void Show()
        {
            this.ShowHide.Show(); 
        }

        public void HideAndDestroy()
        {
            this.ShowHide.Hide(() =>
            {
                Destroy(this.gameObject);
            });
        }

        public void Highlight()
        {
            Vector3 normalScale = this.RectT_Wrapper.localScale;
            // Multiplying the signed scale keeps the mirroring, e.g. (-1, 1) grows to (-1.3, 1.3)
            // and then tweens back.
            Vector3 bigScale = new Vector3(this.RectT_Wrapper.localScale.x * 1.3f, this.RectT_Wrapper.localScale.y * 1.3f, 1);
                
            LeanTween.value(this.RectT_Wrapper.gameObject, (value) =>
            {
                this.RectT_Wrapper.localScale = new Vector3(value.x, value.y, 1);
            }, normalScale, bigScale, 0.25f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
            {
                LeanTween.value(this.RectT_Wrapper.gameObject, (value) =>
                {
                    this.RectT_Wrapper.localScale = value;
                }, bigScale, normalScale, 0.25f).setEase(LeanTweenType.easeInQuad);
            });
        }
    }
}
