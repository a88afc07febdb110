/*
 * Six item spots on one plate of a scale; WeightScale.InsertToPlate chooses which spots hold items
 * by item count.
 */
using DralaTix.Misc;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DralaTix.Game.WeightScaler {
	public class Plate : MonoBehaviour {
		public RectTransform ItemSpot1;
		public RectTransform ItemSpot2;
		public RectTransform ItemSpot3;
		public RectTransform ItemSpot4;
		public RectTransform ItemSpot5;
		public RectTransform ItemSpot6;
	}
}
