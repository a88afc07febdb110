/*
 * Shows the player token on a grid tile and animates it between tiles for GameManager. Construct
 * snaps it onto a tile, sizes it to match, and grows it in. Move tweens it to a target tile and
 * runs a callback when done, and GameManager chains these calls one tile at a time along the drawn
 * path. DestroyPlayer shrinks the token, then destroys it.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DralaTix.Misc;
using UnityEngine.Events;

namespace DralaTix.Game.MemoryGridFlag
{
    public class Player : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler
    {
        public GameManager GameMGR;
        public RectTransform RectT;
        public float Speed;
        public int X;
        public int Y;


        public void Construct(GameManager gameMGR, int x, int y)
        {
            GameMGR = gameMGR;
            X = x;
            Y = y;
            RectT.SetToSamePosition(GameMGR.Tiles[x, y].RectT);
            float tileSize = GameMGR.Tiles[0, 0].RectT.rect.width;
            RectT.SetSize(tileSize);

            RectT.localScale = new Vector3(0, 0, 0);
            LeanTween.scale(gameObject, new Vector3(1, 1, 1), 0.75f).setEase(LeanTweenType.easeOutBack);
        }

        public void Move(Point target, Action onMoveComplete)
        {

            Vector2 newPosition = RectT.GetPositionRelativeToOther(GameMGR.Tiles[target.X, target.Y].RectT);
            // Each step lasts 1/Speed seconds whatever the distance, so a Speed of 4 gives 0.25
            // seconds per tile.
            float newTime = 1 / Speed;
            LeanTween.moveLocal(gameObject, newPosition, newTime)
                .setOnComplete(onMoveComplete);

        }

        public void DestroyPlayer()
        {
            LeanTween.scale(gameObject, new Vector3(0, 0, 0), 0.6f)
                    .setEase(LeanTweenType.easeInBack)
                    .setOnComplete(() => { Destroy(gameObject); });
        }
        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
        }

        private void Update()
        {
            // Move never updates X and Y, so Q snaps the token back to the tile given to
            // Construct.
            if (Input.GetKeyDown(KeyCode.Q))
            {
                RectT.SetToSamePosition(GameMGR.Tiles[X, Y].RectT);
            }
        }
    }
}
