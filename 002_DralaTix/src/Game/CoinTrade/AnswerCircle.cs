/*
 * Plays the answer circle's fade and colour animations by firing named Animator triggers, which
 * must match the controller's trigger parameters.
 */
using UnityEngine;
using TMPro;

namespace DralaTix.Game.CoinTrade {
	public class AnswerCircle : MonoBehaviour {
		public Animator Animator;
		public TextMeshProUGUI Text;

		public void FadeIn()
		{
			Animator.SetTrigger("fadein");
		}
		
		public void FadeOut()
		{
			Animator.SetTrigger("fadeout");
		}
		
		public void TurnGreen()
		{
			Animator.SetTrigger("turngreen");
		}
		
		public void TurnRed()
		{
			Animator.SetTrigger("turnred");
		}
	}
}
