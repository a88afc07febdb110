/*
 * Route marker that shows a turn shape with a direction and mirroring. TurnType picks the sprite
 * from GameMGR.TurnTypeSprites, Direction rotates the image, and Scale mirrors it. Construct
 * assigns the manager before TurnType because the TurnType setter reads it, then shows the marker;
 * Hide destroys it once its hide finishes.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.RouteTracker
{
    public class TurnPoint : MonoBehaviour
    {
        public RectTransform RectT;
        public ShowHide ShowHide;
        public Image Image;

        private TurnType turnType;
        private Direction direction;
        /// <summary>
        /// Grid step passed to Construct and stored unchanged.
        /// </summary>
        public Point MoveDelta;

        public GameManager GameMGR { get; private set; }

        public TurnType TurnType
        {
            get
            {
                return this.turnType;
            }
            set
            {
                this.turnType = value;
                switch (value)
                {
                    case TurnType.Straight:
                        this.Image.sprite = this.GameMGR.TurnTypeSprites.Straight;
                        break;
                    case TurnType.Turn:
                        this.Image.sprite = this.GameMGR.TurnTypeSprites.Turn;
                        break;
                    case TurnType.ZigZag:
                        this.Image.sprite = this.GameMGR.TurnTypeSprites.ZigZag;
                        break;
                    default:
                        // An undefined enum value throws rather than leaving the previous sprite
                        // in place.
                        throw new ArgumentException("No other TurnType");
                }
            }
        }

        public Direction Direction
        {
            get
            {
                return this.direction;
            }
            set
            {
                this.direction = value;
                // Angles are counter-clockwise about z, so an image drawn pointing up turns to
                // face left at 90 and right at 270. Up leaves the current rotation untouched.
                switch (this.direction)
                {
                    case Direction.Up:
                        break;

                    case Direction.Down:
                        this.Image.rectTransform.localEulerAngles = new Vector3(0, 0, 180);
                        break;

                    case Direction.Left:
                        this.Image.rectTransform.localEulerAngles = new Vector3(0, 0, 90);
                        break;

                    case Direction.Right:
                        this.Image.rectTransform.localEulerAngles = new Vector3(0, 0, 270);
                        break;

                    default:
                        throw new ArgumentException("No other direction");
                }
            }
        }

        public Vector2 Scale
        {
            get
            {
                return this.Image.rectTransform.localScale;
            }
            set
            {
                // z is forced to 1 so only x and y mirror, e.g. (-1, 1) flips the image
                // horizontally.
                this.Image.rectTransform.localScale = new Vector3(value.x, value.y, 1);
            }
        }

        public void Construct(GameManager gameMGR, TurnType turnType, Direction direction, Point scale, Point moveDelta)
        {
            this.GameMGR = gameMGR;
            this.TurnType = turnType;
            this.Direction = direction;
            // Point components become the scale, so a Point of (1, -1) flips the image vertically.
            this.Scale = new Vector2(scale.X, scale.Y);
            this.MoveDelta = moveDelta;


            this.ShowHide.Show();
        }

        public void Hide()
        {
            this.ShowHide.Hide(() =>
            {
                Destroy(this.gameObject);
            });
        }
    }
}
