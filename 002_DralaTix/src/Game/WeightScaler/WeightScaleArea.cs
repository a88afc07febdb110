/*
 * Holds one empty placeholder child per scale and picks the GridLayoutGroup2 axis count from the
 * child count and screen orientation whenever the rect changes.
 */
using System.Collections.Generic;
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

namespace DralaTix.Game.WeightScaler {
	public class WeightScaleArea : UIBehaviour {
		public GridLayoutGroup2 GridLayout;

		public List<RectTransform> TemplateChildren;

		public void Construct(int itemCount) {
			for (int i = 0; i < itemCount; i++) {
				GameObject go = new GameObject();
				RectTransform rectT = go.AddComponent<RectTransform>();
				rectT.SetParent(transform);
				rectT.localScale = new Vector3(1, 1);
				rectT.localPosition = new Vector3(0, 0, 0);
				TemplateChildren.Add(rectT);
			}
			OnRectTransformDimensionsChange();
		}

		public void DestroyChildren() {
			for(int i=TemplateChildren.Count-1; i>=0; i--) {
				Destroy(TemplateChildren[i].gameObject);
			}
			TemplateChildren.Clear();
		}

		protected override void OnRectTransformDimensionsChange() {
			// Counts all children, not only TemplateChildren. Portrait: up to 2 gives 1 and more
			// gives 2. Landscape: 1 gives 1, up to 4 (0 included) gives 2, and more gives 3; for
			// example, 3 scales in landscape give 2.
			int itemCount = transform.childCount;
			if (Screen.height > Screen.width) {
				if (itemCount <= 2) {
					GridLayout.AxisCount = 1;
				} else {
					GridLayout.AxisCount = 2;
				}
			} else {
				if(itemCount == 1) {
					GridLayout.AxisCount = 1;
				} else if (itemCount <= 4) {
					GridLayout.AxisCount = 2;
				} else {
					GridLayout.AxisCount = 3;
				}
			}
			GridLayout.UpdateGrid();
		}
	}
}
