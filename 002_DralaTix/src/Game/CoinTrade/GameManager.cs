/*
 * Runs the coin-counting game: each level plays a shuffled series of coin events that add, remove
 * or move coins between hands, then the player enters each hand's count in order. Coro_StartLevel
 * builds and plays the events and shows the answer buttons, Click_Answer checks one hand per
 * click, and Coro_OnAllHandsAnswered scores the level, moves the level up or down and starts the
 * next level or ends the session. CoinCount and TotalCoins change the moment a coin is sent; the
 * Coin objects only animate. StartGame must run before Click_StartGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DralaTix.Misc;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using BrainPacket.Mid;
using DralaTix.Prefab;
using DralaTix.Core;

namespace DralaTix.Game.CoinTrade {
	public class GameManager : MonoBehaviour {
		public HeadManager HeadMGR;
		public MiscObjects MiscObjects;
		public NonAction NonAction;
		public Prefabs Prefabs;
		public Map Map;

		/// <summary>
		/// Seconds a hand shows its open sprite; coin callers also start the open-close this long
		/// before the coin lands.
		/// </summary>
		public FloatSecure OpenCloseHandTime;

		/// <summary>
		/// Total of all hands' counts: inserts raise it, removes lower it, moves leave it, and each
		/// level resets it with the hands.
		/// </summary>
		public IntSecure TotalCoins;

		private IntSecure score;
		private IntSecure level;
		private IntSecure gamesBack;
		private IntSecure curHandToAnswer;
		private IntSecure scorePerAnswer;
		/// <summary>
		/// True at the start of each level and cleared by any wrong answer.
		/// </summary>
		private bool didWinCurrentGame;
		private bool canClickAnswer;
		private readonly int maxPossibleLevel = 100;

		#region Variables

		/// <summary>
		/// 35% of the spawn interval with a 0.4 s floor: level 1 gives 3 × 0.35 = 1.05 s, and the
		/// floor takes over from level 40.
		/// </summary>
		public float CoinMoveTime {
			get {
				var time = GetSpawnInterval (level) * 0.35f;
				if (time < 0.4f)
					time = 0.4f;
				return time;
			}
		}

		public float CoinMoveSpeed {
			get {
				return CoinMoveTime;
			}
		}
		public int Score {
			get {
				return score;
			}
			// The lambda's score parameter is the tweened float and hides the field, so the field
			// is written through this.score.
			set {
				LeanTween.value (MiscObjects.Text_Score.gameObject, (float score) => {
					MiscObjects.Text_Score.text = score + "";
				}, (int)this.score, value, 0.5f);

				this.score = value;
			}
		}

		public int Level {
            get {
				return level;
			}
			// Clamped to 1 to 100, so a loss at level 1 stays at 1; a new high also raises
			// MaxLevelReached.
			set {
				value = Mathf.Clamp (value, 1, maxPossibleLevel);
				level = value;
				MaxLevelReached = value > MaxLevelReached ? value : MaxLevelReached;
				MiscObjects.Text_Level.text = value + "";
			}
		}

		public int GamesBack {
			get {
				return gamesBack;
			}
			set {
				gamesBack = value;
				MiscObjects.Text_GamesBack.text = value + "";
			}
		}

		/// <summary>
		/// Seeded from stored stats in StartGame, then raised by the Level setter.
		/// </summary>
		public int MaxLevelReached {
			get;
			private set;
		}

		#endregion

		// Use this for initialization
		public void StartGame ()
		{
			OpenCloseHandTime = 0.2f;
            canClickAnswer = false;
			curHandToAnswer = 0;
            // Five levels per session, counted down in Coro_OnAllHandsAnswered.
            GamesBack = 5;
            // Set before Level, so the setter compares against the stored maximum rather than
            // zero.
            MaxLevelReached = HeadMGR.OrgScore.MaxLevelReached;
			// Three below the last level played but at least 1: 10 gives 7, 2 gives 1.
			// Click_StartGame later replaces it with the slider value.
			Level = Mathf.Max (HeadMGR.OrgScore.LastLevelPlayed - 3, 1);
            scorePerAnswer = 50;

            MiscObjects.SliderText.Construct(HeadMGR.OrgScore.LastLevelPlayed, HeadMGR.OrgScore.MaxLevelReached);
        }

		IEnumerator Coro_OnTotalGameDone()
		{
			// Pause is locked before submitting, and game over follows one second later.
			HeadMGR.Button_Pause.interactable = false;

			HeadMGR.SubmitGameScore();
			yield return new WaitForSeconds(1f);
			HeadMGR.GotoGameOver();
		}

		#region Button Clicks

		public void Click_StartGame(){
			Level = MiscObjects.SliderText.CurValue;
			// Credits every lower level, so starting higher does not begin at zero.
			SetPreLevelScore (Level);
			MiscObjects.ReadyGo.StartCountdown (() => {
				StartCoroutine (Coro_StartLevel (Level));
			});
		}

		IEnumerator Coro_OnAllHandsAnswered () {
            MiscObjects.AnswerButtons.Hide();
            canClickAnswer = false;
            // Each finished level uses up one of the remaining games.
            GamesBack--;

            // A level with every hand right earns four answers' worth extra: at level 3, 150 × 4 =
            // 600.
            if (didWinCurrentGame) {
				Score += scorePerAnswer * 4;
			}
			yield return new WaitForSeconds (1f);
			FadeoutAllHands ();
			if (didWinCurrentGame) {
				Level++;
			} else {
				Level--;
			}
			yield return new WaitForSeconds (1f);

			// Clears the revealed counts before the next level.
			foreach (var hand in Map.Hands) {
				hand.AnswerCircle.Text.text = string.Empty;
			}
			
			if (gamesBack <= 0) {
				StartCoroutine (Coro_OnTotalGameDone ());
			} else {
				StartCoroutine (Coro_StartLevel (level));
			}
        }

		IEnumerator Coro_StartLevel (int level) {
			didWinCurrentGame = true;
			TotalCoins = 0;
			scorePerAnswer = GetScorePerAnswer (level);
			foreach (Hand hand in Map.Hands) {
                hand.CoinCount = 0;
            }
            // Level 1 has a 3 s interval and 10 s play time, giving (int)(10 / 3) = 3 rounds; play
            // time is at least 10 s and the interval at most 3 s, so there are always at least 3
            // rounds.
            float spawnInterval = GetSpawnInterval (level);
            int rounds = GetRoundCount (level);
			int roundsUsed = 0;
			int roundsBack = rounds;
			List<int> difficulties = new List<int> ();

			// The easy share falls 5% per level and is gone at level 21; the medium share takes
			// the rest until then and falls 5% per level to none at 41; hard gets what remains.
			// Level 25: 9 rounds, 0 easy, (int)(9 × 0.8) = 7 medium, 2 hard.
			int difficulty1Count = (int)(roundsBack * Mathf.Max (1 - 0.05f * (level - 1), 0));
			roundsUsed = difficulty1Count;
			roundsBack = rounds - roundsUsed;

			int difficulty2Count = (int)(roundsBack * Mathf.Clamp (2 - 0.05f * (level - 1), 0, 1));
			roundsUsed = difficulty1Count + difficulty2Count;
			roundsBack = rounds - roundsUsed;

			int difficulty3Count = roundsBack;

			for (int i = 0; i < difficulty1Count; i++) {
				difficulties.Add (1);
			}
			for (int i = 0; i < difficulty2Count; i++) {
				difficulties.Add (2);
			}
			for (int i = 0; i < difficulty3Count; i++) {
				difficulties.Add (3);
			}
			// Events are drawn without replacement, so their order is shuffled, and the check
			// after each event skips the wait after the last one.
			while (true) {
				int index = Random.Range (0, difficulties.Count);
				int difficulty = difficulties[index];
				difficulties.RemoveAt (index);
				if (difficulty == 1) {
					var hand = Map.Hands[Random.Range (0, Map.Hands.Length)];
					RandomInsertOrRemoveCoin (hand);
				}
				else if (difficulty == 2) {
					// Moves are tried half the time once more than three coins are out; TotalCoins
					// matches the sum of counts, so a non-empty source exists, and the target loop
					// needs at least two hands.
					if (TotalCoins > 3 &&  Random.Range(0,2) == 0) {
						Hand sourceHand = null;
						Hand targetHand = null;
						do {
							sourceHand = Map.Hands[Random.Range (0, Map.Hands.Length)];
						} while (sourceHand.CoinCount <= 0);
						do {
							targetHand = Map.Hands[Random.Range (0, Map.Hands.Length)];
						} while (targetHand == sourceHand);
	                    MoveCoin (sourceHand, targetHand);
					}
					else {
						// Otherwise two different hands each get one insert or remove.
						var hand1 = Map.Hands[Random.Range (0, Map.Hands.Length)];
						Hand hand2;
						do {
							hand2 = Map.Hands[Random.Range (0, Map.Hands.Length)];
						} while (hand2 == hand1);
						RandomInsertOrRemoveCoin (hand1);
						RandomInsertOrRemoveCoin (hand2);
					}
				}
				else {
					// A move plus a change on a random hand, or changes on three different hands,
					// which needs at least three hands.
					if (TotalCoins > 3 &&  Random.Range(0,2) == 0) {
						Hand sourceHand = null;
						Hand targetHand = null;
						do {
							sourceHand = Map.Hands[Random.Range (0, Map.Hands.Length)];
						} while (sourceHand.CoinCount <= 0);
						do {
							targetHand = Map.Hands[Random.Range (0, Map.Hands.Length)];
						} while (targetHand == sourceHand);
						MoveCoin (sourceHand, targetHand);
						var hand = Map.Hands[Random.Range (0, Map.Hands.Length)];
						RandomInsertOrRemoveCoin (hand);
					}
					else {
						List<Hand> availableHands = new List<Hand> ();
						foreach (Hand hand in Map.Hands) {
							availableHands.Add (hand);
						}
						for (int i = 0; i < 3; i++) {
                            int handIndex = Random.Range(0, availableHands.Count);
                            Hand hand = availableHands[handIndex];
							availableHands.RemoveAt (handIndex);
                            RandomInsertOrRemoveCoin(hand);
						}
					}
				}
				if (difficulties.Count <= 0)
					break;
                yield return new WaitForSeconds (spawnInterval);
			}
           
            // Two move times let the last coins land before the buttons appear.
            yield return new WaitForSeconds(CoinMoveTime);
			yield return new WaitForSeconds(CoinMoveTime);
            MiscObjects.AnswerButtons.Show(()=>{
                // Answers are accepted only after the buttons finish showing, starting at hand 0.
                canClickAnswer = true;
                curHandToAnswer = 0;
                SelectHandToAnswer(curHandToAnswer);
            });
        }

        void SelectHandToAnswer(int index) {
            curHandToAnswer = index;
            Map.Hands[curHandToAnswer].FadeIn();
        }

        public void Click_Answer(int number) {
            if (!canClickAnswer)
                return;
            // The true count is shown whatever was pressed, then the pointer moves to the next
            // hand.
            Hand hand = Map.Hands[curHandToAnswer];
           int coinCount = hand.CoinCount;
           hand.AnswerCircle.Text.text = coinCount + "";
            curHandToAnswer++;
            if (coinCount == number) {
                // Bonus plays only on the last hand when every answer in the level was right.
                if(curHandToAnswer >= Map.Hands.Length && didWinCurrentGame)
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                }
                else
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                }
                Score += scorePerAnswer;
                hand.TurnGreen ();
            } else {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                hand.TurnRed ();
                if (didWinCurrentGame) {
                    didWinCurrentGame = false;
                }
            }
            if (curHandToAnswer >= Map.Hands.Length) {
                // StartCoroutine runs until the first wait at once, so canClickAnswer is false
                // before another click could index past the last hand.
                StartCoroutine (Coro_OnAllHandsAnswered ());
			} else {
				SelectHandToAnswer (curHandToAnswer);
			}
        }

        /// <summary>
        /// Callers wait CoinMoveTime minus OpenCloseHandTime, so at level 1 the hand opens at 0.85
        /// s and the snap plays at 0.85 + 0.16 = 1.01 s.
        /// </summary>
        IEnumerator Coro_OpenCloseHand (Hand hand, float waitSeconds) {
            yield return new WaitForSeconds(waitSeconds);
            hand.OpenClose ();
            yield return new WaitForSeconds(OpenCloseHandTime * 0.8f);
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.FingerSnap);
        }

        /// <summary>
        /// Counts rise at once; the coin enters from the hand's spawn edge at the hand's x
        /// position.
        /// </summary>
        void InsertNewCoin (Hand hand) {
            TotalCoins++;
            var coin = Prefabs.Coin.InstantiateUI<Coin>(NonAction.Folder_Coins);
            coin.Construct(this);
            coin.RectT.SetPosXAnchor(hand.RectT.localPosition.x);
            coin.RectT.SetOuterScreenPosition(hand.CoinSpawnDirection, MiscObjects.CanvasRectT.GetSize());
            hand.CoinCount++;
            coin.MoveTo(hand.RectT,CoinMoveTime,()=>{});
			SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Coin);
            StartCoroutine(Coro_OpenCloseHand (hand, CoinMoveTime - OpenCloseHandTime));
		}

		void MoveCoin (Hand sourceHand, Hand targetHand) {
			if (sourceHand.CoinCount <= 0)
				throw new System.ArgumentException ("Cant be negative");
			if (targetHand.CoinCount >= 9) { // a tenth coin could not be answered: the full hand gives one away instead
				RemoveCoin (targetHand);
				return;
			}
			// The coin starts at the source hand, and TotalCoins is unchanged because the coin
			// stays in play.
			sourceHand.CoinCount--;
			var coin = Prefabs.Coin.InstantiateUI<Coin>(NonAction.Folder_Coins);
			coin.Construct(this);
			coin.RectT.localPosition = sourceHand.RectT.localPosition;
			targetHand.CoinCount++;
			coin.MoveTo(targetHand.RectT, CoinMoveTime,()=>{});
			sourceHand.OpenClose ();
			SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Blob);
            StartCoroutine(Coro_OpenCloseHand (targetHand, CoinMoveTime - OpenCloseHandTime));
		}

		/// <summary>
		/// The coin starts at the hand and leaves through the same edge new coins come in from.
		/// </summary>
		void RemoveCoin (Hand hand) {
			TotalCoins--;
			if (hand.CoinCount < 0)
				throw new System.ArgumentException ("Cant be negative");
			hand.CoinCount--;
			var coin = Prefabs.Coin.InstantiateUI<Coin>(NonAction.Folder_Coins);
            coin.Construct(this);
			coin.RectT.localPosition = hand.RectT.localPosition;
			coin.MoveOut(hand.CoinSpawnDirection, CoinMoveTime);
			hand.OpenClose ();
			SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Blob);

		}

		int GetScorePerAnswer (int level) {
			// Level 4 gives 200 points per correct hand.
			return 50 * level;
		}

		/// <summary>
		/// Each lower level counts as a fully won level twice over: starting at level 3 credits 400
		/// + 800 = 1200.
		/// </summary>
		void SetPreLevelScore (int level) {
			for (int i = 1; i < level; i++) {
				int scorePerAnswer = GetScorePerAnswer (i);
				Score += scorePerAnswer * 4 * 2;
			}
		}

		/// <summary>
		/// 3 s at level 1, shrinking 2.5% per level: level 11 gives 3 × 0.975^10 ≈ 2.33 s.
		/// </summary>
		float GetSpawnInterval (int level) {
			level--;
			return 3f * Mathf.Pow(0.975f,level);
		}

		int GetRoundCount (int level) {
			float spawnInterval = GetSpawnInterval (level);
			return (int)(GetPlayTime (level) / spawnInterval);
		}
		/// <summary>
		/// 9 + 1.2^(level − 1) seconds capped at 15: level 1 gives 10, level 10 about 14.16, level
		/// 11 and above 15.
		/// </summary>
		float GetPlayTime (int level) {
			level--;
			return Mathf.Min (9 + Mathf.Pow(1.2f,level), 15);
		}

		/// <summary>
		/// Empty hands always gain and full hands always lose, so with MoveCoin's guard every count
		/// stays between 0 and 9; other hands lose half the time once three coins are out.
		/// </summary>
		void RandomInsertOrRemoveCoin (Hand hand) {
			if (hand.CoinCount <= 0) {
				InsertNewCoin (hand);
				return;
			}
			else if (hand.CoinCount >= 9) {
				RemoveCoin (hand);
				return;
			}
			else {
				if (TotalCoins >= 3 && Random.Range(0,2) == 0)
					RemoveCoin (hand);
				else
					InsertNewCoin (hand);
			}
		}

		void FadeoutAllHands () {
			foreach (Hand hand in Map.Hands) {
				hand.FadeOut ();
			}
		}

		#endregion
	}
}
