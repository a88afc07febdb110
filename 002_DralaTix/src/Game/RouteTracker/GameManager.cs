/*
 * Runs a timed route puzzle over ten rounds. Each round, GenerateGrid chains random moves from
 * cell (2,2), and the player must click the cell where the chain ends before TimeOut is called.
 * Click_StartGame resets the counters and, after a countdown, starts the timer and the first grid.
 * A click or a TimeOut goes through Coro_Click_Grid, which judges the round, shows popups and
 * reveals Continue. Coro_Click_Continue then moves the level up or down and either builds the next
 * round or ends the game. Score, Level and GamesBack write through to their UI texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DralaTix.Core;
using DralaTix.Prefab;
using DralaTix.GameMisc;
using DralaTix.Misc;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DralaTix.Prefab.bar;
using UnityEngine.EventSystems;

namespace DralaTix.Game.RouteTracker {
	public class GameManager : MonoBehaviour {

		public HeadManager HeadMGR;
		public TurnTypeSprites TurnTypeSprites;
		public MiscObjects MiscObjects;
		public Prefabs Prefabs;

		public GridBestFit TableGrid;
		public RectTransform TurnPointGrid;

		IntSecure score;
		IntSecure level;
		FloatSecure gamesBack;
		/// <summary>
		/// Result of the last judged round, set in Coro_Click_Grid and read by Coro_Click_Continue
		/// to raise or lower Level.
		/// </summary>
		bool didWon;
		List<ResultPopup> popUps;

		public readonly int MaxTurnPoints = 18;

		public int Score {
			get { return (int)score; }
			set {
				score = value;
				MiscObjects.Text_Score.text = value.ToString();
			}
		}
		public int Level {
			get { return (int)level; }
			set {
				// Values below 1 are stored as 1, so losing at level 1 stays at 1; MaxLevelReached
				// is compared against the raw value.
				level = Mathf.Max(value, 1);
				MaxLevelReached = value > MaxLevelReached ? value : MaxLevelReached;
				MiscObjects.Text_Level.text = level.ToString();
			}
		}
		public float GamesBack {
			get { return (float)gamesBack; }
			set {
				gamesBack = value;
				MiscObjects.Text_GamesBack.text = value.ToString();
			}
		}
		/// <summary>
		/// 50 * Level * 1.4 is passed to MyMath.Round with 50; level 1 gives 70f and level 2 gives
		/// 140f before rounding.
		/// </summary>
		int ScoreIncrementOnWin { get { return MyMath.Round(50 * Level * 1.4f, 50); } }
		public int MaxLevelReached { get; private set; }

		public List<TurnPoint> TurnPoints { get; private set; }
		public Point StartPoint { get; private set; }
		public Point EndPoint { get; private set; }

		/// <summary>
		/// Each tile gets this manager and the grid point for its child index, which is the same
		/// mapping Coro_Click_Grid uses to find a point's tile.
		/// </summary>
		void Awake() {
			for (int i = 0; i < TableGrid.Children.Count; i++) {
				Tile tile = TableGrid.Children[i].GetComponent<Tile>();
				Point point = TableGrid.GetPointFromIndex(i);
				tile.Construct(this, point);
			}
		}

		public void StartGame() {
			popUps = new List<ResultPopup>();
			MaxLevelReached = HeadMGR.OrgScore.MaxLevelReached;
			MiscObjects.SliderText.Construct(HeadMGR.OrgScore.LastLevelPlayed, HeadMGR.OrgScore.MaxLevelReached);
		}

		public void Click_StartGame() {
			// Ten rounds per game; Coro_Click_Grid takes one off each round, and
			// Coro_Click_Continue ends the game at zero or below.
			GamesBack = 10;
			Score = 0;
			Level = MiscObjects.SliderText.CurValue;
			MiscObjects.StartBox.Hide();
			MiscObjects.TimeBar.SetMaxTime(GetTimeBack(Level));
			MiscObjects.TimeBar.TweenToFull(.25f);

			MiscObjects.ReadyGo.StartCountdown(() => {  // just for dramatic effect
				MiscObjects.TimeBar.StartTimer();
				GenerateGrid(Level);
			});

		}

		private void OnTotalGameDone() {
			HeadMGR.Button_Pause.interactable = false;
			HeadMGR.SubmitGameScore();
			HeadMGR.GRaycaster.enabled = false;
			HeadMGR.GotoGameOver();
		}

		public void Click_Continue() {
			StartCoroutine(Coro_Click_Continue());
		}
		/// <summary>
		/// Level moves before the GamesBack check, so the last round's result still updates Level
		/// and MaxLevelReached before OnTotalGameDone runs.
		/// </summary>
		private IEnumerator Coro_Click_Continue() {
			MiscObjects.Button_Continue.SetActive(false);
			if (didWon) {
				Level++;
			} else {
				Level--;
			}

			if (GamesBack <= 0) {
				OnTotalGameDone();
			} else {
				foreach (TurnPoint turnPoint in TurnPoints) {
					turnPoint.Hide();
				}
				TurnPoints.Clear();
				foreach (ResultPopup resultPopup in popUps) {
					resultPopup.DestroyNow();
				}
				popUps.Clear();
				MiscObjects.TimeBar.SetMaxTime(GetTimeBack(Level));
				MiscObjects.TimeBar.TweenToFull(.25f);
				yield return new WaitForSeconds(.3f);
				MiscObjects.TimeBar.StartTimer();
				GenerateGrid(Level);
			}
		}

		public void TimeOut() {
			StartCoroutine(Coro_Click_Grid(EndPoint, false));
		}

		public void Click_Grid(Point point) {
			StartCoroutine(Coro_Click_Grid(point, true));
		}
		/// <summary>
		/// Returns at once while the TimeBar component is disabled. Otherwise it stops the timer,
		/// shows popups, plays a sound, adds score on a win and uses up one round whether the round
		/// is won or lost.
		/// </summary>
		private IEnumerator Coro_Click_Grid(Point point, bool didClick) {
			if(MiscObjects.TimeBar.enabled == false) { yield break; }
			MiscObjects.TimeBar.StopTimer();

			popUps = new List<ResultPopup>();
			didWon = EndPoint == point;

			// TimeOut passes EndPoint as the point, so without this check a timeout would count as
			// a win.
			if (didClick) {
				didWon = EndPoint == point;
			} else {
				didWon = false;
			}

			 // display pop, enable continue button
			if (didWon) {
				ResultPopup resultPopup = Prefabs.ResultPopup.InstantiateUI<ResultPopup>(TableGrid.Children[TableGrid.GetIndexFromPoint(point)]);
				resultPopup.Construct(true, 99999f);
				resultPopup.RectT.anchorMin = new Vector2(.15f, .15f);
				resultPopup.RectT.anchorMax = new Vector2(.85f, .85f);
				popUps.Add(resultPopup);
				SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
				Score += ScoreIncrementOnWin;
			} else {
				SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
				// A wrong click also marks the real end cell with a success popup, so the answer
				// is shown.
				if (didClick) {
					ResultPopup correct = Prefabs.ResultPopup.InstantiateUI<ResultPopup>(TableGrid.Children[TableGrid.GetIndexFromPoint(EndPoint)]);
					correct.Construct(true, 99999f);
					correct.RectT.anchorMin = new Vector2(.15f, .15f);
					correct.RectT.anchorMax = new Vector2(.85f, .85f);
					popUps.Add(correct);
				}

				ResultPopup incorrect = Prefabs.ResultPopup.InstantiateUI<ResultPopup>(TableGrid.Children[TableGrid.GetIndexFromPoint(point)]);
				incorrect.Construct(false, 99999f);
				incorrect.RectT.anchorMin = new Vector2(.15f, .15f);
				incorrect.RectT.anchorMax = new Vector2(.85f, .85f);
				popUps.Add(incorrect);
			}

			GamesBack--;
			// A timeout waits 0.75 s before Continue appears; a click shows it at once.
			if (!didClick) {
				yield return new WaitForSeconds(.75f);
			}
			MiscObjects.Button_Continue.SetActive(true);
		}

		/// <summary>
		/// The type counts fill a bag, and each step draws one at random without putting it back,
		/// so the exact counts are used in random order. Direction and axis signs are re-rolled
		/// until the step stays on the grid, and the sum of all steps from StartPoint becomes
		/// EndPoint. Level 1 gives 3 Straight steps.
		/// </summary>
		private void GenerateGrid(int level) {
			TurnPoints = new List<TurnPoint>();
			StartPoint = new Point(2, 2);
			int turnPointCount = GetTurnPointCount(level);
			int straightCount, turnCount, zigZagCount;
			GetTurnPointTypesCount(turnPointCount, out straightCount, out turnCount, out zigZagCount);
			List<TurnType> turnTypes = new List<TurnType>();
			for (int i = 0; i < straightCount; i++) {
				turnTypes.Add(TurnType.Straight);
			}
			for (int i = 0; i < turnCount; i++) {
				turnTypes.Add(TurnType.Turn);
			}
			for (int i = 0; i < zigZagCount; i++) {
				turnTypes.Add(TurnType.ZigZag);
			}

			Point endPoint = StartPoint;
			for (int i = 0; i < turnPointCount; i++) {
				int turnTypeIndex = UnityEngine.Random.Range(0, turnTypes.Count);
				TurnType turnType = turnTypes[turnTypeIndex];
				turnTypes.RemoveAt(turnTypeIndex);
				TurnPoint turnPoint = Prefabs.TurnPoint.InstantiateUI<TurnPoint>(TurnPointGrid);
				Direction direction = Direction.Up;
				Point scale;
				Point moveDelta = new Point(0, 0);
				do { //  make sure it is in bounds
					direction = (Direction)MyMath.RandomEnumIndex(typeof(Direction));
					scale = new Point(UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1, UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
					moveDelta = GetMoveDelta(turnType, direction, scale);
				} while (!IsMoveValid(endPoint, moveDelta));
				endPoint += moveDelta;
				turnPoint.Construct(this, turnType, direction, scale, moveDelta);
				TurnPoints.Add(turnPoint);
			}

			this.EndPoint = endPoint;
			this.enabled = true;
			SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);

		}


		/// <summary>
		/// Counts 3 to 5 use fixed tables. Larger counts go to MyMath.GetValueCountByPercent with
		/// turn 1/3, zigzag 1/6 and straight 1/2, and are read back by index in that order. For 6
		/// points those shares are exactly 2, 1 and 3.
		/// </summary>
		private void GetTurnPointTypesCount(int turnPointCount, out int straightCount, out int turnCount, out int zigZagCount) {
			if(turnPointCount == 3) {  // not enough turns for all turn types, so special case, weight towards straights
				straightCount = 3;
				turnCount = 0;
				zigZagCount = 0;
			} else if (turnPointCount == 4) {
				straightCount = 3;
				turnCount = 1;
				zigZagCount = 0;
			} else if (turnPointCount == 5) {
				straightCount = 3;
				turnCount = 2;
				zigZagCount = 0;
			} else {
				float[] percentages = new float[] { 1f / 3f, 1f / 6f, .5f };
				int[] counts = MyMath.GetValueCountByPercent(turnPointCount, percentages);
				turnCount = counts[0];
				zigZagCount = counts[1];
				straightCount = counts[2];
			}
		}

		/// <summary>
		/// Straight gives one cell along the direction, reversed when scale.Y is -1, and ignores
		/// scale.X. Turn gives a diagonal and ZigZag a one-by-two step. For Up and Down, scale.X
		/// flips X and scale.Y flips Y, but for Left and Right the flips cross axes. Example:
		/// ZigZag Left with scale (-1, 1) starts at (-2, 1), and scale.X flips Y, giving (-2, -1).
		/// </summary>
		private Point GetMoveDelta(TurnType turnType, Direction direction, Point scale) {
			Point moveDelta = new Point(0, 0);
			switch (turnType) {
				case TurnType.Straight:
					switch (direction) {
						case Direction.Up:
							if (scale.Y == 1) {
								return new Point(0, 1);
							} else {
								return new Point(0, -1);
							}
						case Direction.Down:
							if (scale.Y == 1) {
								return new Point(0, -1);
							} else {
								return new Point(0, 1);
							}
						case Direction.Left:
							if (scale.Y == 1) {
								return new Point(-1, 0);
							} else {
								return new Point(1, 0);
							}
						case Direction.Right:
							if (scale.Y == 1) {
								return new Point(1, 0);
							} else {
								return new Point(-1, 0);
							}
						default:
							throw new ArgumentException("No other direction");
					}

				case TurnType.Turn:
					switch (direction) {
						case Direction.Up:
							moveDelta = new Point(1, 1);
							if (scale.X == -1) {
								moveDelta.X = -moveDelta.X;
							}
							if (scale.Y == -1) {
								moveDelta.Y = -moveDelta.Y;
							}
							return moveDelta;
						case Direction.Down:
							moveDelta = new Point(-1, -1);
							if (scale.X == -1) {
								moveDelta.X = -moveDelta.X;
							}
							if (scale.Y == -1) {
								moveDelta.Y = -moveDelta.Y;
							}
							return moveDelta;
						case Direction.Left:
							moveDelta = new Point(-1, 1);
							if (scale.X == -1) {
								moveDelta.Y = -moveDelta.Y;
							}
							if (scale.Y == -1) {
								moveDelta.X = -moveDelta.X;
							}
							return moveDelta;
						case Direction.Right:
							moveDelta = new Point(1, -1);
							if (scale.X == -1) {
								moveDelta.Y = -moveDelta.Y;
							}
							if (scale.Y == -1) {
								moveDelta.X = -moveDelta.X;
							}
							return moveDelta;
						default:
							throw new ArgumentException("No other direction");
					}

				case TurnType.ZigZag:
					switch (direction) {
						case Direction.Up:
							moveDelta = new Point(1, 2);
							if (scale.X == -1) {
								moveDelta.X = -moveDelta.X;
							}
							if (scale.Y == -1) {
								moveDelta.Y = -moveDelta.Y;
							}
							return moveDelta;
						case Direction.Down:
							moveDelta = new Point(-1, -2);
							if (scale.X == -1) {
								moveDelta.X = -moveDelta.X;
							}
							if (scale.Y == -1) {
								moveDelta.Y = -moveDelta.Y;
							}
							return moveDelta;
						case Direction.Left:
							moveDelta = new Point(-2, 1);
							if (scale.X == -1) {
								moveDelta.Y = -moveDelta.Y;
							}
							if (scale.Y == -1) {
								moveDelta.X = -moveDelta.X;
							}
							return moveDelta;
						case Direction.Right:
							moveDelta = new Point(2, -1);
							if (scale.X == -1) {
								moveDelta.Y = -moveDelta.Y;
							}
							if (scale.Y == -1) {
								moveDelta.X = -moveDelta.X;
							}
							return moveDelta;
						default:
							throw new ArgumentException("No other direction");
					}
				default:
					throw new ArgumentException("No other TurnType");
			}

		}


		/// <summary>
		/// Only the destination is checked against 0..CellCountX-1 and 0..CellCountY-1, not the
		/// cells passed over.
		/// </summary>
		private bool IsMoveValid(Point curPoint, Point moveDelta) {
			Point newPoint = curPoint + moveDelta;
			if(newPoint.X <0 || newPoint.X >TableGrid.CellCountX - 1 || newPoint.Y <0 || newPoint.Y > TableGrid.CellCountY - 1) {
				return false;
			} else {
				return true;
			}
		}



		
		/// <summary>
		/// Starts at level + 2, cuts the count so that count * GetActionsPerSecond stays at or
		/// below 12, then clamps to 1..MaxTurnPoints. Level 3: 5 * 2.186 = 10.93, kept. Level 4: 6
		/// * 2.132 = 12.79, so the count becomes (int)(12 / 2.132) = 5.
		/// </summary>
		private int GetTurnPointCount(int level) {
			float actionsPerSecond = GetActionsPerSecond(level);
			int turnPointCount = level + 2;

			if (actionsPerSecond * turnPointCount > 12) {
				turnPointCount = (int)(12 / actionsPerSecond);
			}
			return Mathf.Clamp(turnPointCount, 1, MaxTurnPoints);
		}

		/// <summary>
		/// Round time is turn points times GetActionsPerSecond, so the cap above keeps it near or
		/// below 12 for levels of 1 and up; level 1 gives 3 * 2.3 = 6.9.
		/// </summary>
		private float GetTimeBack(int level) {
			float actionsPerSecond = GetActionsPerSecond(level);
			int turnPointCount = GetTurnPointCount(level);
			return turnPointCount * actionsPerSecond;
		}

		/// <summary>
		/// 2.3 at level 1, shrinking by 2.5% per level, e.g. 2.2425 at level 2.
		/// </summary>
		private float GetActionsPerSecond(int level) {
			return 2.3f * Mathf.Pow(.975f, level - 1);
		}

	}
}
