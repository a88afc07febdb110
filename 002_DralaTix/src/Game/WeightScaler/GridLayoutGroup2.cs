using UnityEngine;
using UnityEngine.EventSystems;

namespace DralaTix.Game.WeightScaler {
	/// <summary> Splits its rect into AxisCount columns and as many rows as the children need; each child fills its cell. </summary>
	public class GridLayoutGroup2 : UIBehaviour {
		public int AxisCount = 1;

		public void UpdateGrid() {
			int childCount = transform.childCount;
			if (childCount == 0) {
				return;
			}
			int columnCount = Mathf.Max(AxisCount, 1);
			int rowCount = Mathf.CeilToInt(childCount / (float)columnCount);
			for (int i = 0; i < childCount; i++) {
				RectTransform child = (RectTransform)transform.GetChild(i);
				int column = i % columnCount;
				int row = i / columnCount;
				child.anchorMin = new Vector2(column / (float)columnCount, 1f - (row + 1) / (float)rowCount);
				child.anchorMax = new Vector2((column + 1) / (float)columnCount, 1f - row / (float)rowCount);
				child.offsetMin = Vector2.zero;
				child.offsetMax = Vector2.zero;
			}
		}
	}
}
