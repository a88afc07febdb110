/*
 * Moves one coin sprite: MoveTo tweens it to a target's local position, runs the callback and
 * destroys it, and MoveOut flies it off the canvas in a direction and then destroys it. Construct
 * must come first, since MoveOut reads the canvas size through GameMGR.
 */
using System;
using UnityEngine;
using DralaTix.GameMisc;
using DralaTix.Misc;

namespace DralaTix.Game.CoinTrade {
	public class Coin : MonoBehaviour {
		public GameManager GameMGR;
		public RectTransform RectT;
		public RectTFly RectTFly;

		public void Construct(GameManager gameMGR)
		{
			GameMGR = gameMGR;
		}

		public void MoveTo(RectTransform target, float moveTime, Action onComplete)
		{
			// onComplete is invoked before Destroy, so callers pass an empty lambda rather than
			// null.
			LeanTween.moveLocal(gameObject, target.localPosition, moveTime).setOnComplete( () => { onComplete(); Destroy(gameObject); });
		}

		public void MoveOut(Direction direction, float moveTime)
		{
			RectTFly.FlyTime = moveTime;
			RectTransform canvasRectT = GameMGR.MiscObjects.CanvasRectT;
			RectTFly.FlyOut(direction,new Vector2(canvasRectT.rect.width, canvasRectT.rect.height), ()=>Destroy(gameObject));
		}
	}
}
