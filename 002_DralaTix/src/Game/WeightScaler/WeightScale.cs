/*
 * Shows one seesaw. Construct shuffles both item lists, puts them on the two plates in random
 * order and, after 0.35 s, tilts the beam toward WinSide through an Animator trigger. Destroy
 * starts the hide animation, and Anim_OnHideDone removes the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DralaTix.Core;
using DralaTix.Misc;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DralaTix.Game.WeightScaler {
	public class WeightScale : MonoBehaviour {
		public RectTransform RectT;
		public Animator Animator;
		public Plate PlateLeft;
		public Plate PlateRight;
		public WinSide WinSide;

		public void Construct(List<Image> leftItems, List<Image> rightItems, WinSide winSide) {
			StartCoroutine(Coro_Construct(leftItems, rightItems, winSide));
		}
		private IEnumerator Coro_Construct(List<Image> leftItems, List<Image> rightItems, WinSide winSide) {
			RectT.anchoredPosition = new Vector2(0, 0);
			leftItems.ShuffleList();
			rightItems.ShuffleList();
			// Half the time the lists swap plates, so WinSide is mirrored to keep pointing at the
			// plate that holds the list given for that side.
			if (UnityEngine.Random.Range(0, 2)==0) {
				InsertToPlate(PlateLeft, leftItems);
				InsertToPlate(PlateRight, rightItems);
				this.WinSide = winSide;
			} else {
				InsertToPlate(PlateLeft, rightItems);
				InsertToPlate(PlateRight, leftItems);
				if(winSide == WinSide.Left) {
					this.WinSide = WinSide.Right;
				} else if (winSide == WinSide.Right) {
					this.WinSide = WinSide.Left;
				}
			}
			yield return new WaitForSeconds(.35f);
			AnimToWinSide();
		}
		/// <summary>
		/// Spot use by count: 1 item goes in spot 5, 2 in spots 1-2, 3 in spots 1, 2 and 6, and 4
		/// in spots 1-4. Any other count throws before anything is stretched.
		/// </summary>
		private void InsertToPlate(Plate plate, List<Image> items) {
			switch (items.Count) {
				case 1:
					items[0].rectTransform.SetParent(plate.ItemSpot5);
					break;
				case 2:
					items[0].rectTransform.SetParent(plate.ItemSpot1);
					items[1].rectTransform.SetParent(plate.ItemSpot2);
					break;
				case 3:
					items[0].rectTransform.SetParent(plate.ItemSpot1);
					items[1].rectTransform.SetParent(plate.ItemSpot2);
					items[2].rectTransform.SetParent(plate.ItemSpot6);
					break;
				case 4:
					items[0].rectTransform.SetParent(plate.ItemSpot1);
					items[1].rectTransform.SetParent(plate.ItemSpot2);
					items[2].rectTransform.SetParent(plate.ItemSpot3);
					items[3].rectTransform.SetParent(plate.ItemSpot4);
					break;
				default:
					throw new ArgumentException("No other itemcount");
			}
			foreach (Image image in items) {
				image.rectTransform.StretchOffsetAndAnchorFully();
				image.rectTransform.localScale = new Vector3(1, 1, 1);
			}
		}

		public void Destroy() {
			Animator.SetTrigger("hide");
		}

		public void Anim_OnShowDone() {

		}

		public void Anim_OnHideDone() {
			// This resolves to UnityEngine.Object.Destroy, since the parameterless Destroy above
			// cannot take an argument.
			Destroy(gameObject);
		}

		/// <summary>
		/// A WinSide other than Left or Right plays no sound and sets no trigger.
		/// </summary>
		public void AnimToWinSide() {
			if(WinSide == WinSide.Left) {
				SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.BoxDoor);
				Animator.SetTrigger("left");
			} else if (WinSide == WinSide.Right) {
				SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.BoxDoor);
				Animator.SetTrigger("right");
			}
		}
	}
}
