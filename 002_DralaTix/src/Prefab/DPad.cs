/*
 * Turns touch input into a four-way direction pad. Every frame, Update raycasts the most recent
 * touch against the UI and compares the first hit with the four button images. When a button is
 * hit, it sets CurDirection and invokes that direction's event. Because this runs each frame, the
 * event fires on every frame the touch stays on the button. The CurDirection setter fades the
 * arrow images: the previously pressed arrow returns to the colour captured in Awake, and the new
 * one fades to ColorPushed.
 */
using DralaTix.Core;
using DralaTix.Misc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DralaTix.Prefab
{
    public class DPad : MonoBehaviour
    {
        /// <summary>
        /// Taken from the up arrow in Awake and used as the released colour for all four arrows.
        /// </summary>
        Color orgColor;

        public Color ColorPushed;

        public UnityEvent OnArrowUp;
        public UnityEvent OnArrowDown;
        public UnityEvent OnArrowLeft;
        public UnityEvent OnArrowRight;

        /// <summary>
        /// The arrow images are only recoloured. Hit-testing uses the separate button images below.
        /// </summary>
        public Image Image_ArrowUp;
        public Image Image_ArrowDown;
        public Image Image_ArrowLeft;
        public Image Image_ArrowRight;

        public Image Image_ButtonUp;
        public Image Image_ButtonDown;
        public Image Image_ButtonLeft;
        public Image Image_ButtonRight;

        Direction? curDirection;
        public Direction? CurDirection
        {
            get
            {
                return curDirection;
            }
            set
            {
                // The old arrow fades back to orgColor over 0.1 s only when the direction actually
                // changes, so holding one direction causes no repeated fades.
                if (curDirection != null) if (curDirection != value) GetImageFromDirection(curDirection.Value).CrossFadeColor(orgColor, 0.1f, false, true);
                if (curDirection != value)
                {
                    curDirection = value;
                    if (curDirection != null)
                    {
                        GetImageFromDirection(curDirection.Value).CrossFadeColor(ColorPushed, 0.1f, false, true);

                    }
                }
            }
        }

        void Awake()
        {
            // This must run before any CurDirection change, or arrows would fade to a default
            // colour.
            orgColor = Image_ArrowUp.color;
        }

        void Update()
        {
            PointerEventData pointerData = new PointerEventData(EventSystem.current);

            if (Input.touchCount > 0)
            {

            }
            else
            {
                // With no touches, any highlighted arrow is released.
                CurDirection = null;
                return;
            }

            // Only the last touch in the list is tested. Other simultaneous touches are ignored.
            pointerData.position = Input.touches[Input.touchCount - 1].position;

            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerData, results);

            if (results.Count > 0)
            {
                // The first raycast result is the topmost UI element under the touch.
                GameObject hitObject = results[0].gameObject;
                if (hitObject == Image_ButtonUp.gameObject)
                {
                    CurDirection = Direction.Up;
                    OnArrowUp.Invoke();
                }
                else if (hitObject == Image_ButtonDown.gameObject)
                {
                    CurDirection = Direction.Down;
                    OnArrowDown.Invoke();
                }
                else if (hitObject == Image_ButtonLeft.gameObject)
                {
                    CurDirection = Direction.Left;
                    OnArrowLeft.Invoke();
                }
                else if (hitObject == Image_ButtonRight.gameObject)
                {
                    CurDirection = Direction.Right;
                    OnArrowRight.Invoke();
                }
                else
                {
                    // A touch on anything other than a button releases the pad without firing an
                    // event.
                    CurDirection = null;
                }
            }
            else
            {
                CurDirection = null;
            }
        }

        /// <summary>
        /// Maps a direction to the arrow image that is highlighted, not to the button that is
        /// hit-tested.
        /// </summary>
        Image GetImageFromDirection(Direction direction)
        {
            switch (direction)
            {
                case Direction.Up: return Image_ArrowUp;
                case Direction.Down: return Image_ArrowDown;
                case Direction.Left: return Image_ArrowLeft;
                case Direction.Right: return Image_ArrowRight;
                default: throw new ArgumentException("No other direction");
            }
        }
    }
}
