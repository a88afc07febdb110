/*
 * Drives one board cell's look. It pops the cell's image in from zero scale, swaps its colour and
 * overlay through a shrink, recolour and grow sequence, and shrinks it away before destroying the
 * object. Every animation is a LeanTween value tween on this GameObject that rewrites
 * RectT_ImageView's scale, and X and Y keep the coordinates passed to Construct.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.SpinBoard.board {
	public class Item_View : MonoBehaviour {
		public Color Color_Normal;
		public Color Color_GoodClick;
		public Color Color_Fail;
		public Color Color_FinalSuccess;
		public Image Image_FinalSuccess;
		public Image Image_Fail;

		public RectTransform RectT_ImageView;

		public enum AnimateEnum { Normal = 0, Good = 1, FinalSuccess = 2, Fail = 3 }

		public float AnimTime;

		[Misc.Disabled]
		public int X;
		[Misc.Disabled]
		public int Y;

		public AnimateEnum CurState;


		/// <summary>
		/// Must run before ChangeState, because it captures the image's current colour as
		/// Color_Normal, replacing any inspector value, and then grows the image from scale 0 to 1
		/// over half of AnimTime.
		/// </summary>
		public void Construct(int x, int y) {
			X = x;
			Y = y;
			Color_Normal = RectT_ImageView.GetComponent<Image>().color;
			CurState = AnimateEnum.Normal;

			//Animate.

			LeanTween.value(gameObject, (float val) => { RectT_ImageView.localScale = new Vector3(val, val, 1); }, 0, 1, AnimTime / 2);
		}

		/// <summary>
		/// CurState changes at once, but the visible colour changes only after the first
		/// half-AnimTime shrink ends; the whole sequence takes AnimTime, e.g. 0.6 gives 0.3 down
		/// and 0.3 back up.
		/// </summary>
		public void ChangeState(AnimateEnum animateEnum) {
			CurState = animateEnum;
			LeanTween.value(gameObject, (float val) => { RectT_ImageView.localScale = new Vector3(val, val, 1); }, 1, 0, AnimTime / 2).setOnComplete(() => {
				// Pins the scale at exactly zero so the colour and overlay swap happens while the
				// image is invisible; after the switch the image grows from 0 back to 1 over the
				// second half of AnimTime.
				RectT_ImageView.localScale = new Vector3(0, 0, 1);
				Image image = RectT_ImageView.GetComponent<Image>();
				switch (animateEnum) {
					case AnimateEnum.Normal:
						image.color = Color_Normal;
						break;
					case AnimateEnum.Good:
						image.color = Color_GoodClick;
						break;
					case AnimateEnum.FinalSuccess:
						image.color = Color_FinalSuccess;
						Image_FinalSuccess.gameObject.SetActive(true);
						Image_FinalSuccess.rectTransform.eulerAngles = new Vector3(0, 0, 0);
						break;
					case AnimateEnum.Fail:
						image.color = Color_Fail;
						Image_Fail.gameObject.SetActive(true);
						break;
					default:
						throw new System.ArgumentException("No other AnimateEnum");
				}

				//Then tween back.
				LeanTween.value(gameObject, (float val) => { RectT_ImageView.localScale = new Vector3(val, val, 1); }, 0, 1, AnimTime / 2);
			});
		}

		public void HideAndDestroy() {
			// The GameObject is destroyed only in the completion callback, so the shrink plays out
			// first.
			LeanTween.value(gameObject, (float val) => { RectT_ImageView.localScale = new Vector3(val, val, 1); }, 1, 0, AnimTime / 2).setOnComplete(() => {
				Destroy(gameObject);
			});
		}



	}
}
