/*
 * Lays out answer buttons against a set of empty reference slots. Construct makes one slot per
 * button under ButtonRefFolder, shuffles the buttons and, a frame later, snaps each one onto its
 * slot. Clicked buttons are kept in click order ahead of unclicked ones, and slot i belongs to
 * index i of that combined order, which both the position tween and OnScreensizeChange follow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DralaTix.Misc;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DralaTix.Game.WeightScaler {
	public class AnswersArea : MonoBehaviour {
		public RectTransform ButtonRefFolder;
		public RectTransform ButtonFolder;

		public List<RectTransform> RefPositions;
		public List<AnswerButton> UnclickedAnswerButtons;
		public List<AnswerButton> ClickedAnswerButtons; // last item is most recent

		public void Construct(List<AnswerButton> answerButtons) {
			StartCoroutine(Coro_Construct(answerButtons));
		}
		private IEnumerator Coro_Construct(List<AnswerButton> answerButtons) {
			int itemCount = answerButtons.Count;
			for (int i = 0; i < itemCount; i++) {
				GameObject go = new GameObject();
				RectTransform rectT = go.AddComponent<RectTransform>();
				rectT.SetParent(ButtonRefFolder);
				rectT.localScale = new Vector3(1, 1);
				rectT.localPosition = new Vector3(0, 0, 0);
				this.RefPositions.Add(rectT);
			}

			// The caller's list is stored, not copied, so later Remove and Clear calls change that
			// list too.
			this.UnclickedAnswerButtons = answerButtons;
			MyMath.ShuffleList(this.UnclickedAnswerButtons);

			yield return null; // need to wait a frame to know what unclicked answerbuttons's rectT positions are
			for (int i = 0; i < this.UnclickedAnswerButtons.Count; i++) {
				RectTransform rectT = this.UnclickedAnswerButtons[i].GetComponent<RectTransform>();
				rectT.SetParent(ButtonFolder);
				SetSameRectInfo(i, rectT);
			}

		}


		/// <summary>
		/// Example with A, B, C, D unclicked: clicking C gives the order C, A, B, D, so C tweens to
		/// slot 0 and A, B and D each move one slot later.
		/// </summary>
		public void TransferToClickedAnswerButtons(AnswerButton answerButton) {
			this.UnclickedAnswerButtons.Remove(answerButton);
			this.ClickedAnswerButtons.Add(answerButton);
			this.TweenButtonsToCorrectPositions();
			answerButton.TweenToColorClick(true);
			answerButton.Button.enabled = false;
		}
		private void TweenButtonsToCorrectPositions() {
			List<Vector2> orgRefPositions = new List<Vector2>();
			foreach(RectTransform rectT_RefPosition in RefPositions) {
				orgRefPositions.Add(rectT_RefPosition.anchoredPosition);
			}

			// Needs at least as many RefPositions as buttons in both lists together.
			for (int i = 0; i < (this.ClickedAnswerButtons.Count + this.UnclickedAnswerButtons.Count); i++) {
				RectTransform rectT;
				if (i < this.ClickedAnswerButtons.Count) {
					rectT = this.ClickedAnswerButtons[i].GetComponent<RectTransform>();
				} else {
					rectT = this.UnclickedAnswerButtons[i - this.ClickedAnswerButtons.Count].GetComponent<RectTransform>();
				}
				rectT.Tween_MoveToAnchorPos(orgRefPositions[i], .5f);
			}

		}


		
		/// <summary>
		/// Moves the given buttons to slots in list order, then treats them all as clicked, so
		/// later transfers and resizes keep this order.
		/// </summary>
		public void TweenButtonsToListPositions(List<AnswerButton> answerButtons) {
			for(int i=0; i<answerButtons.Count; i++) {
				answerButtons[i].RectT.Tween_MoveToAnchorPos(this.RefPositions[i].anchoredPosition, .5f);
			}
			this.ClickedAnswerButtons.Clear();
			this.UnclickedAnswerButtons.Clear();
			this.ClickedAnswerButtons.AddRange(answerButtons);
		}


		public void RemoveAndDestroy() {
			StartCoroutine(Coro_RemoveAndDestroy());
		}
		/// <summary>
		/// Buttons get 0.5 s to hide before the slots are destroyed and all three lists are
		/// emptied.
		/// </summary>
		private IEnumerator Coro_RemoveAndDestroy() {
			foreach(AnswerButton answerButton in this.UnclickedAnswerButtons) {
				answerButton.HideAndDestroy();
			}
			foreach (AnswerButton answerButton in this.ClickedAnswerButtons) {
				answerButton.HideAndDestroy();
			}
			yield return new WaitForSeconds(.5f);
			for(int i=this.RefPositions.Count-1; i>=0; i--) {
				Destroy(this.RefPositions[i].gameObject);
			}
			this.RefPositions.Clear();
			this.UnclickedAnswerButtons.Clear();
			this.ClickedAnswerButtons.Clear();
		}




		public void SetSameRectInfo(int refPosIndex, RectTransform rectT) {
			RectTransform refRectT = RefPositions[refPosIndex];
			rectT.SetToSame(refRectT);
		}

		/// <summary>
		/// Snaps each button straight onto its slot's rect, without tweening, in the same combined
		/// order.
		/// </summary>
		public void OnScreensizeChange() {
			for (int i = 0; i < (this.ClickedAnswerButtons.Count + this.UnclickedAnswerButtons.Count); i++) {
				RectTransform rectT;
				if (i < this.ClickedAnswerButtons.Count) {
					rectT = this.ClickedAnswerButtons[i].GetComponent<RectTransform>();
				} else {
					rectT = this.UnclickedAnswerButtons[i - this.ClickedAnswerButtons.Count].GetComponent<RectTransform>();
				}
				SetSameRectInfo(i, rectT);
			}
		}
	}
}
