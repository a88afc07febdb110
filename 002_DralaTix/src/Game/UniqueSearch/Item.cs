/*
 * Drives one clickable shape item. Construct sets its color, sprite, scale, starting rotation and
 * optional texture, then shows it. When OnSpawned is invoked, a coroutine waits a frame, shrinks
 * the shape and drops it at a random local position inside the range given by its parent. Update
 * then spins it at a fixed rate, and Click hands the item to the GameManager. HideAndDestroy plays
 * the hide animation and destroys the object only once that animation's callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Misc;
using DralaTix.GameMisc;

namespace DralaTix.Game.UniqueSearch
{
    public class Item : MonoBehaviour
    {
        public RectTransform ShapeRectT;

        [SerializeField]
        ShowHide showHide;
        [SerializeField]
        UnityEngine.UI.Image shape;
        [SerializeField]
        UnityEngine.UI.Image mask;
        [SerializeField]
        UnityEngine.UI.Image texture;

        public GameManager GameMGR;
        public Sprite Shape
        {
            get
            {
                return shape.sprite;
            }
            private set
            {
                shape.sprite = value;
                // The mask takes the same sprite so that the masked texture keeps the shape's
                // outline.
                mask.sprite = value;
            }
        }
        public Color Color
        {
            get
            {
                return shape.color;
            }
            private set
            {
                shape.color = value;
            }
        }
        public Sprite Texture
        {
            get
            {
                return texture.sprite;
            }
            private set
            {
                texture.sprite = value;
                // A null sprite disables the texture Image instead of leaving it drawn with no
                // sprite.
                if (value == null)
                    texture.enabled = false;
                else
                    texture.enabled = true;
            }
        }

        public RotationType RotationType;

        public int StartRotationZ;

        private void OnSpawned()
        {
            StartCoroutine(Coro_Start());
        }
        IEnumerator Coro_Start()
        {
            // Yields one frame before measuring and moving the shape.
            yield return null;

            var size = ShapeRectT.GetSize();
            // Scales both sides by three quarters, e.g. 200x100 becomes 150x75.
            size *= 0.75f;
            ShapeRectT.SetSize(size);
            var rect = ShapeRectT.GetParentFitLocalPosOffsets();
            ShapeRectT.localPosition = new Vector2(UnityEngine.Random.Range(rect.xMin, rect.xMax), UnityEngine.Random.Range(rect.yMin, rect.yMax));
        }

        public void Construct(GameManager gameMGR, Color color, Shape shape, Sprite texture, RotationType rotationType, float startRotationZ)
        {
            GameMGR = gameMGR;
            Color = color;
            this.Shape = shape.Sprite;
            ShapeRectT.localScale = new Vector3(shape.Scale, shape.Scale, 1);
            this.RotationType = rotationType;
            // Only the stored value is truncated; the applied angle keeps the float, so 45.9 is
            // stored as 45 but rotated by 45.9.
            StartRotationZ = (int)startRotationZ;
            ShapeRectT.localEulerAngles = new Vector3(0, 0, startRotationZ);

            Texture = texture;

            showHide.Show();
        }

        void Update()
        {
            // Spins at 30 degrees per second, scaled by frame time; any other RotationType leaves
            // the shape still.
            if (RotationType == RotationType.Clockwise)
                ShapeRectT.Rotate(0, 0, 30 * Time.deltaTime);
            else if (RotationType == RotationType.CounterClockwise)
                ShapeRectT.Rotate(0, 0, -30 * Time.deltaTime);
        }

        public void Click()
        {
            GameMGR.Click_Item(this);
        }

        public void HideAndDestroy()
        {
            showHide.Hide(() =>
            {
                ShapeRectT.StretchOffsetAndAnchorFully();
                Destroy(transform.gameObject);
            });
        }
    }
}
