/*
 * Spawns popup text rows under RectT and gives each one the lowest free row index. Each row is
 * removed and destroyed once it reports that its hide animation has finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Prefab.textPopupList;

namespace DralaTix.Prefab {
	public class TextPopupList : MonoBehaviour {
		public RectTransform RectT;
		public float TextStayTime;
		public GameObject Prefab_TextObject;

		public List<TextPopupObject> ShowObjects;
		public float ShowHideItemSpeed;

		public bool Enabled = true;

		public void CreateText(string text) {
			if (!Enabled) return;

			// Indexes are reused, so with rows 0 and 2 showing, the new row takes index 1.
			int index = 0;
			while (ShowObjects.Find(tObj => tObj.Index == index) != null)
				index++;

			var textObj = Prefab_TextObject.InstantiateUI<TextPopupObject>(RectT);
			textObj.Construct(this, text, index, TextStayTime);

			// Zero keeps the speed set on the prefab.
			if (ShowHideItemSpeed != 0)
				textObj.ShowHide.SetSpeed(ShowHideItemSpeed);

			ShowObjects.Add(textObj);
		}

		public void OnHideDone(TextPopupObject obj) {
			ShowObjects.Remove(obj);
			Destroy(obj.gameObject);
		}

	}
}
