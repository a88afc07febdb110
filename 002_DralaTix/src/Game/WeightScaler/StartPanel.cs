/*
 * Start screen for the weight-scale game. It sets up the level slider and, for the selected level,
 * shows and stores the difficulty and number of scales computed by GameMGR.GetDifficultyAndScales.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DralaTix.Game.WeightScaler {
	public class StartPanel : MonoBehaviour {

		public GameManager GameMGR;


		public ShowHide ShowHide;
		public SliderText Slider_Level;
		public TextMeshProUGUI Text_SeesawCount;
		public TextMeshProUGUI Text_Difficulty;
		public Button Button_TipEasy;
		public Button Button_TipNormal;
		public Button Button_TipHard;
		public Button Button_TipVeryHard;

		public int SeesawCount { get; private set; }
		public Difficulty Difficulty { get; private set; }

		/// <summary>
		/// Tip buttons unlock from the best level: difficulty 2 or more enables Normal, 3 enables
		/// Hard, and 4 enables Very Hard. They are never disabled here, and Easy is not touched.
		/// </summary>
		public void Construct(int curLevel, int maxLevel) {
			Slider_Level.Construct(curLevel, maxLevel);
			int seesawCount, difficultyVal;
			GameMGR.GetDifficultyAndScales(maxLevel, out difficultyVal, out seesawCount);
			if (difficultyVal >= 2) {
				Button_TipNormal.interactable = true;
			}
			if (difficultyVal >= 3) {
				Button_TipHard.interactable = true;
			}
			if (difficultyVal >= 4) {
				Button_TipVeryHard.interactable = true;
			}

		}

		public void OnLevelChange(int level) {
			int seesawCount, difficultyVal;
			GameMGR.GetDifficultyAndScales(level, out difficultyVal, out seesawCount);
			Difficulty = (Difficulty)(difficultyVal - 1);  // get correct 0 based enum
			SeesawCount = seesawCount;
			// Label language follows CoreManager.Inst.IsChineseVersion.
			Text_Difficulty.text = (CoreManager.Inst.IsChineseVersion ? "難度: " : "Difficulty: ") + GameMGR.GetDifficultyString(difficultyVal);
			Text_SeesawCount.text = (CoreManager.Inst.IsChineseVersion ? "秤: " : "Scales: ") + seesawCount;
		}

		
		public void Hide() {
			ShowHide.Hide();

		}
		
	}
}
