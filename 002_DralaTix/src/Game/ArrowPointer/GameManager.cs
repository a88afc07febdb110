/*
 * Runs a swipe-the-arrow game: after a countdown a random arrow prefab is spawned, and each swipe
 * is turned into a Direction, compared with the current arrow, scored with a combo bonus, shown as
 * a result popup and followed by a new arrow. The canSwipe flag gates input and is shared by the
 * countdown callback, Swipe, the respawn coroutine and the game-done path. StartGame must run
 * before ResetSimpleVariables or any swipe, because both use the ComboBonus it creates.
 * CurGameIndex starts at 0 and is raised only in Coro_OnGameDone, so two games are played, and
 * finishing index 1 submits the score through HeadMGR.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DralaTix.Game.ColorMadness;
using DralaTix.Core;
using DralaTix.Prefab;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.GameStats;


namespace DralaTix.Game.ArrowPointer
{
	public class GameManager : MonoBehaviour {


		/// <summary>
		/// Base points for each correct swipe; HeadManager also passes this value into GameScore.
		/// </summary>
		public const int ScoreIncrement = 50;

		public HeadManager HeadMGR;
		public NonActionObjects NonActionObjects;
		public MiscObjects MiscObjects;
		public GameObject[] Prefab_ArrowObjects;
		/// <summary>
		/// Seconds each result popup stays up, passed to every popup Construct call.
		/// </summary>
		public float ResultPopTimeStay;
		/// <summary>
		/// Updated to the newest popup on every accepted swipe.
		/// </summary>
		[HideInInspector]
		public RectTransform LastResultPopupRectT;

		private IntSecure score;

		public ArrowObject CurArrowObject { get; private set; }
		public ComboBonus ComboBonus;
		public int CurGameIndex { get; private set; }
		/// <summary>
		/// The tween reads score as its start value before the field is overwritten, so going from
		/// 100 to 150 animates the text 100 to 150 over half a second.
		/// </summary>
		public int Score{
			get{return score;}
			set{
				LeanTween.value(MiscObjects.Text_Score.gameObject, (float _score) => {
					MiscObjects.Text_Score.text = _score + "";
				},(int)score,value,0.5f);
				score = value;
			}
		}
		private bool canSwipe;

		#region Game Logic
		public void StartGame()
		{
			// ResetSimpleVariables and Swipe call into this object, so they throw a null reference
			// until StartGame has run.
			ComboBonus = new ComboBonus(4);
		}

		IEnumerator OnTotalGameDone()
		{
			// Pause is disabled first, so the player cannot pause during the one-second wait
			// before game over.
			HeadMGR.Button_Pause.enabled = false;

			HeadMGR.SubmitGameScore();
			yield return new WaitForSeconds(1f);
			HeadMGR.GotoGameOver();
		}


		#endregion

		void ResetSimpleVariables()
		{
			MiscObjects.Timebar.TweenToFull(0.5f);

			// Input stays off until the next countdown finishes and Coro_ClickStart turns it back
			// on.
			canSwipe = false;

			ComboBonus.ResetAll();
			MiscObjects.BonusUI.UpdateComboCount(0, 0);
		}
		#region Button Clicks
		public void Click_Start()
		{
			StartCoroutine(Coro_ClickStart());
		}

		IEnumerator Coro_ClickStart()
		{
			yield return new WaitForSeconds(0.2f);
			MiscObjects.Timebar.TweenToFull(0.25f);
			// The timer, the input and the first arrow all wait for the countdown callback.
			MiscObjects.CountdownTimer.StartCountdown(()=>{
				MiscObjects.Timebar.StartTimer();
				canSwipe = true;
				CurArrowObject = Prefab_ArrowObjects[Random.Range(0,Prefab_ArrowObjects.Length)].InstantiateUI<ArrowObject>(NonActionObjects.ArrowArea);
				CurArrowObject.Construct(this, CurGameIndex);
			});
		}
			
		#endregion

		#region When game is over
		public void OnGameDone()
		{
			StartCoroutine(Coro_OnGameDone());
		}

		IEnumerator Coro_OnGameDone()
		{
			// Input is cut and the timer stopped before the arrow is killed.
			canSwipe = false;
			MiscObjects.Timebar.StopTimer();
			CurArrowObject.Kill();
			// Index 1 is the second game, so it ends the session; index 0 shows the message for a
			// second, moves to index 1 and opens the second start panel.
			if(CurGameIndex == 1)
			{
				StartCoroutine(OnTotalGameDone());
			}
			else
			{
				NonActionObjects.MessageBox.Show();
				yield return new WaitForSeconds(1f);
				NonActionObjects.MessageBox.Hide();

				CurGameIndex++;
				ResetSimpleVariables();
				NonActionObjects.StartPanel_Game2.Show();
			}
		}
		#endregion

		#region On Screen Size Changed

		public void OnScreensizeChanged()
		{
			if(CurArrowObject != null)
				CurArrowObject.OnScreensizeChanged();
		}
		#endregion

		#region FrameWise Functions
		/// <summary>
		/// Keys 1 and 2 show and hide the message box whatever the game state.
		/// </summary>
		void Update ()
		{
			if(Input.GetKeyDown(KeyCode.Alpha1))
			{
				NonActionObjects.MessageBox.Show();
			}

			if(Input.GetKeyDown(KeyCode.Alpha2))
			{
				NonActionObjects.MessageBox.Hide();
			}
		}
		#endregion

		#region Swipe
		public void Swipe(MoveDirection moveDir)
		{
			// MoveDirection.None is filtered here because it would otherwise reach the throwing
			// default case.
			if(!MiscObjects.Timebar.enabled || !canSwipe || moveDir == MoveDirection.None)
			{
				return;
			}

			Direction moveDirectionResolved;

			switch (moveDir) {
			case MoveDirection.Down:
				moveDirectionResolved = Direction.Down;
				break;
			case MoveDirection.Left:
				moveDirectionResolved = Direction.Left;
				break;
			case MoveDirection.Right:
				moveDirectionResolved = Direction.Right;
				break;
			case MoveDirection.Up:
				moveDirectionResolved = Direction.Up;
				break;
			default:
				throw new System.ArgumentException("No other directions");
			}

			// The popup is moved under ArrowArea and made last sibling so it draws above the
			// arrow.
			ResultPopup result = MiscObjects.Prefab_ResultPopup.InstantiateUI<ResultPopup>(NonActionObjects.ResultPopupTemplate);
			result.RectT.SetParent(NonActionObjects.ArrowArea);
			result.RectT.SetAsLastSibling();
			LastResultPopupRectT = result.RectT;

			//CORRECT
			// if this move is correct
			if(CurArrowObject.Direction == moveDirectionResolved)
			{
				// check if it's a combo
				bool isCombo = ComboBonus.IncrementComboCount();


				// Increment score as common
				this.Score += ScoreIncrement+ComboBonus.GetBonusValue();


				// if this is a combo
				if(isCombo)
				{
					// play bonus sound		
					SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);

					// construct bonus popup
					result.ConstructBonus(ComboBonus.CurBonusCount,ResultPopTimeStay);
				}
				else
				{
					// play good sound
					SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);

					// construct good popup
					result.Construct(true,ResultPopTimeStay);
				}
			}
			//WRONG
			else
			{
				// Play fail sound
				SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);

				// resetcombocount
				ComboBonus.ResetComboCount();

				// construct wrong popup
				result.Construct(false,ResultPopTimeStay);
			}
			// Runs after both branches, so a wrong swipe also shows the reset combo count.
			MiscObjects.BonusUI.UpdateComboCount(ComboBonus.CurBonusCount, ComboBonus.CurComboCount);
			// A new arrow follows every accepted swipe, right or wrong.
			StartCoroutine(Coro_SpawnNextArrowObject());
		}

		IEnumerator Coro_SpawnNextArrowObject()
		{
			CurArrowObject.Kill();
			int randomNumber = Random.Range(0,5);

			if(randomNumber == 0)
			{
				randomNumber = 2;
			}
			else if(randomNumber == 1 || randomNumber ==2)
			{
				randomNumber = Random.Range(0,2);
			}
			else
			{
				randomNumber = Random.Range(3,7);
			}

			CurArrowObject = Prefab_ArrowObjects[Random.Range(0,Prefab_ArrowObjects.Length)].InstantiateUI<ArrowObject>(NonActionObjects.ArrowArea);
			CurArrowObject.Construct(this, CurGameIndex);
			// First sibling keeps the new arrow behind popups already in ArrowArea.
			CurArrowObject.RectT.SetAsFirstSibling();
			// Swipes are dropped for 0.1 seconds after each new arrow appears.
			canSwipe = false;
			yield return new WaitForSeconds(0.1f);
			canSwipe = true;
		}

		#endregion
	}
}
