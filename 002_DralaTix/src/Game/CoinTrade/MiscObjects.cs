/*
 * Groups the coin game's inspector-assigned references into serializable holders: UI text,
 * sprites, answer buttons, sounds and the canvas in MiscObjects, the play-area and coin parents in
 * NonAction, and the coin prefab in Prefabs.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DralaTix.GameMisc;
using DralaTix.Prefab;

namespace DralaTix.Game.CoinTrade {
	[System.Serializable]
	public class MiscObjects {
		public ReadyGo ReadyGo;
		public TextMeshProUGUI Text_Score;
		public TextMeshProUGUI Text_Level;
		public TextMeshProUGUI Text_GamesBack;
		public SliderText SliderText;
		public Sprite Sprite_HandOpen;
		public Sprite Sprite_HandClosed;
		public ShowHide AnswerButtons;
		/// <summary>
		/// Its size bounds the off-screen positions used when coins enter and leave.
		/// </summary>
		public RectTransform CanvasRectT;
		public AudioSource Audio_Coin;
		public AudioSource Audio_FingerSnap;
		public AudioSource Audio_Blob;
	}


	[System.Serializable]
	public class NonAction {
		public RectTransform Folder_PlayArea;
		public RectTransform Folder_Coins;
	}

	[System.Serializable]
	public class Prefabs {
		public GameObject Coin;
	}
}
