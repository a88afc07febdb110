/*
 * Detects a four-way swipe from one tracked touch. OnPointerDown picks the touch that just began.
 * Update then feeds each frame's finger movement, in inches, into a sliding time window. A swipe
 * fires either when the distance in that window passes the goal or when the finger is released,
 * and its direction comes from the last non-zero movement.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DralaTix.Core;
using DralaTix.UnityEventExtend;

namespace DralaTix.Prefab {
	public class Swiper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
		public float CurTime {get; private set;}
		public float CurDistance	{	get; private set;	}

		private Vector2 prevPos;
		private Vector2 lastDelta;
		public UnityEventMoveDirection OnSwipe;

		[Tooltip("This is the timelimit used to control when the Distance will decrease if the current \"Time\" have reached this limit")]
		[SerializeField]
		private float maxTimeLimit = 0.1f;

		[Tooltip("This is the distanceGoal variable which is used to know when the distance of the moving finger have moved fast enough until it will trigger a returnvalue of True")]
		[SerializeField]
		private float distanceInchGoal = 0.08f;
		[SerializeField]
		private float defaultDPI = 100;

		int fingerID = -1;

		void Reset() {
			CurTime = 0;
			CurDistance = 0;
		}

		private bool UpdateDistance(float distance) {
			CurTime += Time.deltaTime;
			// Screen.dpi is 0 when the device cannot report it, so a fallback keeps the conversion
			// to inches defined.
			var dpi = (Screen.dpi == 0 ? defaultDPI : Screen.dpi);
			CurDistance += distance / dpi;

			// Keeps only the last maxTimeLimit seconds and scales the distance down in proportion.
			// With a limit of 0.1 and CurTime at 0.12, one sixth of the distance is removed and
			// CurTime returns to 0.1.
			if (CurTime > maxTimeLimit) {
				float passed = CurTime - maxTimeLimit;
				float ratio = passed/CurTime;

				CurTime -= passed;
				CurDistance *= 1-ratio;
			}

			if (CurDistance > distanceInchGoal)
				return true;
			return false;
		}

		private Vector2 deltaPos {
			get {
				return Array.Find(Input.touches, t => t.fingerId == fingerID).position - prevPos;
			}
		}

		private void Update() {
			if (fingerID != -1) {
				MyDebug.Log("CurDistance: "+CurDistance+"\nCurTime: "+CurTime);
				// Only non-zero movement is kept, so a finger that pauses still reports the
				// direction it last moved in.
				if (deltaPos.magnitude > 0) {
					lastDelta = deltaPos;
				}
				var result = UpdateDistance(deltaPos.magnitude);
				if (result) {
					MyDebug.Log("Reached by speed");
					MoveDirection d = GetMoveDirection();
					if (d != MoveDirection.None) {
						if (OnSwipe != null)
							OnSwipe.Invoke(d);
						fingerID = -1;
					}
				}else{
					prevPos = Array.Find(Input.touches, t => t.fingerId == fingerID).position;
				}
			}

			foreach (Touch touch in Input.touches) {
				if (touch.fingerId == fingerID) {
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						// An ended or canceled tracked touch is handled as a release. That release
						// can report None when no movement was recorded.
						OnPointerUp(null);
					}
					MyDebug.Log(touch.position);
				}
			}
		}

		private MoveDirection GetMoveDirection() {
			lastDelta.Normalize();
			// Equal components cover the zero vector, so no recorded movement gives None, as does
			// an exact diagonal.
			if (lastDelta.x == lastDelta.y)
				return MoveDirection.None;

			if (Mathf.Abs(lastDelta.x) > Mathf.Abs(lastDelta.y)) {
				if (lastDelta.x > 0)
					return MoveDirection.Right;
				else
					return MoveDirection.Left;
			} else {
				if (lastDelta.y > 0)
					return MoveDirection.Up;
				else
					return MoveDirection.Down;
			}
		}

		public void OnPointerDown(PointerEventData eventData) {
			if (Input.touchCount == 0)return;
			foreach (var touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					this.fingerID = touch.fingerId;
					break;
				}
			}
			// If no touch is in the Began phase, fingerID keeps its previous value and Array.Find
			// can return a default touch at the origin.
			prevPos = Array.Find(Input.touches, t => t.fingerId == fingerID).position;
			lastDelta = default(Vector2);
			Reset();
		}
		public void OnPointerUp(PointerEventData eventData) {
			if (fingerID == -1)return;
			if (OnSwipe != null) {
				MyDebug.Log("Reached by Release");
				OnSwipe.Invoke(GetMoveDirection());
			}
			fingerID = -1;
		}
	}
}
