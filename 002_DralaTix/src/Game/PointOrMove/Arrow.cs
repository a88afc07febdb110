/*
 * A moving arrow whose color, pointing direction and moving direction make up one Point or Move
 * prompt. Construct sizes it from the screen diagonal, sets its speed and turns it to face its
 * pointing direction. SetNewData later restyles the same arrow with short tweens. Update moves it
 * every frame and hands it to GameManager.DespawnArrow once it has fully left the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using MyLib;
using MyLib.Extends;

namespace DralaTix.Game.PointOrMove
{
    public class Arrow : MonoBehaviour
    {
        GameManager gameMGR;
        public RectTransform RectT;
        float moveSpeed;
        public Image Image;

        [HideInInspector]
        public DralaTix.Misc.Direction MoveDirection;
        [HideInInspector]
        public DralaTix.Misc.Direction PointDirection;

        public void Construct(GameManager GameMGR, Color color, DralaTix.Misc.Direction moveDirection, DralaTix.Misc.Direction pointDirection, float moveSpeed, float screenTangentPercentSize)
        {
            this.gameMGR = GameMGR;

            Vector2 screenSize = gameMGR.HeadMGR.ScreenSize;
            // Height is a share of the screen diagonal: on a 1920 by 1080 screen the diagonal is
            // about 2203, so a share of 0.1 gives about 220.
            DralaTix.Misc.RectTExtend.SetHeight(RectT, Mathf.Sqrt(screenSize.x * screenSize.x + screenSize.y * screenSize.y) * screenTangentPercentSize);
            // Multiplying by the new rect height makes the speed argument count arrow heights per
            // second; a value of 3 with a 220-high arrow moves about 660 units a second.
            this.moveSpeed = moveSpeed * RectT.rect.height;

            this.Image.color = color;
            MoveDirection = moveDirection;
            PointDirection = pointDirection;

            this.RectT.eulerAngles = new Vector3(0f, 0f, GetZRotation());
        }
        public void SetNewData(Color color, DralaTix.Misc.Direction moveDirection, DralaTix.Misc.Direction pointDirection)
        {
            LeanTween.value(gameObject, (_color) => { Image.color = _color; }, Image.color, color, 0.1f);
            MoveDirection = moveDirection;
            // The rotation tween starts only when the pointing direction changes; the move
            // direction switches at once.
            if (PointDirection != pointDirection)
            {
                PointDirection = pointDirection;
                LeanTween.rotateZ(this.gameObject, GetZRotation(), 0.1f).setEase(LeanTweenType.easeOutQuad);
            }
        }
        float GetZRotation()
        {
            // Right needs no rotation, so the unrotated arrow points right; Up, Left and Down turn
            // it counterclockwise by 90, 180 and 270 degrees.
            switch (PointDirection)
            {
                case Misc.Direction.Up: return 90;
                case Misc.Direction.Down: return 270;
                case Misc.Direction.Left: return 180;
                case Misc.Direction.Right: return 0;
                default: throw new ArgumentException("No other Directions");
            }
        }
        void Update()
        {
            switch (MoveDirection)
            {
                case DralaTix.Misc.Direction.Up:
                    RectT.anchoredPosition += new Vector2(0, moveSpeed * Time.deltaTime);
                    // Despawns once the bottom edge, the centre minus half the height, is above
                    // the screen height, meaning the arrow has fully left through the top.
                    if (RectT.anchoredPosition.y - RectT.rect.height / 2 > gameMGR.HeadMGR.ScreenSize.y)
                        gameMGR.DespawnArrow(this);
                    break;

                case DralaTix.Misc.Direction.Down:
                    RectT.anchoredPosition += new Vector2(0, -moveSpeed * Time.deltaTime);
                    if (RectT.anchoredPosition.y + RectT.rect.height / 2 < 0)
                        gameMGR.DespawnArrow(this);
                    break;

                case DralaTix.Misc.Direction.Left:
                    RectT.anchoredPosition += new Vector2(-moveSpeed * Time.deltaTime, 0);
                    if (RectT.anchoredPosition.x + RectT.rect.width / 2 < 0)
                        gameMGR.DespawnArrow(this);
                    break;

                case DralaTix.Misc.Direction.Right:
                    RectT.anchoredPosition += new Vector2(moveSpeed * Time.deltaTime, 0);
                    if (RectT.anchoredPosition.x - RectT.rect.width / 2 > gameMGR.HeadMGR.ScreenSize.x)
                        gameMGR.DespawnArrow(this);
                    break;
                default: throw new ArgumentException("No other direction");

            }
        }
    }
}
