/*
 * Extension methods for Unity's RectTransform that resize, re-anchor, measure, hit-test and
 * animate UI elements, mostly while keeping the element's pivot where it was on screen. Resizing
 * moves only offsetMax and then restores localPosition, and several helpers build on each other:
 * SetAnchorsToRectEdges uses the GetPos*Local edge readers and SetAnchorsWithoutResize, which in
 * turn uses SetSize. The outer-position getters compute a spot just past a screen or parent edge,
 * and Tween_MoveToEdge animates localPosition toward it through LeanTween. Helpers that read the
 * parent cast it to RectTransform, so they need the element to sit under a RectTransform parent.
 */
using UnityEngine;
using System;

namespace DralaTix.Misc {
    public static class RectTExtend {

        /// <summary>
        /// Resizes by moving only the right edge (offsetMax.x) by the size difference, which drags
        /// the pivot along, then restores the old localPosition so the rect grows or shrinks around
        /// its pivot. Example: width 100 to 60 with pivot.x 0.5 gives xDif 40; the right edge moves
        /// in 40, the pivot shifts left 20, and restoring x moves the rect right 20, so each side
        /// shrinks by 20.
        /// </summary>
        public static void SetWidth(this RectTransform rectT, float width) {
        	float curX = rectT.localPosition.x;
			float oldWidth = rectT.rect.width;
        	float xDif = oldWidth - width;
        	
        	rectT.offsetMax = new Vector2( rectT.offsetMax.x - xDif, rectT.offsetMax.y );
        	rectT.localPosition = new Vector3( curX, rectT.localPosition.y, rectT.localPosition.z );
        }


        /// <summary>
        /// Same technique as SetWidth on the vertical axis: the top edge moves by the height
        /// difference and localPosition.y is restored so the rect resizes around its pivot.
        /// </summary>
        public static void SetHeight(this RectTransform rectT, float height) {
        	float curY = rectT.localPosition.y;
			float oldHeight = rectT.rect.height;
        	float yDif = oldHeight - height;
        	
        	rectT.offsetMax = new Vector2( rectT.offsetMax.x, rectT.offsetMax.y - yDif );
        	rectT.localPosition = new Vector3( rectT.localPosition.x, curY, rectT.localPosition.z );
        }

        /// <summary>
        /// Square shortcut that passes the same value as width and height.
        /// </summary>
        public static void SetSize(this RectTransform rectT, float size) {
        	SetSize(rectT, size, size);
        }


        /// <summary>
        /// Applies both axis changes in one offsetMax write and one localPosition restore, so the
        /// rect resizes around its pivot exactly as SetWidth and SetHeight would together.
        /// </summary>
        public static void SetSize(this RectTransform rectT, float width, float height) {
        	float curX = rectT.localPosition.x;
        	float curY = rectT.localPosition.y;
        	float oldHeight = rectT.rect.height;
        	float oldWidth = rectT.rect.width;
        	float yDif = oldHeight - height;
        	float xDif = oldWidth - width;
        	
        	rectT.offsetMax = new Vector2( rectT.offsetMax.x - xDif, rectT.offsetMax.y - yDif );
        	rectT.localPosition = new Vector3( curX, curY, rectT.localPosition.z );
        }

        public static void SetSize(this RectTransform rectT, Vector2 size) {
        	SetSize(rectT, size.x, size.y);
        }

        /// <summary>
        /// Reads rect size rather than sizeDelta, so it gives the real drawn size even when anchors
        /// are stretched and sizeDelta holds only the difference from the anchor area.
        /// </summary>
        public static Vector2 GetSize(this RectTransform rectT) {
        	return new Vector2(rectT.rect.width, rectT.rect.height);
        }

        /// <summary>
        /// Copies anchors, anchored position, offsets, pivot and scale from other; parent and
        /// rotation are left as they are.
        /// </summary>
        public static void SetToSame(this RectTransform rectT, RectTransform other) {
        	rectT.anchorMax 		= other.anchorMax;
			rectT.anchorMin 		= other.anchorMin;
			rectT.anchoredPosition 	= other.anchoredPosition;
			rectT.offsetMax 		= other.offsetMax;
			rectT.offsetMin 		= other.offsetMin;
			rectT.pivot 			= other.pivot;
			rectT.localScale 		= other.localScale;
        }

        /// <summary>
        /// The four offset setters change one edge and keep the other component; offsetMin holds
        /// left/bottom from the min anchor and offsetMax holds right/top from the max anchor, so
        /// with stretched anchors each call resizes instead of moving.
        /// </summary>
        public static void SetOffsetLeft(this RectTransform rectT, float value) {
        	rectT.offsetMin = new Vector2(value, rectT.offsetMin.y);
        }

        public static void SetOffsetRight(this RectTransform rectT, float value) {
        	rectT.offsetMax = new Vector2(value, rectT.offsetMax.y);
        }

        public static void SetOffsetBot(this RectTransform rectT, float value) {
        	rectT.offsetMin = new Vector2(rectT.offsetMin.x, value);
        }

        public static void SetOffsetTop(this RectTransform rectT, float value) {
        	rectT.offsetMax = new Vector2(rectT.offsetMax.x, value); 
        }

        public static void SetOuterScreenPosition(this RectTransform rectT, Direction direction) {
        	rectT.localPosition = GetOuterScreenPosition(rectT, direction);
        }

        public static void SetOuterScreenPosition(this RectTransform rectT, Direction direction, Vector2 screenSize) {
        	rectT.localPosition = GetOuterScreenPosition(rectT, direction, screenSize);
        }

        /// <summary>
        /// Returns a localPosition that puts the element just outside the screen edge, treating the
        /// parent's local origin as screen centre. Screen.height / 2 is integer division, so an odd
        /// height loses the half pixel. Example Up: height 1080, rect height 200, pivot.y 0.5 gives
        /// y = 540 + 100 = 640, putting the bottom edge at 540. Down uses (1 - pivot) so the top
        /// edge lands on the lower border.
        /// </summary>
        public static Vector3 GetOuterScreenPosition(this RectTransform rectT, Direction direction) {
        	switch(direction) {
        		case Direction.Up:
					return new Vector3(
        				rectT.localPosition.x, 
        				0 + Screen.height / 2 + rectT.rect.height * rectT.pivot.y, 
						rectT.localPosition.z
					);
        		case Direction.Down:
					return new Vector3(
						rectT.localPosition.x, 
        				0 - Screen.height / 2 - rectT.rect.height * (1 - rectT.pivot.y), 
						rectT.localPosition.z
						);
				case Direction.Left:
					return new Vector3(
						0 - Screen.width / 2 - rectT.rect.width * (1 - rectT.pivot.x),
						rectT.localPosition.y, 
						rectT.localPosition.z
						);
				case Direction.Right:
					return new Vector3(
						0 + Screen.width / 2 + rectT.rect.width * rectT.pivot.x,
						rectT.localPosition.y, 
						rectT.localPosition.z
						);
				default:
					throw new ArgumentException("No other direction");
        	}
        }

        /// <summary>
        /// Same placement as the screen-size overload, but with a caller-given screen size and
        /// float division, so no rounding occurs.
        /// </summary>
        public static Vector3 GetOuterScreenPosition(this RectTransform rectT, Direction direction, Vector2 screenSize) {
        	switch(direction) {
        		case Direction.Up:
					return new Vector3(
        				rectT.localPosition.x, 
        				0.0f + screenSize.y / 2.0f + rectT.rect.height * rectT.pivot.y, 
						rectT.localPosition.z
						);
        		case Direction.Down:
					return new Vector3(
						rectT.localPosition.x, 
        				0.0f - screenSize.y / 2.0f - rectT.rect.height * (1.0f - rectT.pivot.y), 
						rectT.localPosition.z
						);
				case Direction.Left:
					return new Vector3(
						0.0f - screenSize.x / 2.0f - rectT.rect.width * (1.0f - rectT.pivot.x),
						rectT.localPosition.y, 
						rectT.localPosition.z
						);
				case Direction.Right:
					return new Vector3(
						0.0f + screenSize.x / 2.0f + rectT.rect.width * rectT.pivot.x,
						rectT.localPosition.y, 
						rectT.localPosition.z
						);
				default:
					throw new ArgumentException("No other direction");
        	}
        }

        public static void SetOuterParentPosition(this RectTransform rectT, Direction direction) {
        	rectT.localPosition = GetOuterParentPosition(rectT, direction);
        }

        /// <summary>
        /// Same edge placement as GetOuterScreenPosition, but measured from half the parent's rect
        /// size around the local origin, so the element ends just outside the parent rather than
        /// the screen.
        /// </summary>
        public static Vector3 GetOuterParentPosition(this RectTransform rectT, Direction direction) {
			var parentSizeDelta = ((RectTransform)rectT.parent).GetSize();
			switch(direction) {
				case Direction.Up:
					return new Vector3(
						rectT.localPosition.x,
						0.0f + parentSizeDelta.y / 2.0f + rectT.rect.height * rectT.pivot.y,
						rectT.localPosition.z
						);
        		case Direction.Down:
					return new Vector3(
						rectT.localPosition.x,
        				0.0f - parentSizeDelta.y / 2.0f - rectT.rect.height * (1.0f - rectT.pivot.y),
						rectT.localPosition.z
						);
				case Direction.Left:
					return new Vector3(
						0.0f - parentSizeDelta.x / 2.0f - rectT.rect.width * (1.0f - rectT.pivot.x),
						rectT.localPosition.y, 
						rectT.localPosition.z
						);
				case Direction.Right:
					return new Vector3(
						0.0f + parentSizeDelta.x / 2.0f + rectT.rect.width * rectT.pivot.x,
						rectT.localPosition.y, 
						rectT.localPosition.z
						);
				default:
					throw new ArgumentException("No other direction");
        	}
        }

        /// <summary>
        /// Anchored setters work relative to the anchor reference point, the Local setters relative
        /// to the parent's pivot; each keeps the other components unchanged.
        /// </summary>
        public static void SetPosXAnchor(this RectTransform rectT, float value) {
			rectT.anchoredPosition = new Vector2(value, rectT.anchoredPosition.y);
		}
		
		public static void SetPosYAnchor(this RectTransform rectT, float value) {
			rectT.anchoredPosition = new Vector2(rectT.anchoredPosition.x, value);
		}
		
		public static void SetPosXLocal(this RectTransform rectT, float value) {
			rectT.localPosition = new Vector3(value, rectT.localPosition.y, rectT.localPosition.z);
		}
		
		public static void SetPosYLocal(this RectTransform rectT, float value) {
			rectT.localPosition = new Vector3(rectT.localPosition.x, value, rectT.localPosition.z);
		}

		/// <summary>
		/// Edge positions are the pivot position minus the part of the rect on that side of the
		/// pivot. Example: anchoredPosition.x 50, width 100, pivot.x 0.25 gives left 25 and right
		/// 50 + 75 = 125. Scale and rotation are not applied.
		/// </summary>
		public static float GetPosLeftAnchored(this RectTransform rectT) {
			float pos		= rectT.anchoredPosition.x;
			float width 	= rectT.rect.width;
			float pivotX 	= rectT.pivot.x;
			
			pos -= width * pivotX;
			
			return pos;
		}
		
		public static float GetPosRightAnchored(this RectTransform rectT) {
			float pos		=  rectT.anchoredPosition.x;
			float width 	=  rectT.rect.width;
			float pivotX 	=  rectT.pivot.x;
			
			pos += width * (1-pivotX);
			
			return pos;
		}
		
		public static float GetPosTopAnchored(this RectTransform rectT) {
			float pos		= rectT.anchoredPosition.y;
			float height 	= rectT.rect.height;
			float pivotY 	= rectT.pivot.y;
			
			pos += height * (1-pivotY);
			
			return pos;
		}
		
		public static float GetPosBotAnchored(this RectTransform rectT) {
			float pos		= rectT.anchoredPosition.y;
			float height 	= rectT.rect.height;
			float pivotY 	= rectT.pivot.y;
			
			pos -= height * pivotY;
			
			return pos;
		}

		/// <summary>
		/// Same edge arithmetic as the Anchored readers, but starting from localPosition, so
		/// results are in the parent's local space around its pivot.
		/// </summary>
		public static float GetPosLeftLocal(this RectTransform rectT) {
			float pos		= rectT.localPosition.x;
			float width 	= rectT.rect.width;
			float pivotX 	= rectT.pivot.x;
			
			pos -= width * pivotX;
			
			return pos;
		}
		
		public static float GetPosRightLocal(this RectTransform rectT) {
			float pos		=  rectT.localPosition.x;
			float width 	=  rectT.rect.width;
			float pivotX 	=  rectT.pivot.x;
			
			pos += width * (1-pivotX);
			
			return pos;
		}
		
		public static float GetPosTopLocal(this RectTransform rectT) {
			float pos		= rectT.localPosition.y;
			float height 	= rectT.rect.height;
			float pivotY 	= rectT.pivot.y;
			
			pos += height * (1-pivotY);
			
			return pos;
		}
		
		public static float GetPosBotLocal(this RectTransform rectT) {
			float pos		= rectT.localPosition.y;
			float height 	= rectT.rect.height;
			float pivotY 	= rectT.pivot.y;
			
			pos -= height * pivotY;
			
			return pos;
		}

		/// <summary>
		/// Changing pivot alone keeps anchoredPosition and so shifts the rect; this moves
		/// anchoredPosition by the pivot change times size to cancel that. Example: width 200,
		/// pivot.x 0.5 to 1 gives deltaPivot.x -100, so anchoredPosition.x rises by 100 and the
		/// rect stays where it was.
		/// </summary>
		public static void SetPivotAndKeepUIPosition(this RectTransform rectT, Vector2 pivot) {
			var size 		= new Vector2(rectT.rect.width, rectT.rect.height);
			
			var deltaPivot 	= new Vector2(-((pivot.x - rectT.pivot.x) * size.x), -((pivot.y - rectT.pivot.y) * size.y)); 
			
			rectT.pivot		= pivot;
			rectT.anchoredPosition = new Vector2(rectT.anchoredPosition.x - deltaPivot.x, rectT.anchoredPosition.y - deltaPivot.y);
		}
		
		/// <summary>
		/// Anchors at the parent's corners plus zero offsets make the rect fill its parent exactly.
		/// </summary>
		public static void StretchOffsetAndAnchorFully(this RectTransform rectT) {
			rectT.anchorMin 	= new Vector2(0.0f, 0.0f);
			rectT.anchorMax 	= new Vector2(1.0f, 1.0f);
			rectT.offsetMin 	= new Vector2(0.0f, 0.0f);
			rectT.offsetMax 	= new Vector2(0.0f, 0.0f);;
		}

		/// <summary>
		/// Keeps current anchors and only zeroes offsets, so the rect fills the area between its
		/// anchors.
		/// </summary>
		public static void StretchOffsetFully(this RectTransform rectT) {
			rectT.offsetMin 	= new Vector2(0.0f, 0.0f);
			rectT.offsetMax 	= new Vector2(0.0f, 0.0f);
		}

		/// <summary>
		/// Takes other's bounds centre in rectT's local space, adds rectT's anchoredPosition, then
		/// shifts from centre to other's pivot by (pivot - 0.5) times size. The result is other's
		/// pivot expressed in the same frame as rectT.anchoredPosition, the value Intersect
		/// compares against.
		/// </summary>
		public static Vector2 GetPositionRelativeToOther(this RectTransform rectT, RectTransform other) {
			var localPos 	= rectT.anchoredPosition;
			var relative 	= RectTransformUtility.CalculateRelativeRectTransformBounds(rectT, other);
			var pos			= localPos + new Vector2(relative.center.x, relative.center.y);

			pos.x  += -(other.rect.width / 2.0f) + other.pivot.x * other.rect.width; 
			pos.y  += -(other.rect.height / 2.0f) + other.pivot.y * other.rect.height;

			return pos;
		}

		/// <summary>
		/// Builds both rects from their pivot positions minus pivot times size in one shared frame.
		/// The comparisons are strict, so rects that only touch at an edge (A.xMax 100, B.xMin 100)
		/// do not count as intersecting.
		/// </summary>
		public static bool Intersect(this RectTransform rectTA, RectTransform rectTB) {
			var localPosA			= rectTA.anchoredPosition;
			var localPosB 			= rectTA.GetPositionRelativeToOther(rectTB);
			var rectA				= new Rect(localPosA.x - rectTA.pivot.x * rectTA.rect.width, localPosA.y - rectTA.pivot.y * rectTA.rect.height, rectTA.rect.width, rectTA.rect.height);
			var rectB 				= new Rect(localPosB.x - rectTB.pivot.x * rectTB.rect.width, localPosB.y - rectTB.pivot.y * rectTB.rect.height, rectTB.rect.width, rectTB.rect.height);
			
			if (rectA.xMin < rectB.xMax &&
				rectA.xMax > rectB.xMin &&
				rectA.yMin < rectB.yMax &&
				rectA.yMax > rectB.yMin) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Setting anchors through the properties keeps offsets, which would resize and move the
		/// rect; SetSize restores the old size and the saved localPosition puts it back in place.
		/// </summary>
		public static void SetAnchorsWithoutResize(this RectTransform rectT, Vector2 anchorMin, Vector2 anchorMax) {
			var oldSize				= new Vector2(rectT.rect.width, rectT.rect.height);
			var oldLocalPos			= rectT.localPosition;

			rectT.anchorMin 		= anchorMin;
			rectT.anchorMax 		= anchorMax;
			rectT.SetSize(oldSize.x, oldSize.y);
			rectT.localPosition 	= oldLocalPos;
		}

		/// <summary>
		/// Converts each edge from parent-centred local coordinates to a 0..1 fraction from the
		/// parent's lower-left corner, which assumes a centre-pivoted parent. Example: parent width
		/// 400, left edge local -100 gives (-100 + 200) / 400 = 0.25. Anchors then hug the rect
		/// without changing its size or position.
		/// </summary>
		public static void SetAnchorsToRectEdges(this RectTransform rectT) {
			var parentRectT			= (RectTransform)rectT.parent;
			var parentSizeDelta 	= new Vector2(parentRectT.rect.width, parentRectT.rect.height);

			float posLeft 			= rectT.GetPosLeftLocal() + parentSizeDelta.x / 2.0f;
			float posBot 			= rectT.GetPosBotLocal() + parentSizeDelta.y / 2.0f;
			float posRight 			= rectT.GetPosRightLocal() + parentSizeDelta.x / 2.0f;
			float posTop			= rectT.GetPosTopLocal() + parentSizeDelta.y / 2.0f;

			rectT.SetAnchorsWithoutResize(new Vector2(posLeft / parentSizeDelta.x, posBot / parentSizeDelta.y), 
										  new Vector2(posRight / parentSizeDelta.x, posTop / parentSizeDelta.y));
		}

		/// <summary>
		/// Returns the unsigned shortest angle in degrees between two headings, in 0..180. Example:
		/// 350 to 10 gives -340, wrapped to 20; 10 to 350 gives 340, folded to 20. The single wrap
		/// means differences at or beyond 360 in size are not normalised.
		/// </summary>
		public static float AngleDelta(float curAngle, float targetAngle) {
			targetAngle -= curAngle;
			curAngle 	=  0;
			
			if(targetAngle < 0) {
				targetAngle =  360+(targetAngle);
			}
			if(targetAngle > 180) {
				targetAngle = (180- (targetAngle-180));
			}
			return targetAngle;			
		}

		/// <summary>
		/// Gives the min and max localPosition that keep the element inside its parent, splitting
		/// the spare space by pivot. Example at pivot 0.5: parent 800 wide, element 200 gives
		/// -300..300. If the element is larger than its parent, min exceeds max and the Rect has
		/// negative size.
		/// </summary>
		public static Rect GetParentFitLocalPosOffsets(this RectTransform rectT) {
			var parentSizeDelta 	= ((RectTransform)rectT.parent).GetSize();
			var sizeDelta 			= rectT.GetSize();
			var pivot				= rectT.pivot;

			Vector2 parentFitDelta 	= new Vector2(parentSizeDelta.x - sizeDelta.x, parentSizeDelta.y - sizeDelta.y);

			float localPosMinX 		= -parentFitDelta.x * (1.0f - pivot.x);
			float localPosMaxX 		= +parentFitDelta.x * (pivot.x);
			float localPosMinY 		= -parentFitDelta.y * (1.0f - pivot.y);
			float localPosMaxY 		= +parentFitDelta.y * (pivot.y);

			return Rect.MinMaxRect(localPosMinX, localPosMinY, localPosMaxX, localPosMaxY);	
		}

		/// <summary>
		/// Temporarily parents under other so a zero localPosition puts this pivot on other's
		/// pivot; SetParent keeps world position by default, so returning to the old parent keeps
		/// that spot. The sibling index is restored because re-parenting appends the element as
		/// last child, which changes draw order.
		/// </summary>
		public static void SetToSamePosition(this RectTransform rectT, RectTransform other) {
			var curParent 	= (RectTransform)rectT.parent;
			int childIndex 	= rectT.GetSiblingIndex();

			rectT.SetParent(other);
			rectT.localPosition = new Vector3(0, 0, 0);
			rectT.SetParent(curParent);
			rectT.SetSiblingIndex(childIndex);
		}

		public static LTDescr Tween_MoveToEdge(this RectTransform rectT, Direction direction, float time) {
			return Tween_MoveToEdge(rectT, direction, time, LeanTweenType.easeOutQuad, null);
		}

		public static LTDescr Tween_MoveToEdge(this RectTransform rectT, Direction direction, float time, LeanTweenType tweenType) {
			return Tween_MoveToEdge(rectT, direction, time, tweenType, null);
		}

		/// <summary>
		/// Animates only one axis of localPosition from its current value to just outside the
		/// parent edge; the target is computed once at the start, so later parent resizes are not
		/// followed. The callback re-reads localPosition each frame so changes to the other axes
		/// survive. An unsupported direction throws from GetOuterParentPosition before any tween
		/// starts.
		/// </summary>
		public static LTDescr Tween_MoveToEdge(this RectTransform rectT, Direction direction, float time, LeanTweenType tweenType = LeanTweenType.easeOutQuad, Action onComplete = null) {
			if(direction == Direction.Up || direction == Direction.Down) {
				float targetPos = rectT.GetOuterParentPosition(direction).y;
				return LeanTween.value(rectT.gameObject, 
									   (float value) => {	Vector3 pos = rectT.localPosition;
									   				pos.y = value;
									   				rectT.localPosition = pos;},
									   rectT.localPosition.y,
									   targetPos,
									   time).setEase(tweenType).setOnComplete(onComplete);
			}
			
			float targetPosHoriz = rectT.GetOuterParentPosition(direction).x;
			return LeanTween.value(rectT.gameObject, 
									(float value) => {	Vector3 pos = rectT.localPosition;
									   				pos.x = value;
									   				rectT.localPosition = pos;},
									rectT.localPosition.x,
									targetPosHoriz,
									time).setEase(tweenType).setOnComplete(onComplete);
		}

		public static LTDescr Tween_MoveToMiddle(this RectTransform rectT, float time) {
			return Tween_MoveToMiddle(rectT, time, LeanTweenType.easeOutQuad, null);
		}

		public static LTDescr Tween_MoveToMiddle(this RectTransform rectT, float time, LeanTweenType tweenType) {
			return Tween_MoveToMiddle(rectT, time, tweenType, null);
		}

		/// <summary>
		/// Tweens localPosition to the parent's local origin on x and y, keeping the current z.
		/// </summary>
		public static LTDescr Tween_MoveToMiddle(this RectTransform rectT, float time, LeanTweenType tweenType, Action onComplete) {
			return LeanTween.moveLocal(	rectT.gameObject, 
										new Vector3(0, 0, rectT.localPosition.z), 
										time).setEase(tweenType).setOnComplete(onComplete);
		}

		public static LTDescr Tween_MoveToAnchorPos(this RectTransform rectT, Vector2 targetPos, float time) {
			return Tween_MoveToAnchorPos(rectT, targetPos, time, LeanTweenType.easeOutQuad, null);
		}

		public static LTDescr Tween_MoveToAnchorPos(this RectTransform rectT, Vector2 targetPos, float time, LeanTweenType tweenType) {
			return Tween_MoveToAnchorPos(rectT, targetPos, time, tweenType, null);
		}

		/// <summary>
		/// Tweens a Vector3 built from the 2D positions with z 0, and each frame's value is
		/// narrowed back to Vector2 when assigned to anchoredPosition.
		/// </summary>
		public static LTDescr Tween_MoveToAnchorPos(this RectTransform rectT, Vector2 targetPos, float time, LeanTweenType tweenType, Action onComplete) {
			return LeanTween.value(rectT.gameObject,
								   (Vector3 pos) => { rectT.anchoredPosition = pos; } ,
								   (Vector3)rectT.anchoredPosition,
								   (Vector3)targetPos,
								   time).setEase(tweenType).setOnComplete(onComplete);
		}



    }
}
