/*
 * Runs the Moonlight mirror game. StartGame resets the score and the games counter and sets up the
 * level slider, and Click_StartGame reads the chosen level and spawns the first MoonTable. Each
 * table is built from the level's mirror and hit counts. It flies in, shows its mirrors briefly,
 * then shows the moon and enables the buttons, and it reports each shot through OnLightShootDone.
 * A hit adds score and raises the level, and a miss lowers it. The old table flies out and is
 * destroyed while a new one flies in from the opposite side, until the games counter runs out and
 * the score is submitted.
 */
using UnityEngine;
using System;

using DralaTix.Core;
using DralaTix.GameMisc;
using System.Collections;
using DralaTix.Misc;
using DralaTix.Prefab;

namespace DralaTix.Game.Moonlight
{

	[Serializable]
	public class MiscObjects
	{
		public TMPro.TextMeshProUGUI Text_Score;
		public TMPro.TextMeshProUGUI Text_Level;
		public TMPro.TextMeshProUGUI Text_GamesLeft;
		public TMPro.TextMeshProUGUI Text_TargetCount;
		public TMPro.TextMeshProUGUI Text_MirrorCount;
		public AudioSource Audio_Swoosh;
	}


	[Serializable]
	public class NonAction
	{
		public MessageBoxLevel MessageBox;
		public DralaTix.Prefab.SliderText SliderText;
		public StartPanel StartPanel;
	}


	public class GameManager : MonoBehaviour
	{
		/// <summary>
		/// GamesLeft starts here and the game ends on the shot made when it is already 0, so
		/// PlayCount + 1 tables are played.
		/// </summary>
		public const int PlayCount = 12;

		public HeadManager HeadMGR;

		public GameObject Prefab_MoonTable;
		public RectTransform PlayRect;
		public MiscObjects MiscObject;
		public NonAction NonAction;



		/// <summary>
		/// The properties below read and assign these as plain int values.
		/// </summary>
		private IntSecure level;
		private IntSecure score;
		private IntSecure gamesLeft;

		private MoonTable curTable = null;
		private MirrorConstructAlgorithm mAlgorithm = null;


		private readonly int maxPossibleLevel = 70;


		public int MaxLevelReached { get; private set; }
		public int Level
		{
			get { return level; }
			set
			{
				// Keeps the level within 1..70, so a miss at level 1 stays at 1. MaxLevelReached
				// only ever rises.
				value = Mathf.Clamp(value, 1, maxPossibleLevel);

				level = value;

				if (level > MaxLevelReached)
					MaxLevelReached = level;

				MiscObject.Text_Level.text = value.ToString();
			}
		}
		public int Score
		{
			get { return score; }
			set
			{
				// Counts the displayed score from the old value to the new one over 1 second. The
				// field is updated at once, so reads return the new total while the text catches
				// up.
				LeanTween.value(MiscObject.Text_Score.gameObject, (float score) =>
				{
					MiscObject.Text_Score.text = ((int)score).ToString();
				}, score, value, 1f);


				score = value;
			}
		}
		public int GamesLeft
		{
			get { return gamesLeft; }
			set
			{
				gamesLeft = value;

				MiscObject.Text_GamesLeft.text = value.ToString();
			}
		}
		/// <summary>
		/// For example, level 5 gives 250 points.
		/// </summary>
		private int ScoreIncrementOnWin { get { return level * 50; } }




		public void StartGame()
		{
			// Restores the best level from the stored scores, then seeds the slider with the last
			// and best levels so Click_StartGame can read the choice.
			MaxLevelReached = HeadMGR.OrgScore.MaxLevelReached;
			Score = 0;
			GamesLeft = PlayCount;

			NonAction.SliderText.Construct(HeadMGR.OrgScore.LastLevelPlayed, HeadMGR.OrgScore.MaxLevelReached);
		}
		public void Click_StartGame()
		{
			NonAction.StartPanel.ShowHide.Hide();

			Level = NonAction.SliderText.CurValue;

			int hitCount, mirrorCount;
			SetHitCountAndMirrorCount(level, out mirrorCount, out hitCount);

			NonAction.MessageBox.Show(level, mirrorCount, hitCount);
			StartCoroutine(Coro_SpawnMoonTable(Direction.Right));
		}

		private void OnGameDone()
		{
			HeadMGR.SubmitGameScore();

			HeadMGR.GRaycaster.enabled = false;

			HeadMGR.GotoGameOver();
		}
		public void OnLightShootDone(bool correct)
		{
			StartCoroutine(Coro_OnLightShootDone(correct));
		}
		private IEnumerator Coro_OnLightShootDone(bool correct)
		{
			// Points are added before Level++, so the level just cleared sets the reward. Showing
			// the mirrors for a second then reveals the solution.
			if (correct)
				{ Score += ScoreIncrementOnWin; curTable.Target.OnLightHit(); SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Spell.Final); }
			else
				SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);

			curTable.ShowHideMirrors(true);
			yield return new WaitForSeconds(1f);


			if (GamesLeft - 1 < 0) // Game biter.
				OnGameDone();
			else
			{
				GamesLeft--;

				if (correct)
				{
					Level++;

					// ExitCurrentMoonTable must run before the spawn, because the spawn coroutine
					// replaces curTable before its first yield. A win moves the boards leftward
					// and a miss moves them rightward.
					ExitCurrentMoonTable(Direction.Left);
					StartCoroutine(Coro_SpawnMoonTable(Direction.Right));
				}
				else
				{
					Level--;

					ExitCurrentMoonTable(Direction.Right);
					StartCoroutine(Coro_SpawnMoonTable(Direction.Left));
				}

				int hitCount, mirrorCount;
				SetHitCountAndMirrorCount(level, out mirrorCount, out hitCount);

				NonAction.MessageBox.Show(level, mirrorCount, hitCount);
			}
		}
		private IEnumerator Coro_SpawnMoonTable(Direction flyFromDirection)
		{
			curTable = Prefab_MoonTable.InstantiateUI<MoonTable>(PlayRect);
			// Zero scale hides the new table until its cells are sized a frame later.
			curTable.RectT.localScale = new Vector3(0f, 0f, 0f);


			int mirrorCount, hitCount;
			SetHitCountAndMirrorCount(level, out mirrorCount, out hitCount);

			DralaTix.GameMisc.Point tableSize = GetTableSize(mirrorCount);
			DralaTix.GameMisc.Point moonPoint = GetRandomEdgePoint(tableSize);

			mAlgorithm = new MirrorConstructAlgorithm(mirrorCount, hitCount, tableSize);
			PointMirror[] mirrorConstructs = mAlgorithm.GetMirrorConstructs(moonPoint);
			curTable.Construct(OnLightShootDone, tableSize, moonPoint, mirrorConstructs);




			var fly = curTable.GetComponent<RectTFly>();
			fly.FlyIn(flyFromDirection, 0f, HeadMGR.ScreenSize, delegate ()
			{
				StartCoroutine(Coro_OnMoontableFlyInDone());
			});


			SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);



			// The cell size is recomputed after one frame. Then the AspectRatioFitter is removed
			// and the table is shown at full scale.
			yield return null; // 1 frame needed, otherwise error ocur.
			curTable.GridLayoutGroupFitter.UpdateCellSize(); // This is important
			Destroy(curTable.GetComponent<UnityEngine.UI.AspectRatioFitter>());
			curTable.RectT.localScale = new Vector3(1f, 1f, 1f);

			MiscObject.Text_MirrorCount.text = mirrorCount.ToString();
			MiscObject.Text_TargetCount.text = hitCount.ToString();
		}

		private void ExitCurrentMoonTable(Direction flyDirection)
		{
			var destroyingTable = curTable.gameObject;

			var fly = curTable.GetComponent<RectTFly>();
			fly.FlyOut(flyDirection, HeadMGR.ScreenSize, delegate ()
			{
				Destroy(destroyingTable);
			});
		}

		/// <summary>
		/// Level 1 gives 1 mirror and 1 hit, and level 2 gives 2 and 1. Each later level adds a
		/// hit. Once hits exceed 75% of mirrors, a mirror is added and hits drop to half of the
		/// mirrors. Traced: level 3 gives (3,1), 4 gives (3,2), 5 gives (4,2), 6 gives (4,3), and 7
		/// gives (5,2).
		/// </summary>
		public static void SetHitCountAndMirrorCount(int level, out int _mirrorCount, out int _hitCount)
		{
			if (level == 1)
			{
				_mirrorCount = 1;
				_hitCount = 1;

				return;
			}

			int mirrorCount = 2;
			int hitCount = 1;
			for (int i = 2; i < level; i++)
			{
				hitCount++;

				if ((float)hitCount / (float)mirrorCount > 0.75f)
				{
					mirrorCount++;
					hitCount = mirrorCount / 2;
				}
			}

			_mirrorCount = mirrorCount;
			_hitCount = hitCount;
		}
		/// <summary>
		/// Hides the message, shows the mirrors for 1.5 seconds, then hides them. The moon and
		/// buttons are enabled last, so no shot can be fired during the preview.
		/// </summary>
		private IEnumerator Coro_OnMoontableFlyInDone()
		{
			yield return new WaitForSeconds(0.3f);
			NonAction.MessageBox.Hide();

			yield return new WaitForSeconds(0.3f);
			curTable.ShowHideMirrors(true);
			yield return new WaitForSeconds(1.5f);
			curTable.ShowHideMirrors(false);

			yield return new WaitForSeconds(0.3f);
			curTable.ShowHideMoon(true);
			curTable.SetButtonsActive(true);
		}




		/// <summary>
		/// Columns stay at 4, and rows grow from 4 to at most 7 while mirrorCount × 2.3 exceeds
		/// rows × 4. Two is then added to each side count for the edge ring. For example, 8 mirrors
		/// give a cover of 18.4: 16 is too small, 20 fits, so the result is (6,7).
		/// </summary>
		private GameMisc.Point GetTableSize(int mirrorCount)
		{
			int xCount = 4;
			int _yCount = 4;
			int maxYCount = 7;

			for (int i = _yCount; i < maxYCount; i++)
			{
				float cover = (float)mirrorCount * 2.3f;
				float curCover = (float)i * (float)xCount;

				if (cover > curCover)
					_yCount++;
				else
					break;
			}

			return new GameMisc.Point(xCount + 2, _yCount + 2);
		}
		private GameMisc.Point GetRandomEdgePoint(GameMisc.Point tableSize)
		{
			int y;
			int x;

			// Random.Range with int arguments excludes the upper bound, so this picks one of four
			// sides, and the coordinate runs from 1 to size − 2. Corners are never chosen; a width
			// of 6 gives x in 1..4.
			switch (UnityEngine.Random.Range(0, 4))
			{
				case 0: y = tableSize.Y - 1; x = UnityEngine.Random.Range(1, tableSize.X - 1); break;
				case 1: y = 0; x = UnityEngine.Random.Range(1, tableSize.X - 1); break;


				case 2: x = 0; y = UnityEngine.Random.Range(1, tableSize.Y - 1); break;
				case 3: x = tableSize.X - 1; y = UnityEngine.Random.Range(1, tableSize.Y - 1); break;


				default: throw new ArgumentException("No other direction");
			}

			return new GameMisc.Point(x, y);
		}
	}
}
