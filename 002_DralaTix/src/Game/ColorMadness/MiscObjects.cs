/*
 * Groups the color game's inspector-assigned references: parents for popups and color objects plus
 * start boxes, the timer, countdown, score text, yes/no buttons and bonus display, and a pairing
 * of each ColorEnum value with its display Color.
 */
using UnityEngine;
using DralaTix.Prefab;
using TMPro;
using DralaTix.Prefab.bar;
using UnityEngine.UI;

namespace DralaTix.Game.ColorMadness {
	[System.Serializable]
	public class NonAction {
		public RectTransform Folder_ResultPopup;
		public RectTransform Folder_ColorObject;
		public GameMisc.ShowHide[] ShowHide_BoxStartBoxes;
	}

	[System.Serializable]
	public class MiscObjects {
		public GameObject Prefab_ResultPopup;
		public TimeBar TimeBar;
		public ReadyGo CountdownTimer;
		public TextMeshProUGUI Text_Score;
		public Button Button_Yes;
		public Button Button_No;
		public BonusUI BonusUI;
	}


	[System.Serializable]
	public class ColorData {
		public ColorEnum ColorEnum;
		public Color Color;
	}
}
