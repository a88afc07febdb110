/*
 * A grid cell's click target: it keeps fixed grid coordinates and passes pointer-down events to
 * the callback given in Construct, but only while Clickable is true.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

using DralaTix.Misc;

namespace DralaTix.Game.SpinBoard.board {
    public class Item_Button : MonoBehaviour, IPointerDownHandler {
        [Disabled]
        public int X, Y;
        [Disabled]
        public bool Clickable;

        private Action<Item_Button> onClick;

        public void Construct(int x, int y, bool clickable, Action<Item_Button> onClick) {
            this.X = x;
            this.Y = y;

            this.Clickable = clickable;
            this.onClick = onClick;
        }

        /// <summary>
        /// Fires on press rather than release; Board.Del_Click checks Clickable again.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData) {
            if (!Clickable)
                return;

            onClick(this);
        }
    }
}
