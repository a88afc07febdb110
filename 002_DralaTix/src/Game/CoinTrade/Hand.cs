/*
 * Holds one hand's coin count and UI: OpenClose shows the open sprite for the game's
 * OpenCloseHandTime and then the closed one, and the other methods fire the answer circle's
 * Animator triggers. Map must point to a Map whose GameManager is set, because the sprites and
 * timing are read through it on each call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DralaTix.Misc;
using UnityEngine.UI;

namespace DralaTix.Game.CoinTrade {
	public class Hand : MonoBehaviour {
		public RectTransform RectT;
		public Image Image;
		public AnswerCircle AnswerCircle;
		public Map Map;
		public Direction CoinSpawnDirection;
		public IntSecure CoinCount;

		public void OpenClose () {
			StartCoroutine(Coro_OpenClose ());
		}

		IEnumerator Coro_OpenClose () {
			Image.sprite = Map.GameManager.MiscObjects.Sprite_HandOpen;
			yield return new WaitForSeconds(Map.GameManager.OpenCloseHandTime);
			Image.sprite = Map.GameManager.MiscObjects.Sprite_HandClosed;
		}

		public void FadeIn () {
			AnswerCircle.Animator.SetTrigger ("fadein");
		}

		public void FadeOut () {
			AnswerCircle.Animator.SetTrigger ("fadeout");
		}

		public void TurnGreen () {
			AnswerCircle.Animator.SetTrigger ("turngreen");
		}

		public void TurnRed () {
			AnswerCircle.Animator.SetTrigger ("turnred");
		}
	}
}
