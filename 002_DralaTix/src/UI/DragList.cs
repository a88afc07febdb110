using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DralaTix.UnityEventExtend;
using DralaTix.Misc;

namespace DralaTix.UI
{
    /// <summary>
    /// Lays DragItems out as equal cells along one axis of RectT and lets the user drag one item at
    /// a time to reorder them. Construct links the items back to this list and lays them out.
    /// Pointer down focuses an item and brings it to the front. Dragging moves the focused item
    /// with the pointer and, when it crosses into another cell, reorders DragItems and tweens the
    /// others into their new slots. Release tweens it into its final slot. DragItems order is the
    /// display order, and UpdateTotal re-lays everything, including when the rect changes size.
    /// </summary>
    public class DragList : UIBehaviour
    {
        /// <summary>
        /// Which end index 0 sits at: LeftToRight starts at the left edge, RightToLeft at the
        /// right, DownToUp at the bottom, UpToDown at the top.
        /// </summary>
        public enum _StackAxis
        {
            LeftToRight,
            RightToLeft,
            DownToUp,
            UpToDown
        }

        public Canvas Canvas_ScreenSize;
        public RectTransform RectT;
        public _StackAxis StackAxis;

        public float TweenTime = 0.25f;
        public UnityEventGameObj EOnItemFocus;
        public UnityEventGameObj EOnItemDrag;
        public UnityEventGameObj EOnItemRelease;

        /// <summary>
        /// Assigning this does not move anything; call Construct or UpdateTotal afterwards.
        /// </summary>
        public List<DragItem> DragItems; // 0 indexed, setting this does not update

        public DragItem CurFocusedItem { get; private set; }

        /// <summary>
        /// Returns the anchored position of a cell's lower-left corner, relative to the lower-left
        /// anchors and pivot that UpdateTotal sets. E.g. width 400 with 4 items gives 100-wide
        /// cells: LeftToRight index 1 is x 100, while RightToLeft index 0 is 400 - 100 - 0 = 300.
        /// </summary>
        public Vector2 GetPosition(int index)
        {
            var cellSize = GetCellSize();
            switch (StackAxis)
            {
                case _StackAxis.LeftToRight:
                    return new Vector2(cellSize.x * index, 0);
                case _StackAxis.RightToLeft:
                    return new Vector2(RectT.rect.width - cellSize.x - cellSize.x * index, 0);
                case _StackAxis.DownToUp:
                    return new Vector2(0, cellSize.y * index);
                case _StackAxis.UpToDown:
                    return new Vector2(0, RectT.rect.height - cellSize.y - cellSize.y * index);
                default:
                    throw new ArgumentException("No other stackaxis");
            }
        }
        /// <summary>
        /// Divides the stacking dimension by the item count as floats, so an empty list gives an
        /// infinite cell size instead of throwing.
        /// </summary>
        public Vector2 GetCellSize()
        {
            if (StackAxis == _StackAxis.LeftToRight || StackAxis == _StackAxis.RightToLeft)
                return new Vector2(RectT.rect.width / DragItems.Count, RectT.rect.height);
            else
                return new Vector2(RectT.rect.width, RectT.rect.height / DragItems.Count);
        }

        /// <summary>
        /// Must run before any pointer events, since each item forwards its input to the list set
        /// here.
        /// </summary>
        public void Construct(List<DragItem> dragItems)
        {
            DragItems = dragItems;
            foreach (var dragItem in DragItems)
            {
                dragItem.Construct(this);
            }

            UpdateTotal();
        }

        public void TweenAllToCorrectPositions()
        {
            for (int i = 0; i < DragItems.Count; i++)
            {
                var newPos = GetPosition(i);
                DragItems[i].TweenToAnchorPos(newPos, TweenTime);
            }
        }

        public void SetEnabled(bool enabled)
        {
            foreach (var dragItem in DragItems)
            {
                dragItem.Image_Target.enabled = enabled;
            }

            // Disabling also releases any held item so it tweens back to its slot; OnItemRelease
            // ignores a null focus.
            if (!enabled)
                OnItemRelease(CurFocusedItem);
        }

        public void OnItemFocus(DragItem dragItem)
        {
            CurFocusedItem = dragItem;
            EOnItemFocus.Invoke(dragItem.gameObject);

            // Moving the item to the last sibling draws it above the other items while it is held.
            dragItem.RectT.SetSiblingIndex(RectT.childCount - 1);
        }

        public void OnItemDrag(DragItem dragItem, Vector2 deltaPointerPos)
        {
            // Ignores drag events from any item other than the focused one.
            if (CurFocusedItem != dragItem)
                return;

            var cellSize = GetCellSize();

            Vector2 newPos;
            int i;
            if (StackAxis == _StackAxis.LeftToRight || StackAxis == _StackAxis.RightToLeft)
            {
                // Negating here and subtracting below amounts to adding the pointer delta. With
                // Canvas_ScreenSize set, the pixels are rescaled as a share of the screen: on a
                // 1080-pixel-wide screen and a 540-wide canvas, a 108-pixel move right becomes
                // -0.1 of the screen, so -54, and the item moves 54 right.
                float xDelta = -deltaPointerPos.x;
                if (Canvas_ScreenSize != null)
                {
                    float percentage = xDelta / Screen.width;
                    xDelta = Canvas_ScreenSize.GetComponent<RectTransform>().rect.width * percentage;
                }

                newPos = dragItem.StartAnchorPos - new Vector2(xDelta, 0);

                // Clamping keeps the item inside the list rect. It also keeps GetIndexFromPos
                // within 0 to Count-1.
                if (newPos.x < 0)
                    newPos.x = 0;
                else if (newPos.x > RectT.rect.width - cellSize.x)
                    newPos.x = RectT.rect.width - cellSize.x;

                dragItem.RectT.anchoredPosition = newPos;
                i = GetIndexFromPos(newPos.x);
            }
            else
            {
                float yDelta = -deltaPointerPos.y;
                if (Canvas_ScreenSize != null)
                {
                    float percentage = yDelta / Screen.height;
                    yDelta = Canvas_ScreenSize.GetComponent<RectTransform>().rect.height * percentage;
                }

                newPos = dragItem.StartAnchorPos - new Vector2(0, yDelta);

                if (newPos.y < 0)
                    newPos.y = 0;
                else if (newPos.y > RectT.rect.height - cellSize.y)
                    newPos.y = RectT.rect.height - cellSize.y;

                dragItem.RectT.anchoredPosition = newPos;
                i = GetIndexFromPos(newPos.y);
            }

            // Once the item crosses into another cell, it moves to that index in the list. Every
            // other item then tweens to its new slot, while the dragged item keeps following the
            // pointer.
            if (dragItem != DragItems[i])
            {
                DragItems.Remove(dragItem);
                DragItems.Insert(i, dragItem);
                for (int j = 0; j < DragItems.Count; j++)
                {
                    if (DragItems[j] == dragItem)
                        continue;

                    DragItems[j].TweenToAnchorPos(GetPosition(j), TweenTime);

                }
            }
            EOnItemDrag.Invoke(dragItem.gameObject);
        }

        public void OnItemRelease(DragItem dragItem)
        {
            // Only the currently focused item can be released; null or stale calls do nothing.
            if (CurFocusedItem == null || dragItem == null || CurFocusedItem != dragItem)
                return;

            CurFocusedItem = null;
            var i = DragItems.IndexOf(dragItem);
            // Snaps the released item from wherever it was dropped into the slot that matches its
            // list index.
            DragItems[i].TweenToAnchorPos(GetPosition(i), TweenTime);
            EOnItemRelease.Invoke(dragItem.gameObject);
        }

        public void UpdateTotal()
        {
            // Clears any focus. Each item gets lower-left anchors and pivot so GetPosition offsets
            // apply from the list's lower-left corner, and is then placed and sized to one cell.
            CurFocusedItem = null;
            var cellSize = GetCellSize();
            for (int i = 0; i < DragItems.Count; i++)
            {
                DragItems[i].RectT.anchorMin = new Vector2(0, 0);
                DragItems[i].RectT.anchorMax = new Vector2(0, 0);
                DragItems[i].RectT.pivot = new Vector2(0, 0);
                DragItems[i].RectT.anchoredPosition = GetPosition(i);
                DragItems[i].RectT.SetSize(cellSize);
            }
        }

        /// <summary>
        /// Rounds to the nearest cell by adding half a cell before truncating. E.g. LeftToRight
        /// with 100-wide cells: position 160 gives (160 + 50) / 100 = 2.1, index 2. The reversed
        /// axes count from the far end: with 4 items, RightToLeft at 160 gives 4 - 1 - 2 = 1, the
        /// slot at x 200.
        /// </summary>
        public int GetIndexFromPos(float position)
        {
            var cellSize = GetCellSize();
            switch (StackAxis)
            {
                case _StackAxis.LeftToRight:
                    return (int)((position + cellSize.x / 2) / cellSize.x);
                case _StackAxis.RightToLeft:
                    return DragItems.Count - 1 - (int)((position + cellSize.x / 2) / cellSize.x);
                case _StackAxis.DownToUp:
                    return (int)((position + cellSize.y / 2) / cellSize.y);
                case _StackAxis.UpToDown:
                    return DragItems.Count - 1 - (int)((position + cellSize.y / 2) / cellSize.y);
                default:
                    throw new ArgumentException("No other stack axises");
            }
        }

        /// <summary>
        /// Re-lays out the cells whenever the rect is resized, which also drops any focus held at
        /// that moment.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            UpdateTotal();
        }
    }
}
