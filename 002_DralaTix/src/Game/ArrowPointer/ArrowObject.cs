/*
 * Places a block of arrows at a random spot inside the manager's arrow area, with one focused
 * arrow that can point differently from the rest. Construct must run first. It stores the manager,
 * sizes the block, picks a position clear of the last result popup, turns every arrow to one
 * random direction, then sets Direction and turns the focused arrow to match it.
 * OnScreensizeChanged resizes the block, pulls it back inside a 10-unit margin and moves the
 * shared result popup template onto the focused arrow. Kill starts the hide animation and
 * OnHideDone destroys the object.
 */
using DralaTix.Misc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using TMPro;
using UnityEngine;
using DralaTix.GameMisc;

namespace DralaTix.Game.ArrowPointer
{
    public class ArrowObject : MonoBehaviour
    {
        public RectTransform RectT;
        public Animator Animator;

        /// <summary>
        /// Block height is StackYSize times 100; e.g. 1.5 gives 150, and with WidthRatio 2 the
        /// width is 300.
        /// </summary>
        public float StackYSize;

        public float WidthRatio;

        /// <summary>
        /// Indexed by focusedArrowIndex, which can reach 4, so the array needs at least five
        /// entries whenever gameIndex is not 0.
        /// </summary>
        public RectTransform[] Arrows;
        public DralaTix.Misc.Direction Direction { get; private set; }

        private IntSecure focusedArrowIndex;
        private IntSecure gameIndex;

        public GameManager GameMGR { get; private set; }
        public RectTransform RectMeasure { get; private set; }

        public void Construct(GameManager gameMGR, int gameIndex)
        {
            GameMGR = gameMGR;
            RectMeasure = gameMGR.NonActionObjects.ArrowArea;
            this.gameIndex = gameIndex;

            // Game index 0 always focuses the third arrow; any other index picks 0 to 4, because
            // the int overload of Random.Range excludes its upper bound.
            if (this.gameIndex == 0)
            {
                focusedArrowIndex = 2;
            }
            else
            {
                focusedArrowIndex = UnityEngine.Random.Range(0, 5);
            }


            var height = StackYSize * 100;

            RectT.SetHeight(height);

            RectT.SetWidth(height * WidthRatio);
            // Re-rolls until the block no longer overlaps the last result popup, keeping a 10-unit
            // gap to the area edges; e.g. a 300x150 block in an 800x600 area lands at x 10..490, y
            // 10..440.
            do
            {
                RectT.anchoredPosition = new Vector2(
                    UnityEngine.Random.Range(10f,
                        (RectMeasure.rect.width - RectT.rect.width - 10f)),
                    UnityEngine.Random.Range(10f,
                        (RectMeasure.rect.height - RectT.rect.height - 10f)));
            } while (GameMGR.LastResultPopupRectT != null && RectT.Intersect(gameMGR.LastResultPopupRectT));

            // With the template parented to the focused arrow, zero offsets make its edges match
            // its anchors there; SetParent keeps world placement, so it stays over that arrow once
            // back under ArrowArea.
            GameMGR.NonActionObjects.ResultPopupTemplate.SetParent(focusedArrow);
            GameMGR.NonActionObjects.ResultPopupTemplate.offsetMin = new Vector2(0, 0);
            GameMGR.NonActionObjects.ResultPopupTemplate.offsetMax = new Vector2(0, 0);
            GameMGR.NonActionObjects.ResultPopupTemplate.SetParent(GameMGR.NonActionObjects.ArrowArea);


            Vector3 rotation;
            // Random.Range(0, 4) yields 0 to 3; the switch maps each named Direction to a Z
            // rotation and throws if the cast gives any other value.
            DralaTix.Misc.Direction randomDirectionPattern = (DralaTix.Misc.Direction) UnityEngine.Random.Range(0, 4);
            switch (randomDirectionPattern)
            {
                case DralaTix.Misc.Direction.Up:
                    rotation = new Vector3(0, 0, 90);
                    break;
                case DralaTix.Misc.Direction.Right:
                    rotation = new Vector3(0, 0, 0);
                    break;
                case DralaTix.Misc.Direction.Left:
                    rotation = new Vector3(0, 0, 180);
                    break;
                case DralaTix.Misc.Direction.Down:
                    rotation = new Vector3(0, 0, 270);
                    break;
                default:
                    throw new System.ArgumentException("No other random could happen");
            }

            // Every arrow, the focused one included, gets the pattern rotation first; the focused
            // one is overwritten below.
            foreach (var arrow in Arrows)
            {
                arrow.eulerAngles = rotation;
            }


            // For game 0 the focused direction is drawn on its own, so it may equal the pattern
            // and look like the others.
            if (gameIndex == 0)
            {
                Direction = (DralaTix.Misc.Direction) UnityEngine.Random.Range(0, 4);

                if (Direction == DralaTix.Misc.Direction.Up)
                {
                    focusedArrow.eulerAngles = new Vector3(0, 0, 90);
                }

                if (Direction == DralaTix.Misc.Direction.Down)
                {
                    focusedArrow.eulerAngles = new Vector3(0, 0, 270);
                }

                if (Direction == DralaTix.Misc.Direction.Left)
                {
                    focusedArrow.eulerAngles = new Vector3(0, 0, 180);
                }

                if (Direction == DralaTix.Misc.Direction.Right)
                {
                    focusedArrow.eulerAngles = new Vector3(0, 0, 0);
                }
            }
            else
            {
                // Redraws until the focused direction differs from the pattern, so the focused
                // arrow always stands out.
                do
                {
                    Direction = (DralaTix.Misc.Direction) UnityEngine.Random.Range(0, 4);
                } while (Direction == randomDirectionPattern);

                if (Direction == DralaTix.Misc.Direction.Up)
                {
                    focusedArrow.eulerAngles = new Vector3(0, 0, 90);
                }

                if (Direction == DralaTix.Misc.Direction.Down)
                {
                    focusedArrow.eulerAngles = new Vector3(0, 0, 270);
                }

                if (Direction == DralaTix.Misc.Direction.Left)
                {
                    focusedArrow.eulerAngles = new Vector3(0, 0, 180);
                }

                if (Direction == DralaTix.Misc.Direction.Right)
                {
                    focusedArrow.eulerAngles = new Vector3(0, 0, 0);
                }
            }

            OnScreensizeChanged();
        }

        private RectTransform focusedArrow
        {
            get { return Arrows[focusedArrowIndex]; }
        }

        /// <summary>
        /// Only fires the animator trigger; the object stays alive until OnHideDone runs.
        /// </summary>
        public void Kill()
        {
            Animator.SetTrigger("hide");
        }

        public void OnHideDone()
        {
            Destroy(gameObject);
        }

        public void OnScreensizeChanged()
        {
            var height = StackYSize * 100;

            RectT.SetHeight(height);

            RectT.SetWidth(height * WidthRatio);
            // Each axis is clamped separately: a coordinate below 10 is raised to 10, otherwise a
            // far edge past the area size minus 10 is pulled back.
            if (RectT.anchoredPosition.x < 10)
            {
                RectT.anchoredPosition = new Vector2(10, RectT.anchoredPosition.y);
            }
            else if (RectT.anchoredPosition.x + RectT.rect.width > RectMeasure.rect.width - 10)
            {
                RectT.anchoredPosition = new Vector2((RectMeasure.rect.width - RectT.rect.width - 10),
                    RectT.anchoredPosition.y);
            }

            if (RectT.anchoredPosition.y < 10)
            {
                RectT.anchoredPosition = new Vector2(RectT.anchoredPosition.x
                    , 10);
            }
            else if (RectT.anchoredPosition.y + RectT.rect.height > RectMeasure.rect.height - 10)
            {
                RectT.anchoredPosition = new Vector2(RectT.anchoredPosition.x,
                    (RectMeasure.rect.height - RectT.rect.height - 10));
            }

            // Repeated here because the focused arrow's rect may have moved or been resized.
            GameMGR.NonActionObjects.ResultPopupTemplate.SetParent(focusedArrow);
            GameMGR.NonActionObjects.ResultPopupTemplate.offsetMin = new Vector2(0, 0);
            GameMGR.NonActionObjects.ResultPopupTemplate.offsetMax = new Vector2(0, 0);
            GameMGR.NonActionObjects.ResultPopupTemplate.SetParent(GameMGR.NonActionObjects.ArrowArea);
        }
    }
}
