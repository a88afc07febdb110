/*
 * An integer range slider with a low and a high value between MinLimit and MaxLimit. The property
 * setters clamp values to keep MinLimit ≤ CurMinValue ≤ CurMaxValue ≤ MaxLimit, with MinLimit <
 * MaxLimit. Handle components call OnBeginDrag to record the focused handle and the starting
 * values. OnDrag then turns the pointer offset since the press into whole value steps and applies
 * them to those starting values. OnValueUpdate places the middle handle by offsets proportional to
 * the values, and OnValueChange fires only when a value actually changed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DralaTix.Core;
using DralaTix.UnityEventExtend;
using DralaTix.Misc;

namespace DralaTix.Prefab
{
    [ExecuteInEditMode]
    public class MinMaxSlider : UIBehaviour
    {
        #region HandleEnum
        public enum _HandleEnum { Mid, Left, Right }
        #endregion

        #region Unity Inspector
        public RectTransform RectT;
        public RectTransform BaseItem;
        public Button MidHandle;
        public Button LeftHandle;
        public Button RightHandle;
        #endregion

        #region HandleWidth
        /// <summary>
        /// The width is the left handle's rect height times its AspectRatioFitter ratio; a height
        /// of 40 with ratio 0.5 gives 20.
        /// </summary>
        float HandleWidth
        {
            get
            {
                float aspectRatio = LeftHandle.GetComponent<AspectRatioFitter>().aspectRatio;
                return LeftHandle.GetComponent<RectTransform>().rect.height * aspectRatio;
            }
        }
        #endregion

        #region MaxMoveSpace
        /// <summary>
        /// The distance from the mid of handle to the right to the mid of handle from the left of base item
        /// </summary>
        float MaxMoveSpace { get { return BaseItem.rect.width - HandleWidth; } }
        #endregion
        #region CurMinValue
        [SerializeField]
        int curMinValue;
        public int CurMinValue
        {
            get { return curMinValue; }
            set
            {
                // The value is clamped against the current bounds, so assignment order matters.
                // Setting the minimum above the current maximum stops it at the maximum.
                curMinValue = Mathf.Clamp(value, minLimit, curMaxValue);
            }
        }
        #endregion
        #region CurMaxValue
        [SerializeField]
        int curMaxValue;
        public int CurMaxValue
        {
            get { return curMaxValue; }
            set
            {
                // The maximum is clamped between the current minimum and maxLimit.
                curMaxValue = Mathf.Clamp(value, curMinValue, maxLimit);
            }
        }
        #endregion
        #region MinLimit
        [SerializeField]
        int minLimit;
        public int MinLimit
        {
            get { return minLimit; }
            set
            {
                minLimit = value;
                // Keeps at least a one-unit gap; with maxLimit 10, setting 12 stores 9.
                if (minLimit >= maxLimit) minLimit = maxLimit - 1;
            }
        }
        #endregion
        #region MaxLimit
        [SerializeField]
        int maxLimit;
        public int MaxLimit
        {
            get { return maxLimit; }
            set
            {
                maxLimit = value;
                // With minLimit 5, setting 3 stores 6.
                if (maxLimit <= minLimit) maxLimit = minLimit + 1;
            }
        }
        #endregion

        #region IsInteractable
        /// <summary>
        /// The getter reads only the middle handle's state, while the setter sets all three
        /// handles.
        /// </summary>
        public bool IsInteractable
        {
            get { return MidHandle.interactable; }
            set
            {
                MidHandle.interactable = value;
                LeftHandle.interactable = value;
                RightHandle.interactable = value;
            }
        }
        #endregion

        #region CurFocusedHandleEnum
        _HandleEnum curFocusedHandleEnum;
        #endregion
        #region OnBeginDrag_CurMinValue
        /// <summary>
        /// These are snapshots taken at drag start. OnDrag adds the total offset since the press to
        /// them, so repeated drag events do not accumulate.
        /// </summary>
        int beginDrag_CurMinValue;
        #endregion
        #region OnBeginDrag_CurMaxValue
        int beginDrag_CurMaxValue;
        #endregion

        #region E_OnValueChange
        public UnityEventPairInt OnValueChange;
        #endregion

        #region Construct
        /// <summary>
        /// Once maxLimit is opened, the limits are set. curMaxValue is then raised to the limit so
        /// that the minimum clamps only against the limits, and finally the maximum clamps against
        /// the new minimum. Limits 0..100 with values 30..70 store exactly 30..70. Each call adds
        /// another listener, and onValueChange must not be null.
        /// </summary>
        public void Construct(int minLimit, int maxLimit, int curMinValue, int curMaxValue, System.Action<int, int> onValueChange)
        {
            // the setters clamp against the opposite bound: open it first, so the new values are not clamped to the old ones
            this.maxLimit = int.MaxValue;
            MinLimit = minLimit;
            MaxLimit = maxLimit;
            this.curMaxValue = MaxLimit;
            CurMinValue = curMinValue;
            CurMaxValue = curMaxValue;
            OnValueChange.AddListener(onValueChange.Invoke);
            OnValueUpdate();
        }
        #endregion
        #region OnValueUpdate
        public void OnValueUpdate()
        {
            // Mid
            float leftPtg = (float)(CurMinValue - MinLimit) / (MaxLimit - MinLimit);
            // The handle's left and right offsets are fractions of MaxMoveSpace. With limits
            // 0..100, values 20..60 and MaxMoveSpace 300, the left offset is 60 and the right
            // offset is -120.
            float rightPtg = (float)(CurMaxValue - MinLimit) / (MaxLimit - MinLimit);
            MidHandle.GetComponent<RectTransform>().SetOffsetLeft(MaxMoveSpace * leftPtg);
            MidHandle.GetComponent<RectTransform>().SetOffsetRight(-MaxMoveSpace * (1 - rightPtg));
        }
        #endregion

        #region Events
        /// <summary>
        /// The base item is inset by half a handle width on each side, using the same computation
        /// as HandleWidth.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            float aspectRatio = LeftHandle.GetComponent<AspectRatioFitter>().aspectRatio;
            float width = LeftHandle.GetComponent<RectTransform>().rect.height * aspectRatio;
            BaseItem.SetOffsetLeft(width / 2);
            BaseItem.SetOffsetRight(-width / 2);
        }

        #region OnDrag
        public void OnDrag(PointerEventData eventData)
        {
            if (!IsInteractable) return;
            int minValue = curMinValue;
            int maxValue = curMaxValue;

            // The offset is measured from the press position, not from the last event. It is
            // converted to canvas units by canvas width over Screen.width; with a 1920-unit canvas
            // on a 960-pixel screen, each pixel is 2 units.
            float pixelMovementX = eventData.position.x - eventData.pressPosition.x;
            RectTransform canvasT = CoreManager.Inst.UIMGR.RectT_Canvas;
            pixelMovementX *= canvasT.rect.width / Screen.width;

            float movementPerValue = MaxMoveSpace / (MaxLimit - MinLimit);
            // The offset is divided by the distance per value and truncated toward zero.
            // MaxMoveSpace 300 over limits 0..100 gives 3 units per value, so a 10-unit drag gives
            // 3.
            int value = (int)(pixelMovementX / movementPerValue);
            switch (curFocusedHandleEnum)
            {
                case _HandleEnum.Mid:
                    // A middle drag keeps the width: the leading edge is set and clamped first,
                    // then the other edge follows at the saved distance. For 20..60 with limit 100
                    // and a value of 50, the maximum clamps to 100 and the minimum becomes 60. A
                    // value of 0 changes nothing.
                    int diff = curMaxValue - curMinValue;
                    if (value > 0)
                    {
                        CurMaxValue = beginDrag_CurMaxValue + value;
                        CurMinValue = curMaxValue - diff;
                    }
                    else if (value < 0)
                    {
                        CurMinValue = beginDrag_CurMinValue + value;
                        CurMaxValue = curMinValue + diff;
                    }
                    break;
                case _HandleEnum.Left:
                    CurMinValue = beginDrag_CurMinValue + value;
                    break;
                case _HandleEnum.Right:
                    CurMaxValue = beginDrag_CurMaxValue + value;
                    break;
                default: throw new System.ArgumentException("No other Handle");
            }
            OnValueUpdate();
            // Compares against the values captured on entry, so the event fires only on a real
            // change.
            if (minValue != curMinValue || maxValue != curMaxValue)
            {
                OnValueChange.Invoke(curMinValue, curMaxValue);
            }
        }
        #endregion
        #region OnBeginDrag
        public void OnBeginDrag(_HandleEnum handleEnum)
        {
            // While not interactable the snapshot is not taken, and OnDrag returns early as well.
            if (!IsInteractable) return;
            curFocusedHandleEnum = handleEnum;
            beginDrag_CurMinValue = CurMinValue;
            beginDrag_CurMaxValue = CurMaxValue;
        }
        #endregion
        #endregion
    }
}
