/*
 * Implements a slide-to-unlock control: a handle moves along one axis inside RectT, with a
 * background strip stretched behind it. During a drag the handle moves by the pointer's offset
 * from where the press began, converted to canvas units and clamped between StartPos and EndPos.
 * Releasing at EndPos invokes OnUnlock; otherwise the handle tweens back. Positions are signed, so
 * right-to-left and up-to-down use negative values. SetTotalStart lays out the handle and strip
 * for the chosen direction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DralaTix.UI.slideUnlock;	
using DralaTix.Misc;

namespace DralaTix.UI {
	public class SlideUnlock : MonoBehaviour {
		/// <summary>
		/// Each value fixes the slide axis and whether positions along it grow positive or
		/// negative.
		/// </summary>
		public enum _Direction {
			LeftToRight,
			RightToLeft,
			DownToUp,
			UpToDown
		}

		public RectTransform RectT;

		public float HandleOffset = 1.5f;

		public Canvas Canvas_ScreenSize;

		public Handle Handle;
		public RectTransform HandleBG;
		public float HandleSlideBackTime = 0.5f;
		public LeanTweenType EaseBack = LeanTweenType.easeOutBounce;

		public _Direction Direction;
		public Vector2 StartPointerPos { get; private set; }
		public Vector2 StartAnchorPos { get; private set; }

		public UnityEvent OnUnlock;
		public bool IsEnabled = true;

		/// <summary>
		/// The farthest handle position is the track length minus the inset and the handle's
		/// length. For example, width 300, offset 1.5 and handle 60 give 238.5, or -238.5 right to
		/// left.
		/// </summary>
		public float EndPos {
			get {
				if (Direction == _Direction.LeftToRight || Direction == _Direction.RightToLeft)
					return (RectT.rect.width - HandleOffset - Handle.RectT.rect.width) * TimesDirection;
				else
					return (RectT.rect.height - HandleOffset - Handle.RectT.rect.height) * TimesDirection;
			}
		}
		public float StartPos	{	get { return HandleOffset * TimesDirection; } }

		/// <summary>
		/// Returns +1 for directions that move toward positive anchored positions and -1 for the
		/// others.
		/// </summary>
		public int TimesDirection {	get {if (Direction == _Direction.LeftToRight || Direction == _Direction.DownToUp)return 1; else return -1;	}	}

		public void OnHandleDown(Vector2 pointerPos) {
			if (!IsEnabled)return;
			StartPointerPos = pointerPos;
			StartAnchorPos = Handle.RectT.anchoredPosition;
			// Stops a running slide-back so it cannot overwrite the drag.
			LeanTween.cancel(Handle.gameObject);
		}

		public void OnHandleUp() {
			if (!IsEnabled)return;
			switch (Direction) {
				case _Direction.LeftToRight:
					// The drag clamps at EndPos, so unlocking needs the handle pulled to the very
					// end. This method does not move the handle after unlocking.
					if (Handle.RectT.anchoredPosition.x >= EndPos)
						OnUnlock.Invoke();
					else
						TweenToStartPos();
					break;

				case _Direction.RightToLeft:
					if (Handle.RectT.anchoredPosition.x <= EndPos)
						OnUnlock.Invoke();
					else
						TweenToStartPos();
					break;

				case _Direction.DownToUp:
					if (Handle.RectT.anchoredPosition.y >= EndPos)
						OnUnlock.Invoke();
					else
						TweenToStartPos();
					break;

				case _Direction.UpToDown:
					if (Handle.RectT.anchoredPosition.y <= EndPos)
						OnUnlock.Invoke();
					else
						TweenToStartPos();
					break;

				default:
					throw new ArgumentException("No other direction");
			}
		}

		public void OnHandleDrag(Vector2 pointerPos) {
			if (!IsEnabled)return;

			// This is the reversed offset from the press point, so subtracting it below adds the
			// pointer's movement to the starting handle position.
			var dir = StartPointerPos - pointerPos;
			// Pointer positions are in screen pixels, and scaling by canvas size over screen size
			// turns them into canvas units. A 200 pixel drag on a 1080 wide screen with a 540 wide
			// canvas moves 100 units. Without Canvas_ScreenSize, raw pixels are used.
			if (Canvas_ScreenSize != null) {
				if (Direction == _Direction.LeftToRight || Direction == _Direction.RightToLeft) {
					float wRatio = dir.x / Screen.width;
					dir.x = Canvas_ScreenSize.GetComponent<RectTransform>().rect.width * wRatio;
				}else {
					float hRatio = dir.y / Screen.height;
					dir.y = Canvas_ScreenSize.GetComponent<RectTransform>().rect.height * hRatio;
				}
			}

			Vector2 moveTo;
			if (Direction == _Direction.LeftToRight || Direction == _Direction.RightToLeft) {
				// The cross axis is pinned to 0.
				moveTo = new Vector2(StartAnchorPos.x - dir.x, 0);
				var startPos = StartPos; var endPos = EndPos;
				if (Direction == _Direction.LeftToRight) {
					if (moveTo.x < startPos) moveTo.x = startPos;
					if (moveTo.x > endPos) moveTo.x = endPos;
				}else {
					// Positions here are negative, so the bounds flip: StartPos is the upper bound
					// and EndPos the lower.
					if (moveTo.x > startPos) moveTo.x = startPos;
					if (moveTo.x < endPos) moveTo.x = endPos;
				}
			}else {
				moveTo = new Vector2(0, StartAnchorPos.y - dir.y);
				var endPos = EndPos; var startPos = StartPos;
				if (Direction == _Direction.DownToUp) {
					if (moveTo.y < startPos) moveTo.y = startPos;
					if (moveTo.y > endPos) moveTo.y = endPos;
				}else {
					if (moveTo.y > startPos) moveTo.y = startPos;
					if (moveTo.y < endPos) moveTo.y = endPos;
				}
			}
			Handle.RectT.anchoredPosition = moveTo;
			UpdateHandleBGSize();
		}

		public void SetEnabled(bool enabled) {
			IsEnabled = enabled;
		}

		public void TweenToStartPos() {
			Vector2 pos;
			if (Direction == _Direction.LeftToRight || Direction == _Direction.RightToLeft) {
				pos = new Vector2(StartPos, 0);
			}else {
				pos = new Vector2(0, StartPos);
			}
			// The Vector2 positions are passed as Vector3 and converted back when assigned. Each
			// step resizes the strip to follow the handle.
			LeanTween.value(Handle.gameObject, (Vector3 tweenPos) =>{
				Handle.RectT.anchoredPosition = tweenPos;
				UpdateHandleBGSize();
			}, Handle.RectT.anchoredPosition, pos, HandleSlideBackTime)
			.setEase(EaseBack)
			.setOnComplete(() => {
				// When the tween finishes, the strip is set to a size of 1 instead of the gap to
				// the handle.
				if (Direction == _Direction.LeftToRight || Direction == _Direction.RightToLeft)
					HandleBG.SetWidth(1);
				else
					HandleBG.SetHeight(1);
			});
		}

		/// <summary>
		/// Sizes the strip to span from its own anchored position to the handle's. With the handle
		/// at -120 and the strip at 0 right to left, the width is 120.
		/// </summary>
		void UpdateHandleBGSize() {
			switch (Direction) {
				case _Direction.LeftToRight:
					HandleBG.SetWidth(Handle.RectT.anchoredPosition.x - HandleBG.anchoredPosition.x);
					break;
				case _Direction.RightToLeft:
					HandleBG.SetWidth(-Handle.RectT.anchoredPosition.x + HandleBG.anchoredPosition.x);
					break;
				case _Direction.DownToUp:
					HandleBG.SetHeight(Handle.RectT.anchoredPosition.y - HandleBG.anchoredPosition.y);
					break;
				case _Direction.UpToDown:
					HandleBG.SetHeight(-Handle.RectT.anchoredPosition.y + HandleBG.anchoredPosition.y);
					break;
				default:
					throw new ArgumentException("No other direction");
			}
		}

		public void SetTotalStart() {
			var HandleSize = Handle.RectT.GetSize();
			// Each case anchors the handle to the start edge and stretches it across the cross
			// axis, inset by HandleOffset on both sides. It puts the pivot on that edge, so
			// anchoredPosition is the distance from it, and calls SetSize with the original length
			// saved in HandleSize.
			switch (Direction) {
				case _Direction.LeftToRight:
					Handle.RectT.anchorMin = new Vector2(0, 0);
					Handle.RectT.anchorMax = new Vector2(0, 1);
					Handle.RectT.pivot = new Vector2(0, 0.5f);
					Handle.RectT.anchoredPosition = new Vector2(HandleOffset * TimesDirection, 0);
					Handle.RectT.offsetMin = new Vector2(Handle.RectT.offsetMin.x, HandleOffset);
					Handle.RectT.offsetMax = new Vector2(Handle.RectT.offsetMax.x, -HandleOffset);
					Handle.RectT.SetSize(HandleSize.x, Handle.RectT.rect.height);
					break;
				case _Direction.RightToLeft:
					Handle.RectT.anchorMin = new Vector2(1, 0);
					Handle.RectT.anchorMax = new Vector2(1, 1);
					Handle.RectT.pivot = new Vector2(1, 0.5f);
					Handle.RectT.anchoredPosition = new Vector2(HandleOffset * TimesDirection, 0);
					Handle.RectT.offsetMin = new Vector2(Handle.RectT.offsetMin.x, HandleOffset);
					Handle.RectT.offsetMax = new Vector2(Handle.RectT.offsetMax.x, -HandleOffset);
					Handle.RectT.SetSize(HandleSize.x, Handle.RectT.rect.height);
					break;
				case _Direction.DownToUp:
					Handle.RectT.anchorMin = new Vector2(0, 0);
					Handle.RectT.anchorMax = new Vector2(1, 0);
					Handle.RectT.pivot = new Vector2(0.5f, 0);
					Handle.RectT.anchoredPosition = new Vector2(0, HandleOffset * TimesDirection);
					Handle.RectT.offsetMin = new Vector2(HandleOffset, Handle.RectT.offsetMin.y);
					Handle.RectT.offsetMax = new Vector2(-HandleOffset, Handle.RectT.offsetMax.y);
					Handle.RectT.SetSize(Handle.RectT.rect.width, HandleSize.y);
					break;
				case _Direction.UpToDown:
					Handle.RectT.anchorMin = new Vector2(0, 1);
					Handle.RectT.anchorMax = new Vector2(1, 1);
					Handle.RectT.pivot = new Vector2(0.5f, 1);
					Handle.RectT.anchoredPosition = new Vector2(0, HandleOffset * TimesDirection);
					Handle.RectT.offsetMin = new Vector2(HandleOffset, Handle.RectT.offsetMin.y);
					Handle.RectT.offsetMax = new Vector2(-HandleOffset, Handle.RectT.offsetMax.y);
					Handle.RectT.SetSize(Handle.RectT.rect.width, HandleSize.y);
					break;
				default:
					throw new ArgumentException("No other Directions");
			}
			// The strip copies the handle's layout, and its length is then set from the handle's
			// position.
			HandleBG.SetToSame(Handle.RectT);
			UpdateHandleBGSize();
		}
	}
}
