/*
 * Resizes two category columns and their container every frame, in edit mode as well, so the
 * container fits whichever column reaches lower.
 */
using DralaTix;
using DralaTix.Misc;
using DralaTix.Prefab;
using BrainPacket.Mid;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DralaTix.UI.View.categoryStatistics
{
	[ExecuteInEditMode]
	public class CategoryItemsHeightSetter : UIBehaviour
	{
		public RectTransform RectT;
		public RectTransform Category1;
		public RectTransform Category2;
		public float HeightPerItem;
		private void Update()
		{
			SetHeight();
		}
		private void SetHeight()
		{
			// Column height is HeightPerItem per child. The total takes each column's bottom edge,
			// its height minus its anchored Y (negative below the top). For example, 4 children at
			// 50 with Y -20 give 220.
			Category1.SetHeight(HeightPerItem * Category1.childCount);
			Category2.SetHeight(HeightPerItem * Category2.childCount);

			float totalHeight = Mathf.Max(Category1.rect.height + (-Category1.anchoredPosition.y), Category2.rect.height + (-Category2.anchoredPosition.y));
			RectT.SetHeight(totalHeight);
		}
	}
}
