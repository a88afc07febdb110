/*
 * Drives a SpinBoard session. Click_StartGame turns the chosen level into a grid size, target
 * cells and a rotation budget through SetLevelVariables, builds a Board, lets it reveal its
 * targets, and spins it in Coro_OnStartBoardRotate before enabling clicks. The Board reports each
 * click through the three Del_Click_Board callbacks. These update the score and tile labels and
 * start Coro_OnBoardClickDone once the round is won or the clicks run out. That coroutine then
 * either moves the level up or down and slides in a fresh board, or submits the score through
 * HeadMGR when no games remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DralaTix.Core;
using DralaTix.Game.SpinBoard;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Misc;
using BrainPacket.Mid;

namespace DralaTix.Game.SpinBoard {
    /// <summary>
    /// Serialized group of the top-bar labels that the property setters below write into.
    /// </summary>
    [Serializable]
    public class TopPanel {
        public TMPro.TextMeshProUGUI
                Text_Score,
                Text_GamesLeft,
                Text_Level,
                Text_TotalTiles,
                Text_TilesBack;

    }
    [Serializable]
    public class NonAction {
        public global::DralaTix.Prefab.SliderText SliderLevel;
    }
    [Serializable]
    public class MiscObjects {
        public global::DralaTix.Prefab.ReadyGo ReadyGo;
        public RectTransform Folder_GameUI;
        public AudioSource Audio_Swoosh;
        public AudioSource Audio_Impact;
    }

    public class GameManager : MonoBehaviour {
        public HeadManager HeadMGR;


        #region Elements
        public TopPanel TopPanel;
        public NonAction NonAction;
        public MiscObjects MiscObjects;


        public GameObject Prefab_Board;
        #endregion




        #region Additional Variables
        /// <summary>
        /// Counters kept as IntSecure; the int properties below convert to and from them and
        /// refresh the matching label on every set.
        /// </summary>
        private IntSecure score;
        private IntSecure gamesLeft;
        private IntSecure level;
        private IntSecure totalTiles;
        private IntSecure tilesBack;
        /// <summary>
        /// Highest level seen: seeded from saved stats in StartGame, raised by the Level setter,
        /// and saved by HeadManager.
        /// </summary>
        public IntSecure MaxLevelReached;


        [HideInInspector]
        public Board Board;


        private readonly int maxPossibleLevel = 40;
        #endregion


        #region Properties
        public int Score {
            get { return score; }
            set {
                score = value;
                TopPanel.Text_Score.text = value.ToString();
            }
        }
        public int GamesLeft {
            get { return gamesLeft; }
            set {
                gamesLeft = value;
                TopPanel.Text_GamesLeft.text = value.ToString();
            }
        }
        /// <summary>
        /// Clamps to 1..40 first, so a win at level 40 or a loss at level 1 leaves the level
        /// unchanged.
        /// </summary>
        public int Level {
            get { return level; }
            set {
                value = Mathf.Clamp(value, 1, maxPossibleLevel);

                level = value;
                MaxLevelReached = Mathf.Max(MaxLevelReached, value);
                TopPanel.Text_Level.text = value.ToString();
            }
        }


        #region Gui in the 
        public int TotalTileClicks {
            get { return totalTiles; }
            set {
                totalTiles = value;
                TopPanel.Text_TotalTiles.text = value.ToString();
            }
        }
        public int TilesBack {
            get { return tilesBack; }
            set {
                tilesBack = value;
                TopPanel.Text_TilesBack.text = value.ToString();
            }
        }
        /// <summary>
        /// Uses integer division: at level 5 with 3 target cells, each correct non-final click
        /// gives 50*5/3 = 83 points.
        /// </summary>
        private int ScoreIncrementPerTile {
            get { return ScoreIncrementOnWin / TotalTileClicks; }
        }
        /// <summary>
        /// Paid for the click that finds the last target, in place of the per-tile amount. Level 5
        /// gives 250, so a clean level-5 round scores 83+83+250 = 416.
        /// </summary>
        private int ScoreIncrementOnWin {
            get { return 50 * Level; }
        }
        #endregion
        #endregion




        #region Methods
        #region Start / Click Start Button
        /// <summary>
        /// Must run after HeadMGR.OrgScore is set, because the slider is built from the last and
        /// highest saved levels.
        /// </summary>
        public void StartGame() {
            MaxLevelReached = HeadMGR.OrgScore.MaxLevelReached;

            NonAction.SliderLevel.Construct(HeadMGR.OrgScore.LastLevelPlayed, HeadMGR.OrgScore.MaxLevelReached);
        }
        public void Click_StartGame() {
            StartCoroutine(Coro_Click_StartGame());
        }
        /// <summary>
        /// GamesLeft starts at 5 and is decremented only after a round that finds it above 0, so
        /// six rounds are played in all.
        /// </summary>
        private IEnumerator Coro_Click_StartGame() {
            GamesLeft = 5;
            Level = NonAction.SliderLevel.CurValue;
            Score = 0;
            
            int colRowCount; HashSet<Point> points;
            int rotateCount; float rotateTime;
            SetLevelVariables(Level, out colRowCount, out points, out rotateCount, out rotateTime);
            TotalTileClicks = points.Count;
            TilesBack = TotalTileClicks;

            yield return new WaitForSeconds(0.5f);

            // The board's slide-in and the ReadyGo countdown run together; building the table
            // waits only for the countdown.
            this.CreateNewBoard(() => { });
            MiscObjects.ReadyGo.StartCountdown(() => {
                Board.Start_CreateTable(this, colRowCount, points, () => {
                    StartCoroutine(Coro_OnStartBoardRotate(rotateTime, rotateCount));
                });
            });
        }
        /// <summary>
        /// Spends a rotation budget in which quarter turns cost 1, half turns 1.5 and mirrors 3. A
        /// pick that would go past rotateCount is rerolled in the same frame, but a quarter turn is
        /// always accepted, so the loop ends. With level 1's budget of 1, only a single quarter
        /// turn can happen.
        /// </summary>
        private IEnumerator Coro_OnStartBoardRotate(float rotateTime, int rotateCount) {
            float rotationScore = 0;
            while (rotationScore < rotateCount) {
                Board.RotateEnum rotateEnum;
                if (UnityEngine.Random.Range(0, 2) == 0)
                    rotateEnum = UnityEngine.Random.Range(0, 2) == 0 ? Board.RotateEnum.Mirror_Horizontal : Board.RotateEnum.Mirror_Vertical;
                else {
                    switch (UnityEngine.Random.Range(0, 4)) {
                        case 0:
                            rotateEnum = Board.RotateEnum.AgainstClock;
                            break;
                        case 1:
                            rotateEnum = Board.RotateEnum.AgainstClock2;
                            break;
                        case 2:
                            rotateEnum = Board.RotateEnum.WithClock;
                            break;
                        case 3:
                            rotateEnum = Board.RotateEnum.WithClock2;
                            break;
                        default:
                            throw new ArgumentException("Impossible");
                    }
                }



                if (rotateEnum == Board.RotateEnum.Mirror_Horizontal || rotateEnum == Board.RotateEnum.Mirror_Vertical) {
                    if (rotationScore + 3 > rotateCount)
                        continue;
                }
                else if (rotateEnum == Board.RotateEnum.WithClock2 || rotateEnum == Board.RotateEnum.AgainstClock2) {
                    if (rotationScore + 1.5f > rotateCount)
                        continue;
                }

                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);
                

                if (rotateEnum == Board.RotateEnum.Mirror_Horizontal || rotateEnum == Board.RotateEnum.Mirror_Vertical) {
                    rotationScore += 3;

                    Board.Rotate(rotateEnum, rotateTime * 1.5f);

                    // Each wait is 1.5 times the tween's own length, leaving a pause before the
                    // next move.
                    yield return new WaitForSeconds(rotateTime * 1.5f * 1.5f);
                }
                else if (rotateEnum == Board.RotateEnum.WithClock || rotateEnum == Board.RotateEnum.AgainstClock) {
                    rotationScore++;

                    Board.Rotate(rotateEnum, rotateTime);

                    yield return new WaitForSeconds(rotateTime * 1.5f);
                }
                else {
                    rotationScore += 1.5f;

                    Board.Rotate(rotateEnum, rotateTime * 1.5f);

                    yield return new WaitForSeconds(rotateTime * 1.5f * 1.5f);
                }
            }

            // Clicks open only after the whole budget is spent.
            Board.EnableClick(true);
        }
        #endregion


        #region Click Board
        /// <summary>
        /// A round is lost once the player has used as many clicks as there are target cells
        /// without finding all of them.
        /// </summary>
        private void Del_Click_BoardFail() {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);

            if (Board.TilesClickCount >= TotalTileClicks)
                StartCoroutine(Coro_OnBoardClickDone(false));
        }
        private void Del_Click_BoardGood() {
            TilesBack--;
            Score += ScoreIncrementPerTile;

            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);


            if (Board.TilesClickCount >= TotalTileClicks)
                StartCoroutine(Coro_OnBoardClickDone(false));
        }
        /// <summary>
        /// Always ends the round as a win, however many clicks remain.
        /// </summary>
        private void Del_Click_BoardFinalSuccess() {
            TilesBack--;
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);

            Score += ScoreIncrementOnWin;
            StartCoroutine(Coro_OnBoardClickDone(true));
        }



        /// <summary>
        /// Clicks are disabled first so nothing lands during the pause; on a loss, the missed
        /// targets are revealed for a second.
        /// </summary>
        private IEnumerator Coro_OnBoardClickDone(bool didWin) {
            Board.EnableClick(false);

            yield return new WaitForSeconds(1);

            if (!didWin) {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Impact);

                Board.ChangeCorrectNormalStatesToGood();
                yield return new WaitForSeconds(1);
            }

            // On the last round, a win still raises Level before submission, and a loss does not
            // lower it.
            if (GamesLeft <= 0) {
                if (didWin)
                    Level++;

                HeadMGR.SubmitGameScore();
                HeadMGR.GotoGameOver();
            }
            else {
                GamesLeft--;



                if (didWin)
                    Level++;
                else
                    Level--;



                // CreateNewBoard below reassigns Board, so the old board is held in a local for
                // the destroy callback to act on.
                Board destroyingBoard = Board;
                destroyingBoard.RectT.Tween_MoveToEdge(Misc.Direction.Left, 0.35f).setOnComplete(() => {
                    Destroy(destroyingBoard.gameObject);
                });

                int colRowCount; HashSet<Point> points;
                int rotateCount; float rotateTime;
                SetLevelVariables(Level, out colRowCount, out points, out rotateCount, out rotateTime);
                TotalTileClicks = points.Count;
                TilesBack = TotalTileClicks;



                // There is no ReadyGo countdown between rounds; the table is built as soon as the
                // new board finishes moving in.
                CreateNewBoard(() => {
                    Board.Start_CreateTable(this, colRowCount, points, () => {
                        StartCoroutine(Coro_OnStartBoardRotate(rotateTime, rotateCount));
                    });
                });
            }
        }
        #endregion
        #endregion


        #region Private Instance
        /// <summary>
        /// Replaces Board with a new instance wired to this manager's click callbacks. It is placed
        /// with SetOuterParentPosition(Direction.Right) and tweened to the middle over 0.5 s before
        /// onComplete runs.
        /// </summary>
        private void CreateNewBoard(Action onComplete) {
            this.Board = Prefab_Board.InstantiateUI<Board>(MiscObjects.Folder_GameUI);
            Board.Construct(Del_Click_BoardFail, Del_Click_BoardGood, Del_Click_BoardFinalSuccess);
            Board.RectT.anchoredPosition = new Vector2(0, 0);

            Board.RectT.SetOuterParentPosition(Direction.Right);
            Board.RectT.Tween_MoveToMiddle(0.5f).setOnComplete(() => {
                onComplete();
            });


            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Impact);
        }
        /// <summary>
        /// Levels 1–14 come from the table below and later levels use formulas. The target cells
        /// are random, distinct grid points.
        /// </summary>
        private void SetLevelVariables(int level, out int colRowCount, out HashSet<Point> points, out int rotateCount, out float rotateTime) {
            colRowCount = 0;
            rotateCount = 0;
            rotateTime = 0;
            int tileCount = 0;

            #region Set ColRowCount, TileCount, rotateCount, rotateTime
            if (level == 1) {
                colRowCount = 2;
                tileCount = 1;
                rotateCount = 1;
                rotateTime = 1.5f;
            }
            else if (level == 2) {
                colRowCount = 2;
                tileCount = 1;
                rotateCount = 2;
                rotateTime = 1.5f;
            }
            else if (level == 3) {
                colRowCount = 2;
                tileCount = 2;
                rotateCount = 2;
                rotateTime = 1.5f;
            }
            else if (level == 4) {
                colRowCount = 2;
                tileCount = 2;
                rotateCount = 3;
                rotateTime = 1.5f;
            }
            else if (level == 5) {
                colRowCount = 3;
                tileCount = 3;
                rotateCount = 2;
                rotateTime = 1.5f;
            }
            else if (level == 6) {
                colRowCount = 3;
                tileCount = 3;
                rotateCount = 3;
                rotateTime = 1.5f;
            }
            else if (level == 7) {
                colRowCount = 3;
                tileCount = 3;
                rotateCount = 4;
                rotateTime = 1.5f;
            }
            else if (level == 8) {
                colRowCount = 4;
                tileCount = 3;
                rotateCount = 5;
                rotateTime = 1.4f;
            }
            else if (level == 9) {
                colRowCount = 4;
                tileCount = 4;
                rotateCount = 3;
                rotateTime = 1.4f;
            }
            else if (level == 10) {
                colRowCount = 4;
                tileCount = 4;
                rotateCount = 4;
                rotateTime = 1.3f;
            }
            else if (level == 11) {
                colRowCount = 4;
                tileCount = 4;
                rotateCount = 5;
                rotateTime = 1.25f;
            }
            else if (level == 12) {
                colRowCount = 5;
                tileCount = 4;
                rotateCount = 6;
                rotateTime = 1.2f;
            }
            else if (level == 13) {
                colRowCount = 5;
                tileCount = 4;
                rotateCount = 7;
                rotateTime = 1.1f;
            }
            else if (level == 14) {
                colRowCount = 5;
                tileCount = 4;
                rotateCount = 8;
                rotateTime = 1.0f;
            }
            else {
                colRowCount = 5;
                tileCount = 4;
                // At level 15, (int)(-0.75) truncates to 0, giving 8; level 20 gives 8+3 = 11, and
                // level 40 gives 8+18 = 26.
                rotateCount = 8 + (int)((level - 16) * 0.75f);
                // Shrinks by 5% per level past 14: level 15 gets 0.95 s before the final 0.7
                // scaling.
                rotateTime = 1.0f * Mathf.Pow(0.95f, level - 14);
            }
            #endregion



            int counter, colRowCount_Div2;


            // Set to 0 only for odd grid sizes, which have a center cell.
            colRowCount_Div2 = colRowCount % 2 == 0 ? 1 : 0;
            points = new HashSet<Point>();
            counter = 0;

            while (counter < tileCount) {
                Point p = new Point(UnityEngine.Random.Range(0, colRowCount), UnityEngine.Random.Range(0, colRowCount));



                // The center of an odd grid maps to itself under every rotation and mirror (on
                // 3×3, n-1-1 = 1), so it is never chosen as a target.
                if (colRowCount_Div2 == 0 && p.X == colRowCount / 2 && p.Y == colRowCount / 2)
                    continue;

                // Repeated points are rerolled, so the set ends with exactly tileCount entries.
                if (points.Contains(p))
                    continue;

                points.Add(p);
                counter++;
            }
            // Applies to every level: level 1's 1.5 s becomes 1.05 s, and level 15's 0.95 s
            // becomes 0.665 s.
            rotateTime *= 0.7f;
        }
        #endregion
    }
}
