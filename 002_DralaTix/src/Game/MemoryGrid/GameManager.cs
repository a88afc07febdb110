/*
 * Runs memory-grid rounds. StartGame restores the stored highest level, sets 12 remaining games
 * and prepares the level slider. Click_Start turns the slider value into Level and runs
 * Coro_StartLevel. That coroutine sizes the grid for Level, picks Level random target cells,
 * flashes them and then enables input. CellClick counts hits and misses. When all targets are
 * found or the clicks run out, Coro_GameDone scores the round, moves Level up or down, and either
 * starts the next round or ends the session. The property setters push each value to its text
 * field.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SM = DralaTix.Core.SoundManager;

namespace DralaTix.Game.MemoryGrid
{
    [System.Serializable]
    public class MiscObjects
    {
        public TMPro.TextMeshProUGUI Text_Score;
        public TMPro.TextMeshProUGUI Text_GamesBack;
        public TMPro.TextMeshProUGUI Text_TotalTiles;
        public TMPro.TextMeshProUGUI Text_TilesBack;
        public Prefab.SliderText SliderText;
    }
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// The slider works in Level minus this offset. For example, slider value 5 gives Level 7.
        /// </summary>
        public readonly int LevelSliderValueDiffer = 2;
        public HeadManager HeadMGR;
        public MiscObjects MiscObjects;
        /// <summary>
        /// These IntSecure backing fields convert implicitly to and from int in the properties.
        /// </summary>
        IntSecure score;
        public int Score
        {
            get
            {
                return score;
            }
            set
            {
                score = value;
                MiscObjects.Text_Score.text = value.ToString();
            }
        }

        IntSecure gamesBack;
        public int GamesBack
        {
            get
            {
                return gamesBack;
            }
            set
            {
                gamesBack = value;
                MiscObjects.Text_GamesBack.text = gamesBack.ToString();
            }
        }
        IntSecure level;

        private readonly int minPossibleLevel = 3;
        private readonly int maxPossibleLevel = 24;


        public int Level
        {
            get { return level; }
            set
            {
                // Clamped to 3..24. Level-- at 3 stays 3, and Level++ at 24 stays 24.
                value = Mathf.Clamp(value, minPossibleLevel, maxPossibleLevel);
                level = value;
                // Only ever increases. It starts from the stored value that StartGame sets.
                MaxLevelReached = Mathf.Max(MaxLevelReached, level);
                MiscObjects.Text_TotalTiles.text = level.ToString();
            }
        }
        IntSecure tilesBack;
        public int TilesBack
        {
            get
            {
                return tilesBack;
            }
            set
            {
                tilesBack = value;
                MiscObjects.Text_TilesBack.text = value.ToString();
            }
        }

        public Table Table;

        public ShowHide Fader_TextTileCountBeforeAction;
        public int MaxLevelReached { get; private set; }



        /// <summary>
        /// Instance id of the cell whose press is being handled. int.MaxValue means none.
        /// </summary>
        [UnityEngine.HideInInspector]
        public int FingerID = int.MaxValue;


        #region helpers
        /// <summary>
        /// Each round hides exactly Level target cells.
        /// </summary>
        protected int TotalCellFindCount
        {
            get { return Level; }
        }
        private int ScoreIncrementPerTile
        {
            get
            {
                return 50;
            }
        }

        private int ScoreIncrementOnWin
        {
            get
            {
                // Integer division: Level 7 gives 50 * (7 / 2) = 50 * 3 = 150.
                return ScoreIncrementPerTile * (TotalCellFindCount / 2);
            }
        }
        #endregion

        protected HashSet<Point> targetPoints;
        /// <summary>
        /// Presses left in the round. It starts equal to the target count, so one miss already
        /// loses. For example, at Level 5 a miss leaves 4 clicks, and the 4th hit drops clicksBack
        /// to 0 while TilesBack is still 1.
        /// </summary>
        protected int clicksBack;

        private Cell[,] cells;

        /// <summary>
        /// CellClick ignores presses while this is false.
        /// </summary>
        private bool isInAction = false;

        #region Methodes

        public void StartGame()
        {
            MaxLevelReached = HeadMGR.OrgScore.MaxLevelReached;
            // Coro_GameDone checks for zero before decrementing, so 12 gives 13 rounds, displayed
            // 12 down to 0.
            GamesBack = 12;
            // Both stored levels are shifted down by LevelSliderValueDiffer onto the slider scale.
            MiscObjects.SliderText.Construct(HeadMGR.OrgScore.LastLevelPlayed - LevelSliderValueDiffer, HeadMGR.OrgScore.MaxLevelReached - LevelSliderValueDiffer);
        }

        public void Click_Start()
        {
            StartCoroutine(Coro_ClickStart());
        }
        public void OnTotalGameDone()
        {
            // Pause is disabled, and the score is submitted before the game-over screen is shown.
            HeadMGR.Button_Pause.enabled = false;
            HeadMGR.SubmitGameScore();
            HeadMGR.GotoGameOver();
        }
        #endregion
        #region Coro
        IEnumerator Coro_ClickStart()
        {
            isInAction = false;

            // Converts the slider value back to a level. The setter clamps it and may raise
            // MaxLevelReached.
            Level = MiscObjects.SliderText.CurValue + LevelSliderValueDiffer;

            CreateCells();

            SM.Inst.PlaySound(SM.Inst.Prefabs_Other.Swoosh);
            yield return new WaitForSeconds(.75f);

            StartCoroutine(Coro_StartLevel());
        }

        IEnumerator Coro_StartLevel()
        {
            // Drops any pointer claim left from the previous round, so input is not blocked when
            // the new round begins.
            FingerID = int.MaxValue;

            Fader_TextTileCountBeforeAction.Show();
            Fader_TextTileCountBeforeAction.GetComponent<TMPro.TextMeshProUGUI>().text = (Core.CoreManager.Inst.IsChineseVersion ? "瓦: " : "Tiles: ") + Level;
            TilesBack = Level;

            yield return new WaitForSeconds(1f);

            Fader_TextTileCountBeforeAction.Hide();


            // The cells must exist first, because SetTargetPoints draws indexes from their array
            // dimensions.
            CreateCells();
            SetTargetPoints();


            clicksBack = TotalCellFindCount;
            TilesBack = TotalCellFindCount;

            yield return new WaitForSeconds(.2f);

            foreach (var cell in cells)
                cell.Show(ShowType.Normal);

            SM.Inst.PlaySound(SM.Inst.Prefabs_Other.Impact);
            yield return new WaitForSeconds(.75f);
            // The targets are already Normal, so Show(Correct) hides each one and queues Correct.
            // The reveal happens when each cell's OnHideDone runs.
            foreach (var targetPoint in targetPoints)
                cells[targetPoint.X, targetPoint.Y].Show(ShowType.Correct);

            SM.Inst.PlaySound(SM.Inst.Prefabs_Other.Impact);
            yield return new WaitForSeconds(2f);

            foreach (var targetPoint in targetPoints)
                cells[targetPoint.X, targetPoint.Y].Show(ShowType.Normal);

            SM.Inst.PlaySound(SM.Inst.Prefabs_Other.Impact);

            yield return new WaitForSeconds(.2f);

            // Input opens only after the targets have been flipped back to Normal.
            isInAction = true;
        }


        IEnumerator Coro_GameDone(bool won)
        {
            // Input is shut at once so no presses land during the result animations.
            isInAction = false;

            if (won)
                Score += ScoreIncrementOnWin;

            yield return new WaitForSeconds(1f);

            if (won)
            {
                foreach (var cell in cells)
                    cell.Hide();

                SM.Inst.PlaySound(SM.Inst.Prefabs_Other.Swoosh);
                Level++;
            }
            else
            {
                foreach (var targetPoint in targetPoints)
                {
                    var cell = cells[targetPoint.X, targetPoint.Y];
                    // On a loss, only targets still Normal (unfound) are revealed. Found targets
                    // and misses keep their look.
                    if (cell.CurShowType == ShowType.Normal)
                        cell.Show(ShowType.Correct);
                }

                SM.Inst.PlaySound(SM.Inst.Prefabs_Other.Impact);
                yield return new WaitForSeconds(1f);
                foreach (var cell in cells)
                    cell.Hide();

                SM.Inst.PlaySound(SM.Inst.Prefabs_Other.Swoosh);
                yield return new WaitForSeconds(.5f);
                Level--;
            }

            // GamesBack reaches 0 only after the round that follows the one where it was 1.
            if (GamesBack <= 0)
                OnTotalGameDone();
            else
            {
                GamesBack--;
                StartCoroutine(Coro_StartLevel());
            }
        }
        #endregion

        private void CreateCells()
        {
            var cellCount = GetGridCount();
            Table.GridBestFit.CellCountX = 0;
            Table.GridBestFit.CellCountY = 0;

            Table.GridBestFit.CellCountX = cellCount.X;
            Table.GridBestFit.CellCountY = cellCount.Y;

            // Each RectTransform must carry a Cell component. The cells array uses the same [x, y]
            // indexing.
            RectTransform[,] rectTs = Table.GridBestFit.GetCells();

            cells = new Cell[rectTs.GetLength(0), rectTs.GetLength(1)];
            for (int y = 0; y < rectTs.GetLength(1); y++)
            {
                for (int x = 0; x < rectTs.GetLength(0); x++)
                {
                    cells[x, y] = rectTs[x, y].GetComponent<Cell>();
                    // Construct resets each cell to Hide so the following Show calls apply
                    // directly.
                    cells[x, y].Construct(this, x, y);
                }
            }
        }

        /// <summary>
        /// Draws without replacement from the flat indexes 0..w*h-1, so targetPoints ends up with
        /// exactly TotalCellFindCount distinct cells. This needs Level not to exceed the cell
        /// count: at Level 24 the grid is 6x8 = 48.
        /// </summary>
        private void SetTargetPoints()
        {
            targetPoints = new HashSet<Point>();

            var targetableIndexes = new List<int>();
            for (int i = 0; i < cells.GetLength(0) * cells.GetLength(1); i++)
                targetableIndexes.Add(i);

            for (int i = 0; i < TotalCellFindCount; i++)
            {
                var r = Random.Range(0, targetableIndexes.Count);
                targetPoints.Add(GetCellPointFromIndex(targetableIndexes[r]));
                targetableIndexes.RemoveAt(r);
            }
        }

        public void CellClick(int x, int y)
        {
            if (!isInAction)
                return;

            if (targetPoints.Contains(new Point(x, y)))
            {
                if (cells[x, y].CurShowType == ShowType.Normal)
                {
                    // TilesBack 1 means this is the last target, so it gets the bonus sound and
                    // the AllCorrect look.
                    if (TilesBack == 1)
                    {
                        SM.Inst.PlaySound(SM.Inst.Prefabs_Core.Bonus);
                        cells[x, y].Show(ShowType.AllCorrect);
                    }
                    else
                    {
                        SM.Inst.PlaySound(SM.Inst.Prefabs_Core.Good);
                        cells[x, y].Show(ShowType.Correct);
                    }

                    TilesBack--;
                    clicksBack--;
                    Score += ScoreIncrementPerTile;

                    // The win check comes first, so a final hit that also uses the last click
                    // counts as a win.
                    if (TilesBack == 0)
                        StartCoroutine(Coro_GameDone(true));
                    else if (clicksBack == 0)
                        StartCoroutine(Coro_GameDone(false));
                }
            }
            else
            {
                if (cells[x, y].CurShowType == ShowType.Normal)
                {
                    SM.Inst.PlaySound(SM.Inst.Prefabs_Core.Fail);
                    cells[x, y].Show(ShowType.InCorrect);
                    clicksBack--;

                    if (clicksBack == 0)
                        StartCoroutine(Coro_GameDone(false));
                }
            }
        }

        /// <summary>
        /// Picks the grid size from the target count. For example, Level 10 falls under the &lt;=
        /// 12 branch and gets 5x5 = 25 cells. Anything above 20 gets 6x8.
        /// </summary>
        private Point GetGridCount()
        {
            int x, y;
            if (TotalCellFindCount <= 7)
            {
                x = 4;
                y = 4;
            }
            else if (TotalCellFindCount <= 9)
            {
                x = 4;
                y = 5;
            }
            else if (TotalCellFindCount <= 12)
            {
                x = 5;
                y = 5;
            }
            else if (TotalCellFindCount <= 14)
            {
                x = 5;
                y = 6;
            }
            else if (TotalCellFindCount <= 17)
            {
                x = 6;
                y = 6;
            }
            else if (TotalCellFindCount <= 20)
            {
                x = 6;
                y = 7;
            }
            else
            {
                x = 6;
                y = 8;
            }

            return new Point(x, y);
        }

        private Point GetCellPointFromIndex(int cellIndex)
        {
            // Row-major mapping with the grid width as the row length. With width 5, index 12
            // gives (12 % 5, 12 / 5) = (2, 2).
            return new Point(cellIndex % cells.GetLength(0), cellIndex / cells.GetLength(0));
        }
    }
}
