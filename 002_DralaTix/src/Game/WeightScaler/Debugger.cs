/*
 * Keyboard test hooks: Space builds seven answer buttons under this object, all sharing one 'a'
 * ItemID and Sprite, and passes them to AnswersArea.Construct, while the 1 key calls Destroy on
 * the assigned WeightScale.
 */
using DralaTix.GameMisc;
using System.Collections.Generic;
using UnityEngine;

namespace DralaTix.Game.WeightScaler {
	public class Debugger : MonoBehaviour {

		public GameManager GameMGR;
		public WeightScaleArea WSA;
		public AnswersArea AA;
		public GameObject PFAnswerButton;
		public Sprite Sprite;
		public WeightScale WeightScale;

		private void Update() {
			if (Input.GetKeyDown(KeyCode.Space)) {
				List<AnswerButton> answerButtons = new List<AnswerButton>();
				for (int i = 0; i < 7; i++) {
					AnswerButton new_answerButton = PFAnswerButton.InstantiateUI<AnswerButton>(GetComponent<RectTransform>());
					new_answerButton.Construct(GameMGR, new ItemID('a', Sprite));
					answerButtons.Add(new_answerButton);
				}
				AA.Construct(answerButtons);
			}

			if(Input.GetKeyDown(KeyCode.Alpha1)) {
				WeightScale.Destroy();
			}
		}
	}
}
