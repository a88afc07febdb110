/*
 * Slides a RectTransform along one screen axis with LeanTween, in from off-screen or out to
 * off-screen, over FlyTime. FlyIn activates the object, places it at the outer position that
 * GetOuterScreenPosition gives for the side, and tweens that axis to the requested coordinate with
 * Ease_FlyIn. FlyOut tweens from the current coordinate to the outer position with Ease_FlyOut,
 * then deactivates the object and calls back. Both cancel the object's running tweens first, so a
 * new fly replaces one in progress. The overloads without screenSize pass zero, which means the
 * current Screen size.
 */
using System;
using DralaTix.Misc;
using UnityEngine;

namespace DralaTix.GameMisc
{
    public class RectTFly : MonoBehaviour
    {
        public RectTransform RectT;

        public float FlyTime;
        public LeanTweenType Ease_FlyIn;
        public LeanTweenType Ease_FlyOut;

        /// <summary>
        /// Uses the current screen size for the off-screen position.
        /// </summary>
        public void FlyIn(DralaTix.Misc.Direction fromDirection, float position, Action onComplete)
        {
            FlyIn(fromDirection, position, Vector2.zero, onComplete);
        }

        /// <summary>
        /// Uses the current screen size for the off-screen target.
        /// </summary>
        public void FlyOut(DralaTix.Misc.Direction toDirection, Action onComplete)
        {
            FlyOut(toDirection, Vector2.zero, onComplete);
        }

        /// <param name="screenSize">leave zero will be assigned screen size automatically</param>
        public void FlyIn(DralaTix.Misc.Direction fromDirection, float position, Vector2 screenSize, Action onComplete)
        {
            // Zero means Screen.width by Screen.height, in pixels.
            if (screenSize == Vector2.zero)
            {
                screenSize = new Vector2(Screen.width, Screen.height);
            }

            Vector3 outerPosition = RectT.GetOuterScreenPosition(fromDirection, screenSize);

            LeanTween.cancel(gameObject);
            gameObject.SetActive(true);
            gameObject.transform.localPosition = outerPosition;
            // Each update changes only the moving axis and keeps the other from the current local
            // position; horizontal sides start from the outer x and vertical ones from the outer
            // y, ending at position.
            LeanTween.value(gameObject, _position =>
            {
                Vector3 tempLocalPos = RectT.localPosition;
                switch (fromDirection)
                {
                    case DralaTix.Misc.Direction.Up:
                    case DralaTix.Misc.Direction.Down:
                        RectT.localPosition = new Vector3(tempLocalPos.x, _position, tempLocalPos.z);
                        break;
                    case DralaTix.Misc.Direction.Left:
                    case DralaTix.Misc.Direction.Right:
                        RectT.localPosition = new Vector3(_position, tempLocalPos.y, tempLocalPos.z);
                        break;
                    // Any value other than the four sides throws on the first tween update.
                    default:
                        throw new ArgumentException("No other directions (cant from diagonal)");
                }
            }, fromDirection == DralaTix.Misc.Direction.Left || fromDirection == DralaTix.Misc.Direction.Right
                ? outerPosition.x
                : outerPosition.y, position, FlyTime).setOnComplete(onComplete).setEase(Ease_FlyIn);
        }

        /// <param name="screenSize">leave zero will be assigned screen size automatically</param>
        public void FlyOut(DralaTix.Misc.Direction toDirection, Vector2 screenSize, Action onComplete)
        {
            if (screenSize == Vector2.zero)
            {
                screenSize = new Vector2(Screen.width, Screen.height);
            }

            float position;
            // The target is the outer position's coordinate on the axis the object moves along.
            if (toDirection == DralaTix.Misc.Direction.Up || toDirection == DralaTix.Misc.Direction.Down)
            {
                position = RectT.GetOuterScreenPosition(toDirection, screenSize).y;
            }
            else
            {
                position = RectT.GetOuterScreenPosition(toDirection, screenSize).x;
            }

            LeanTween.cancel(gameObject);
            LeanTween.value(gameObject, _position =>
            {
                Vector3 tempLocalPos = RectT.localPosition;
                switch (toDirection)
                {
                    case DralaTix.Misc.Direction.Up:
                    case DralaTix.Misc.Direction.Down:
                        RectT.localPosition = new Vector3(tempLocalPos.x, _position, tempLocalPos.z);
                        break;
                    case DralaTix.Misc.Direction.Left:
                    case DralaTix.Misc.Direction.Right:
                        RectT.localPosition = new Vector3(_position, tempLocalPos.y, tempLocalPos.z);
                        break;
                    default:
                        throw new ArgumentException("No other directions (cant from diagonal)");
                }
            },
                toDirection == DralaTix.Misc.Direction.Left || toDirection == DralaTix.Misc.Direction.Right
                    ? RectT.localPosition.x
                    : RectT.localPosition.y, position, FlyTime).setOnComplete(() =>
            {
                // Deactivates before the callback, so the callback sees the object inactive.
                gameObject.SetActive(false);
                onComplete?.Invoke();
            }).setEase(Ease_FlyOut);
        }
    }
}
