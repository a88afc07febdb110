/*
 * Runs the weight-scale ordering game from the start panel to game over. StartGame shows the
 * panel, and Click_StartGame reads the chosen level; after a countdown, CreateLevel builds an
 * Algorithm puzzle whose seesaws become WeightScale views and whose Ranks become draggable answer
 * buttons. ApplyResult compares the dragged order with the Ranks order, scores a win and reveals
 * the continue button. Click_GameDoneContinue then adjusts the level and the games left, tears the
 * round down, and either builds the next level or submits through HeadManager. SeesawInfo holds
 * one seesaw's left and right item chars with its WinSide, plus counting, reducing and merging
 * helpers.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace DralaTix.Game.WeightScaler {
	#region Properties
	/// <summary>
	/// Groups in-round UI and puzzle references so they show as one block in the inspector;
	/// CreateLevel replaces Algorithm every level.
	/// </summary>
	[System.Serializable]
	public class MiscObjects {
		public TMPro.TextMeshProUGUI Text_Score;
		public TMPro.TextMeshProUGUI Text_Level;
		public TMPro.TextMeshProUGUI Text_GamesLeft;

		public UI.DragList DragList;
		public UI.SlideUnlock SlideUnlock;
		public WeightScaleArea WeightScaleArea;

		public Algorithm Algorithm;
		public Prefab.bar.TimeBar TimeBar;
	}

	[System.Serializable]
	public class NonAction {
		public StartPanel StartPanel;
		public Prefab.ReadyGo ReadyGo;
		public Sprite[] AllSprites;
		public UnityEngine.UI.Button Button_Continue;
		public Prefab.LevelUpNote LevelUpNote;
	}

	[System.Serializable]
	public class Prefabs {
		public GameObject WeightScale;
		public GameObject AnswerButton;
		public GameObject Image;
	}
	#endregion

	/// <summary>
	/// Pairs a rank char with the sprite drawn for it; answer checking compares only CharID.
	/// </summary>
	public class ItemID {
		public char CharID;
		public Sprite Sprite;

		public ItemID(char charID, Sprite sprite) {
			CharID = charID;
			Sprite = sprite;
		}
	}

	public class GameManager : MonoBehaviour {
		public HeadManager HeadMGR;
		public MiscObjects MiscObjects;
		public NonAction NonAction;
		public Prefabs Prefabs;

		#region Game vars.
		private IntSecure score;
		/// <summary>
		/// Every assignment also rewrites the score label, so Score += x updates the display too.
		/// </summary>
		public int Score {
			get {
				return score;
			}
			set {
				score = value;
				MiscObjects.Text_Score.text = value.ToString();
			}
		}

		private IntSecure level;
		public int Level {
			get {
				return level;
			}
			// Clamps to 1..GetMaxPossibleLevel(), which is 1..20 by that method's loop, so Level--
			// at 1 stays 1; MaxLevelReached is only ever raised.
			set {
				level = Mathf.Clamp(value, 1, GetMaxPossibleLevel());
				MiscObjects.Text_Level.text = level.ToString();
				if (MaxLevelReached < level) {
					MaxLevelReached = level;
				}
			}
		}

		private FloatSecure gamesLeft;
		public float GamesLeft {
			get {
				return gamesLeft;
			}
			// Clamped to 0..3 and shown with one decimal because a loss costs 0.5; e.g. 3 after
			// one win and one loss shows 1.5.
			set {
				value = Mathf.Clamp(value, 0, 3);
				gamesLeft = value;
				MiscObjects.Text_GamesLeft.text = value.ToString("0.0");
			}
		}

		public int MaxLevelReached { get; private set; }

		public List<Sprite> Sprites { get; private set; }
		/// <summary>
		/// Written by Coro_ApplyResult, which starts it at true and clears it on any misplaced
		/// item; Coro_Click_GameDoneContinue reads it to go up or down a level.
		/// </summary>
		private bool wonGame;
		public List<WeightScale> WeightScales;
		public List<ItemID> ItemIDs;
		#endregion

		public void Click_StartGame() {
			StartCoroutine(Coro_Click_StartGame());
		}

		public void Click_GameDoneContinue() {
			StartCoroutine(Coro_Click_GameDoneContinue());
		}

		public void ApplyResult() {
			StartCoroutine(Coro_ApplyResult());
		}

		public void StartGame() {
			// Relies on HeadManager having filled OrgScore first; this and the panel both read it.
			MaxLevelReached = HeadMGR.OrgScore.MaxLevelReached;
			
			//Make the start panel active
			GamesLeft = 3;
			NonAction.StartPanel.Construct(HeadMGR.OrgScore.LastLevelPlayed, HeadMGR.OrgScore.MaxLevelReached);
		}

		private System.Collections.IEnumerator Coro_Click_StartGame() {
			NonAction.StartPanel.Hide();
			// The slider value goes through the Level setter, so the clamped level is what the
			// time bar and CreateLevel use.
			Level = NonAction.StartPanel.Slider_Level.CurValue;
			Score = 0;
			MiscObjects.TimeBar.SetMaxTime(GetTimeSolveAmount(level));
			MiscObjects.TimeBar.TweenToFull(0.5f);
			yield return new WaitForSeconds(0.2f);

			// CreateLevel runs only when the ReadyGo countdown calls back.
			NonAction.ReadyGo.StartCountdown(() => {
				CreateLevel(Level);
			});
		}

		private void OnTotalGameDone() {
			HeadMGR.Button_Pause.enabled = false; //Disable pasuing
			HeadMGR.SubmitGameScore();

			HeadMGR.GotoGameOver();
		}

		private System.Collections.IEnumerator Coro_Click_GameDoneContinue() {
			NonAction.Button_Continue.gameObject.SetActive(false);
			MiscObjects.SlideUnlock.TweenToStartPos();

			// A win climbs a level and costs a full game; a loss drops a level and costs half a
			// game, so from 3 a session ends after 3 wins, 6 losses, or a mix summing to 3.
			if (wonGame) {
				Level++;
				GamesLeft--;
			} else {
				Level--;
				GamesLeft -= 0.5f;
			}

			//Now destroy objects so we can create the next level, or in de case GamesLeft <= 0 Then go to game over.
			if (GamesLeft > 0) {
				// Calls Destroy on each scale and HideAndDestroy on each answer button while the
				// level note shows; the lists themselves are emptied further down.
				for (int i = 0; i < WeightScales.Count; i++) {
					WeightScales[i].Destroy();
				}
				foreach (UI.DragItem dragItem in MiscObjects.DragList.DragItems) {
					dragItem.GetComponent<AnswerButton>().HideAndDestroy();
				}

				//Swoosh sound.
				Core.CoreManager.Inst.StartThreadSafeFunction(0.2f, () => {
					DralaTix.Core.SoundManager.Inst.PlaySound(DralaTix.Core.SoundManager.Inst.Prefabs_Other.Swoosh);
				});

				//Show level up or not.
				bool showedLevelUpNote = false;
				// The time bar is resized for the new, already clamped level before CreateLevel
				// restarts it.
				if (wonGame) {
					NonAction.LevelUpNote.Show(level, true);
					showedLevelUpNote = true;
					MiscObjects.TimeBar.SetMaxTime(GetTimeSolveAmount(level));
					MiscObjects.TimeBar.TweenToFull(0.5f);
					yield return new WaitForSeconds(1);
					NonAction.LevelUpNote.Hide();
				} else {
					NonAction.LevelUpNote.Show(level, false);
					showedLevelUpNote = true;
					MiscObjects.TimeBar.SetMaxTime(GetTimeSolveAmount(level));
					MiscObjects.TimeBar.TweenToFull(0.5f);
					yield return new WaitForSeconds(1f);
					NonAction.LevelUpNote.Hide();
				}

				if (!showedLevelUpNote) {
					yield return new WaitForSeconds(1f);
				}

				//Destroy creatures.
				MiscObjects.DragList.DragItems.Clear();
				MiscObjects.WeightScaleArea.DestroyChildren();
				WeightScales.Clear();

				// Unity destroys objects at the end of the frame, so waiting one frame keeps the
				// old children from overlapping the new level's objects.
				yield return null; //Force clear.

				//Now create new things.
				CreateLevel(Level);

			} else {
				// With no games left, this round's objects stay in place and the session ends
				// through HeadManager.
				OnTotalGameDone();
			}
		}

		private void CreateLevel(int level) {
			//Generate object .
			GetDifficultyAndScales(Level, out int difficulty, out int seesawCount);
			// Difficulty comes from the Level property; e.g. Level 8 gives difficulty 2 and three
			// seesaws, so Algorithm receives 4 and Difficulty value 1.
			MiscObjects.Algorithm = new Algorithm(seesawCount + 1, (Difficulty)(difficulty - 1));
			//Set UI elements
			CreateWeightScalesAndButtons(MiscObjects.Algorithm.Seesaws);

			//Enable SlideUnlock for solving.
			MiscObjects.SlideUnlock.SetEnabled(true);

			//Init timer.
			MiscObjects.TimeBar.StartTimer();
		}

		/// <summary>
		/// The check is positional: the i-th button in the player's drag order must carry the same
		/// CharID as ItemIDs[i], which keeps Algorithm.Ranks order. One misplaced item loses the
		/// round, while each button still gets its own right or wrong colour.
		/// </summary>
		private System.Collections.IEnumerator Coro_ApplyResult() {
			//Stop timer
			MiscObjects.TimeBar.StopTimer();

			//Collect answer buttons first
			List<AnswerButton> answerButtons = new List<AnswerButton>();

			//Disable SlideUnlock for solving.
			MiscObjects.SlideUnlock.SetEnabled(false);

			wonGame = true;
			foreach (UI.DragItem dragItem in MiscObjects.DragList.DragItems) {
				answerButtons.Add(dragItem.GetComponent<AnswerButton>());
			}
			for (int i = 0; i < answerButtons.Count; i++) {
				if (answerButtons[i].ItemID.CharID == ItemIDs[i].CharID) {
					answerButtons[i].TweenToColorClick(true);
				} else {
					answerButtons[i].TweenToColorClick(false);
					wonGame = false;
				}
			}

			//Rearrange.
			MiscObjects.DragList.DragItems.Sort(
				(UI.DragItem itemA, UI.DragItem itemB) => {
					// Orders DragItems by ascending CharID before they are tweened into place.
					AnswerButton answerButtonA = itemA.GetComponent<AnswerButton>();
					AnswerButton answerButtonB = itemB.GetComponent<AnswerButton>();
					if (answerButtonA.ItemID.CharID < answerButtonB.ItemID.CharID) {
						return -1;
					}
					return 1;
				});

			//Sound
			if (wonGame) {
				DralaTix.Core.SoundManager.Inst.PlaySound(DralaTix.Core.SoundManager.Inst.Prefabs_Core.Bonus);

				//Reward player
				Score += GetScoreWinAmount(Level);
			} else {
				DralaTix.Core.SoundManager.Inst.PlaySound(DralaTix.Core.SoundManager.Inst.Prefabs_Core.Fail);
			}

			MiscObjects.DragList.TweenAllToCorrectPositions();
			MiscObjects.DragList.SetEnabled(false);
			// The one-second pause before showing Continue runs only when the timer has reached
			// zero.
			if (MiscObjects.TimeBar.CurTime <= 0) {
				yield return new WaitForSeconds(1);
			}
			NonAction.Button_Continue.gameObject.SetActive(true);
		}

		/// <summary>
		/// Preconditions: Ranks must hold distinct chars or sprites.Add throws, AllSprites must
		/// have at least Ranks.Count entries, and every char on any seesaw must be a rank, or the
		/// sprites lookup throws KeyNotFoundException.
		/// </summary>
		private void CreateWeightScalesAndButtons(List<SeesawInfo> seesaws) {
			MiscObjects.WeightScaleArea.Construct(seesaws.Count);
			Dictionary<char, Sprite> sprites = new Dictionary<char, Sprite>();
			ItemIDs = new List<ItemID>();

			//Compile list of sprites in max 7 count.
			List<Sprite> spritesList = new List<Sprite>();
			for (int i = 0; i < MiscObjects.Algorithm.Ranks.Count; i++) {
				spritesList.Add(NonAction.AllSprites[i]);
			}

			// Each rank char gets a sprite drawn at random from the first Ranks.Count sprites;
			// ItemIDs keeps Ranks order, which Coro_ApplyResult treats as the answer.
			foreach (char item in MiscObjects.Algorithm.Ranks) {
				ItemIDs.Add(new ItemID(item, spritesList.GetAndRemoveRandomItemFromList()));
			}

			foreach (ItemID item in ItemIDs) {
				sprites.Add(item.CharID, item.Sprite);
			}


			// One index per seesaw is drawn from 0..Count-1, so each scale lands in a randomly
			// chosen template slot of the area.
			List<int> randomAreaOrder = new List<int>();
			for (int i = 0; i < seesaws.Count; i++) {
				randomAreaOrder.Add(i);
			}

			//Sticking images in the children templates of the weight scale area based on the seesaws.
			for (int i = 0; i < seesaws.Count; i++) {
				WeightScale new_weightScale_obj = Prefabs.WeightScale.InstantiateUI<WeightScale>(MiscObjects.WeightScaleArea.TemplateChildren[randomAreaOrder.GetAndRemoveRandomItemFromList()]);
				List<UnityEngine.UI.Image> leftImages = new List<UnityEngine.UI.Image>();
				List<UnityEngine.UI.Image> rightImages = new List<UnityEngine.UI.Image>();

				foreach(char leftItem in seesaws[i].LeftItems) {
					// Item images are created under the canvas root and handed, with the seesaw's
					// WinSide, to WeightScale.Construct.
					UnityEngine.UI.Image new_leftImage = Prefabs.Image.InstantiateUI<UnityEngine.UI.Image>(HeadMGR.Canvas.GetComponent<RectTransform>());
					new_leftImage.sprite = sprites[leftItem];
					leftImages.Add(new_leftImage);
				}

				foreach (char rightItem in seesaws[i].RightItems) {
					UnityEngine.UI.Image new_righImage = Prefabs.Image.InstantiateUI<UnityEngine.UI.Image>(HeadMGR.Canvas.GetComponent<RectTransform>());
					new_righImage.sprite = sprites[rightItem];
					rightImages.Add(new_righImage);
				}

				new_weightScale_obj.Construct(leftImages, rightImages, seesaws[i].WinSide);
				WeightScales.Add(new_weightScale_obj);
			}

			//Make different sound.
			DralaTix.Core.SoundManager.Inst.PlaySound(DralaTix.Core.SoundManager.Inst.Prefabs_Other.Blob);

			List<UI.DragItem> dragItems = new List<UI.DragItem>();
			// Buttons are built in ItemIDs order and then passed through ShuffleList before
			// DragList.Construct, so the list starts from the shuffled order.
			for (int i = 0; i < ItemIDs.Count; i++) {
				AnswerButton new_answerButton = Prefabs.AnswerButton.InstantiateUI<AnswerButton>(MiscObjects.DragList.RectT);
				new_answerButton.Construct(this, ItemIDs[i]);
				dragItems.Add(new_answerButton.DragItem);
			}

			//Set drag list and shuffle it.
			dragItems.ShuffleList();
			MiscObjects.DragList.Construct(dragItems);
		}

		#region Setting stats.
		/// <summary>
		/// Walks a level ladder in which difficulties 2 and 3 restart at two seesaws and difficulty
		/// 4 at three: levels 1-6 are difficulty 1 with 1-6 seesaws, 7-11 difficulty 2, 12-16
		/// difficulty 3 and 17-20 difficulty 4. It returns 20 on reaching difficulty 4 with six
		/// seesaws.
		/// </summary>
		public int GetMaxPossibleLevel() {
			int levels = 999;
			int maxsaw = 6;
			int difficulty = 1;
			int seesawCount = 1;
			for (int i = 0; i < levels - 1; i++) {
				seesawCount++;
				if (seesawCount > maxsaw) {
					seesawCount = 1;
					difficulty++;
					if (difficulty == 3 || difficulty == 2) {
						seesawCount = 2;
					}
					if (difficulty == 4) {
						seesawCount = 3;
					}
				}

				if(difficulty == 4 && seesawCount == maxsaw) {
					return i + 2;
				}
			}

			throw new System.ArgumentException("Impossible");
		}

		/// <summary>
		/// Level 1 is difficulty 1 with one seesaw, and each further level adds one; past six it
		/// steps up a difficulty, restarting at two seesaws for difficulty 2 and three for 3 and 4.
		/// Levels 7-11 are difficulty 2, 12-15 difficulty 3 and 16-19 difficulty 4; the break keeps
		/// level 19 and above at difficulty 4 with six seesaws, and levels below 2 stay at 1 and 1.
		/// </summary>
		public void GetDifficultyAndScales(int level, out int difficulty, out int seesawCount) {
			int maxsaw = 6;

			difficulty = 1;
			seesawCount = 1;

			for (int i = 0; i < level - 1; i++) {
				seesawCount++;
				if(seesawCount > maxsaw) {
					seesawCount = 1;
					difficulty++;
					if (difficulty == 2) {
						seesawCount = 2;
					}
					if (difficulty == 4 || difficulty == 3) {
						seesawCount = 3;
					}
				}

				if (difficulty == 4 && seesawCount == maxsaw) {
					break;
				}
			}
		}
		
		public string GetDifficultyString(int difficulty) {
			switch (difficulty) {
				case 1:
					return "Easy";

				case 2:
					return "Medium";

				case 3:
					return "Hard";

				case 4:
					return "Very Hard";

				default:
					throw new System.ArgumentException("No other difficulty");
			}
		}

		/// <summary>
		/// e.g. a win at level 5 adds 500.
		/// </summary>
		private int GetScoreWinAmount(int level) {
			return 100 * level;
		}

		/// <summary>
		/// Twenty per seesaw: level 8 has three seesaws, giving 60.
		/// </summary>
		private int GetTimeSolveAmount(int level) {
			GetDifficultyAndScales(level, out int difficulty, out int seesawCount);
			return 20 * seesawCount;
		}
		#endregion
	}


	/// <summary>
	/// ToString prints WinSide as '&gt;' for Left, '&lt;' for Right and '=' for Equal; e.g. left
	/// a,b, right c and WinSide Left give "ab &gt; c".
	/// </summary>
	public class SeesawInfo {

		#region Properties
		public List<char> LeftItems, RightItems;
		public WinSide WinSide;

		public SeesawInfo(List<char> leftItems, List<char> rightItems, WinSide winSide) {
			LeftItems = leftItems;
			RightItems = rightItems;
			WinSide = winSide;
		}
		#endregion

		#region Funcs
		public int TotalItemCount => LeftItems.Count + RightItems.Count;

		public bool Contains(char item) {
			if(LeftItems.Contains(item)) {
				return true;
			}
			if (RightItems.Contains(item)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// True only when one whole side is exactly count copies of item: left "aa" matches ('a',
		/// 2), but left "aab" or "a" does not.
		/// </summary>
		public bool Contains(char item, int count) {
			int occ = 0;
			foreach (char leftItem in LeftItems) {
				if (leftItem == item) {
					occ++;
				}
			}
			if (occ == count && LeftItems.Count == count) {
				return true;
			}
			occ = 0;
			foreach (char rightItem in RightItems) {
				if (rightItem == item) {
					occ++;
				}
			}
			if (occ == count && RightItems.Count == count) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Here the side may hold other items, and only occurrences of item are counted, so left
		/// "aab" matches ('a', 2, Left); Equal is rejected.
		/// </summary>
		public bool Contains(char item, int count, WinSide side) {
			if(side == WinSide.Equal) {
				throw new System.ArgumentException("Must be left or right");
			}

			int occ = 0;
			List<char> items = side == WinSide.Left ? LeftItems : RightItems;
			foreach (char _item in items) {
				if(_item == item) {
					occ++;
				}
			}
			if(occ ==count) {
				return true;
			}
			return false;
		}

		public int GetTotalItems() {
			return LeftItems.Count + RightItems.Count;
		}

		/// <summary>
		/// Equal here means the item appears on both sides; an item on neither side throws.
		/// </summary>
		public WinSide GetSideOfItem(char item) {
			if(LeftItems.Contains(item)) {
				if (RightItems.Contains(item)) {
					return WinSide.Equal;
				} else {
					return WinSide.Left;
				}
			}

			if(RightItems.Contains(item)) {
				return WinSide.Right;
			}

			throw new System.ArgumentException("No item found");
		}

		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			foreach (char item in LeftItems) {
				sb.Append(item);
			}
			char side = WinSide == WinSide.Equal ? '=' : WinSide == WinSide.Left ? '>' : '<';
			sb.Append(" " + side.ToString() + " ");
			foreach (char item in RightItems) {
				sb.Append(item);
			}
			return sb.ToString();
		}

		/// <summary> Trims any on both sides, if found. Also applies to LeftItems. </summary>
		public void Reduce() {
			// Walks LeftItems backwards so RemoveAt never shifts unvisited entries, and each left
			// item cancels one matching right item; e.g. left "aab", right "ac" become left "ab",
			// right "c". WinSide is unchanged.
			for (int i = LeftItems.Count - 1; i >= 0; i--) {
				if (RightItems.Contains(LeftItems[i])) {
					RightItems.Remove(LeftItems[i]);
					LeftItems.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Compares the sides as multisets, ignoring order and WinSide: with equal lengths,
		/// matching per-item counts over one side proves the other side has no extras. A mirrored
		/// match also counts, so "ab = c" matches "c = ba".
		/// </summary>
		public bool HasSameItems(SeesawInfo other) {
			bool same = true;
			if (LeftItems.Count == other.LeftItems.Count && RightItems.Count == other.RightItems.Count) {
				foreach (char item in LeftItems) {
					int occ1 = LeftItems.Count(_item => item == _item);
					int occ2 = other.LeftItems.Count(_item => item == _item);
					if (occ1 != occ2) {
						same = false;
						break;
					}
				}
				if (same) {
					foreach (char item in RightItems) {
						int occ1 = RightItems.Count(_item => item == _item);
						int occ2 = other.RightItems.Count(_item => item == _item);
						if (occ1 != occ2) {
							same = false;
							break;
						}
					}
				}
			} else {
				same = false;
			}

			if (same) {
				return true;
			}

			// Second pass: this left against the other's right, and this right against the other's
			// left.
			same = true;
			//We need to do mathcing the opposite sides aswell.
			if (LeftItems.Count == other.RightItems.Count && RightItems.Count == other.LeftItems.Count) {
				foreach (char item in LeftItems) {
					int occ1 = LeftItems.Count(_item => item == _item);
					int occ2 = other.RightItems.Count(_item => item == _item);
					if (occ1 != occ2) {
						same = false;
						break;
					}
				}
				if (same) {
					foreach (char item in RightItems) {
						int occ1 = RightItems.Count(_item => item == _item);
						int occ2 = other.LeftItems.Count(_item => item == _item);
						if (occ1 != occ2) {
							same = false;
							break;
						}
					}
				}
			} else {
				same = false;
			}

			return same;
		}

		/// <summary>
		/// Four items per side is the limit; true when either CanMergeSameSides or
		/// CanMergeOppositeSides holds, e.g. lefts of 3 and 1 with rights of 2 and 2 fit same-side.
		/// </summary>
		public bool HasEnoughSpaceToMerge(SeesawInfo other) {
			if(LeftItems.Count + other.LeftItems.Count <= 4 && RightItems.Count + other.RightItems.Count <= 4) {
				return true;
			}
			if (LeftItems.Count + other.RightItems.Count <= 4 && RightItems.Count + other.LeftItems.Count <= 4) {
				return true;
			}
			return false;
		}

		public bool CanMergeSameSides(SeesawInfo other) {
			if (LeftItems.Count + other.LeftItems.Count <= 4 && RightItems.Count + other.RightItems.Count <= 4) {
				return true;
			}
			return false;
		}

		public bool CanMergeOppositeSides(SeesawInfo other) {
			if (LeftItems.Count + other.RightItems.Count <= 4 && RightItems.Count + other.LeftItems.Count <= 4) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Appends the other's items without a capacity check or any WinSide change, and leaves the
		/// other's lists intact; CanMergeSameSides tests the room.
		/// </summary>
		public void MergeSameSide(SeesawInfo other) {
			LeftItems.AddRange(other.LeftItems);
			RightItems.AddRange(other.RightItems);
		}

		/// <summary>
		/// Flips the other seesaw as it merges, so its right items join this left side;
		/// CanMergeOppositeSides tests the room.
		/// </summary>
		public void MergeOppositeSide(SeesawInfo other) {
			LeftItems.AddRange(other.RightItems);
			RightItems.AddRange(other.LeftItems);
		}
		#endregion
	}
}
