/*
 * One popup row shows itself, sets its text and places itself at the row given by its index. After
 * stayTime seconds it hides and asks its list to remove and destroy it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using TMPro;

namespace DralaTix.Prefab.textPopupList {
	public class TextPopupObject : MonoBehaviour {
		public RectTransform RectT;
		public TextMeshProUGUI Text;
		public ShowHide ShowHide;
		public int Index;

		public void Construct(TextPopupList textShowList, string text, int index, float stayTime) {
			StartCoroutine(Coro_Construct(textShowList, text, index, stayTime));
		}

		IEnumerator Coro_Construct(TextPopupList textShowList, string text, int index, float stayTime) {
			ShowHide.Show();

			this.Text.text = text;
			this.Index = index;
			// Rows stack downward, so index 2 with a height of 30 sits at y -60.
			RectT.anchoredPosition = new Vector2(0, -RectT.rect.height * index);

			yield return new WaitForSeconds(stayTime);
			ShowHide.Hide(() => {
				textShowList.OnHideDone(this);
			});
		}
	}
}
