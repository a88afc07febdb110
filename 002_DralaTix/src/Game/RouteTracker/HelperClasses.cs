/*
 * Serializable groups of inspector references that GameManager reads: the three turn type sprites,
 * the round's UI pieces, and the prefabs used to spawn turn points and result popups.
 */
using System;
using DralaTix.Prefab;
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DralaTix.Prefab.bar;

namespace DralaTix.Game.RouteTracker {
	[Serializable]
	public class TurnTypeSprites {
		public Sprite Straight;
		public Sprite Turn;
		public Sprite ZigZag;
	}


	[Serializable]
	public class MiscObjects {
		public ReadyGo ReadyGo;
		public TextMeshProUGUI Text_Score;
		public TextMeshProUGUI Text_Level;
		public TextMeshProUGUI Text_GamesBack;
		public TimeBar TimeBar;
		public ShowHide StartBox;
		public GameObject Button_Continue;
		public SliderText SliderText;
	}

	[Serializable]
	public class Prefabs {
		public GameObject StartPoint;
		public GameObject TurnPoint;
		public GameObject ResultPopup;
	}
}
