using DralaTix.Algorithm.DepthFirst;
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Misc;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DralaTix.Game.MemoryGridFlag
{
    public class GameManager : MonoBehaviour
    {
        #region Values

        public HeadManager HeadMGR;
        public MiscObjects MiscObjects;

        private IntSecure score;
        private IntSecure gamesBack;
        private IntSecure level;
        private IntSecure tilesBack;

        public ShowHide Fader_TextTileCountBeforeAction;

        protected HashSet<Point> targetPoints;
        protected int clicksBack;
        [HideInInspector] public Tile[,] Tiles;
        public ActionType curActionType = ActionType.Idling;

        public GameObject Prefab_Player;
        public GameObject Pref_Flag;
        private Player player;
        private Flag flag;

        private Point startPlayerPoint;
        private Point flagPoint;

        private List<Point> curPath;

        public int Score { get { return score; } set { score = value; MiscObjects.Text_Score.text = value.ToString(); } }
        public int GamesBack { get { return gamesBack; } set { gamesBack = value; MiscObjects.Text_GamesBack.text = gamesBack.ToString(); } }
        public int Level
        {
            get { return level; }
            set
            {
                value = Mathf.Clamp(value, minPossibleLevel, maxPossibleLevel);
                level = value;
                MaxLevelReached = Mathf.Max(MaxLevelReached, value); 
                MiscObjects.Text_TotalTiles.text = value.ToString();
            }
        }
        public int TilesBack { get { return tilesBack; } set { tilesBack = value; MiscObjects.Text_TilesBack.text = value.ToString(); } }
        public int MaxLevelReached { get; private set; }

        public readonly int LevelSliderValueDiffer = 1;
        private readonly int maxPossibleLevel = 8 + 15;
        private readonly int minPossibleLevel = 2;

        UnityEngine.UI.GridLayoutGroup.Corner FlagCorner;

        // DEBUG
        public int FingerID = int.MaxValue;

        #endregion

        public void StartGame()
        {
            MaxLevelReached = HeadMGR.OrgScore.MaxLevelReached;
            MiscObjects.SliderText.Construct(
                HeadMGR.OrgScore.LastLevelPlayed - LevelSliderValueDiffer,
                HeadMGR.OrgScore.MaxLevelReached - LevelSliderValueDiffer);
        }


        public void Click_Start()
        {
            StartCoroutine(Coro_ClickStart());
        }
        private IEnumerator Coro_ClickStart()
        {
            GamesBack = 8;
            Level = MiscObjects.SliderText.CurValue + LevelSliderValueDiffer;
            CreateTiles();
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);
            yield return new WaitForSeconds(0.75f);
            StartCoroutine(Coro_StartLevel());
        }
        private void OnTotalGameDone()
        {
            HeadMGR.SubmitGameScore();
            HeadMGR.GotoGameOver();
        }

        private int ScoreIncrementPerTile { get { return 50; } }
        private int ScoreIncrementOnWin { get { return ScoreIncrementPerTile * (Level / 2); } }
        private int ScoreIncrementOnMoveSuccess { get { return 50 * level; } }


        private Point LastCurPathPoint { get { return curPath[curPath.Count - 1]; } }

        #region Level

        private IEnumerator Coro_StartLevel()
        {
            FingerID = int.MaxValue;

            Fader_TextTileCountBeforeAction.Show();
            Fader_TextTileCountBeforeAction.GetComponent<TextMeshProUGUI>().text = (CoreManager.Inst.IsChineseVersion ? "瓦: " : "Tiles: ") + Level;
            yield return new WaitForSeconds(1f);
            Fader_TextTileCountBeforeAction.Hide();


            CreateTiles();
            SetPlayerAndFlagPositions();
            SetTargetPoints();

            clicksBack = Level;
            TilesBack = Level;

            // Highlight all cells
            foreach (var tile in Tiles)
            {
                tile.Show(ShowType.Normal);
            }
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);

            curPath = new List<Point>();
            curPath.Add(startPlayerPoint);
            Tiles[startPlayerPoint.X, startPlayerPoint.Y].Show(ShowType.Walk);
            yield return null;

            // Create player and flag
            CreatePlayerAndFlag();
            yield return new WaitForSeconds(0.75f);

            // Highlight correct cells
            foreach (var targetPoint in targetPoints)
            {
                Tiles[targetPoint.X, targetPoint.Y].Show(ShowType.Correct);
            }
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Impact);

            yield return new WaitForSeconds(2f);

            // Hide correct cells
            foreach (var targetIndex in targetPoints)
            {
                Tiles[targetIndex.X, targetIndex.Y].Show(ShowType.Normal);
            }
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Impact);

            yield return new WaitForSeconds(0.2f);
            curActionType = ActionType.Moving;
        }
        private IEnumerator Coro_GameDone(bool win, float beginDelay)
        {
            curActionType = ActionType.Idling;
            GamesBack--;

            if (win)
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                Score += ScoreIncrementOnWin;
                yield return new WaitForSeconds(1.2f);

                foreach (var tile in Tiles)
                {
                    tile.Hide();
                }
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);

                player.DestroyPlayer();
                LeanTween.scale(flag.gameObject, new Vector3(0, 0, 0), 0.6f)
                    .setEase(LeanTweenType.easeInBack)
                    .setOnComplete(() => { Destroy(flag.gameObject); });
            }
            else
            {
                yield return new WaitForSeconds(beginDelay);
                foreach (var targetPoint in targetPoints)
                {
                    if (Tiles[targetPoint.X, targetPoint.Y].CurShowType == ShowType.Normal)
                        Tiles[targetPoint.X, targetPoint.Y].Show(ShowType.Correct);
                }
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Impact);

                yield return new WaitForSeconds(1.25f);

                foreach (var tile in Tiles)
                {
                    tile.Hide();
                }
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);

                player.DestroyPlayer();
                LeanTween.scale(flag.gameObject, new Vector3(0, 0, 0), 0.6f)
                    .setEase(LeanTweenType.easeInBack)
                    .setOnComplete(() => { Destroy(flag.gameObject); });
            }

            yield return new WaitForSeconds(0.5f);

            if (win)
                Level++;
            else
                Level--;

            if (GamesBack <= 0)
                OnTotalGameDone();
            else
                StartCoroutine(Coro_StartLevel());
        }

        #endregion

        #region User Input

        public void Click(int x, int y)
        {
            if (curActionType == ActionType.Idling)
                return;

            if (curActionType == ActionType.Moving)
            {
                PointerEnter(x, y);
                return;
            }

            if (targetPoints.Contains(new Point(x, y)))
            {
                if(Tiles[x,y].CurShowType != ShowType.Normal)
                    return;

                if (TilesBack == 1)
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                    Tiles[x, y].Show(ShowType.AllCorrect);
                }
                else
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                    Tiles[x, y].Show(ShowType.Correct);
                }
                TilesBack--;
                clicksBack--;
                Score += ScoreIncrementPerTile;
                
                if (TilesBack == 0)
                    StartCoroutine(Coro_GameDone(true, 0f));
                else if (clicksBack == 0)
                    StartCoroutine(Coro_GameDone(false, 0.85f));
            }
            else
            {
                if (Tiles[x, y].CurShowType != ShowType.Normal)
                    return;

                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);

                Tiles[x, y].Show(ShowType.InCorrect);
                clicksBack--;

                if (clicksBack == 0)
                    StartCoroutine(Coro_GameDone(false, 0.85f));
            }
        }

        public void PointerEnter(int x, int y)
        {
            if (curActionType == ActionType.Moving)
            {
                if (Input.GetMouseButton(0))
                    Move(x, y);
                else if (Input.touchCount > 0)
                    Move(x, y);
            }
        }

        private void Move(int x, int y)
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Hover);
            Point newPoint = new Point(x, y);
            if (curPath.Contains(newPoint))
            {
                for (int i = curPath.Count - 1; i >= 0; i--)
                {
                    if (curPath[i] == newPoint)
                        break;
                    else
                    {
                        Point p = curPath[i];
                        Tiles[p.X, p.Y].Show(ShowType.Normal);
                        curPath.RemoveAt(i);
                    }
                }
            }
            else
            {
                Point lastPoint = LastCurPathPoint;
                if (x == lastPoint.X && y == lastPoint.Y - 1) // Up
                { }
                else if (x == lastPoint.X && y == lastPoint.Y + 1) // Down
                { }
                else if (x == lastPoint.X - 1 && y == lastPoint.Y) // Left
                { }
                else if (x == lastPoint.X + 1 && y == lastPoint.Y) // Right
                { }
                else
                    return;

                curPath.Add(newPoint);
                Tiles[x, y].Show(ShowType.Walk);

                if (newPoint == flagPoint)
                {
                    MovePlayerToDestination(1);
                    curActionType = ActionType.Idling;
                }
            }
        }

        private void MovePlayerToDestination(int pathIndex)
        {
            Point nextPoint = curPath[pathIndex];
            player.Move(nextPoint, () =>
            {
                if (targetPoints.Contains(nextPoint))
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                    curActionType = ActionType.Idling;
                    StartCoroutine(Coro_PlayerMovedIntoBadPoint(nextPoint));
                }
                else if (flagPoint == nextPoint)
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                    PlayerMovedSuccessToFlag();
                }
                else
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                    MovePlayerToDestination(pathIndex + 1);
                }
            });
        }

        private void Update()
        {
#if UNITY_EDITOR // a developer's shortcut, not for players
            if (Input.GetKeyDown(KeyCode.Space))
            {
                player.Move(new Point(0, 0), () => { MyDebug.Log("Move Done"); });
            }
#endif
        }

        private void PlayerMovedSuccessToFlag()
        {
            Score += ScoreIncrementOnMoveSuccess;
            curActionType = ActionType.Finding;
            flag.Highlight();
        }
        private IEnumerator Coro_PlayerMovedIntoBadPoint(Point point)
        {
            Tiles[point.X, point.Y].Show(ShowType.Correct);
            yield return new WaitForSeconds(0.75f);
            StartCoroutine(Coro_GameDone(false, 0f));
        }

        #endregion

        #region Helper Methods

        private void CreateTiles()
        {
            Point gridCounts = GetGridCount();
            MiscObjects.GridBestFit.CellCountX = 0; // Deactivate other making 0 interior cell count.
            MiscObjects.GridBestFit.CellCountY = 0;
            MiscObjects.GridBestFit.CellCountX = gridCounts.X;
            MiscObjects.GridBestFit.CellCountY = gridCounts.Y;

            RectTransform[,] cells = MiscObjects.GridBestFit.GetCells();
            Tiles = new Tile[cells.GetLength(0), cells.GetLength(1)];

            for (int y = 0; y < cells.GetLength(1); y++)
                for (int x = 0; x < cells.GetLength(0); x++)
                {
                    Tiles[x, y] = cells[x, y].GetComponent<Tile>();
                    Tiles[x, y].Construct(this, x, y);
                }
        }

        private void SetPlayerAndFlagPositions()
        {
            int length0 = Tiles.GetLength(0);
            int length1 = Tiles.GetLength(1);

            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    startPlayerPoint = new Point(0, 0);
                    flagPoint = new Point(length0 - 1, length1 - 1);
                    FlagCorner = UnityEngine.UI.GridLayoutGroup.Corner.UpperRight;
                    break;
                case 1:
                    startPlayerPoint = new Point(length0 - 1, 0);
                    flagPoint = new Point(0, length1 - 1);
                    FlagCorner = UnityEngine.UI.GridLayoutGroup.Corner.UpperLeft;
                    break;
                case 2:
                    startPlayerPoint = new Point(0, length1 - 1);
                    flagPoint = new Point(length0 - 1, 0);
                    FlagCorner = UnityEngine.UI.GridLayoutGroup.Corner.LowerRight;
                    break;
                case 3:
                    startPlayerPoint = new Point(length0 - 1, length1 - 1);
                    flagPoint = new Point(0, 0);
                    FlagCorner = UnityEngine.UI.GridLayoutGroup.Corner.LowerLeft;
                    break;
            }
        }
        private void SetTargetPoints()
        {
            int length0 = Tiles.GetLength(0);
            int length1 = Tiles.GetLength(1);

            targetPoints = new HashSet<Point>();
            List<int> freeCellIndices = new List<int>();
            int count = 0;
            for (int y = 0; y < length1; y++)
                for (int x = 0; x < length0; x++)
                {
                    Point newP = new Point(x, y);
                    if (newP == startPlayerPoint || newP == flagPoint)
                    {
                        count++;
                        continue;
                    }

                    freeCellIndices.Add(count);
                    count++;
                }

            Point connectedPoint1 = new Point();
            Point connectedPoint2 = new Point();
            switch (this.FlagCorner)
            {
                case UnityEngine.UI.GridLayoutGroup.Corner.LowerLeft:
                    int x = UnityEngine.Random.Range(1, length0);
                    int y;
                    if (x == 1)
                        y = UnityEngine.Random.Range(2, length1);
                    else
                        y = UnityEngine.Random.Range(1, length1);
                    
                    connectedPoint1 = new Point(x, 0);
                    connectedPoint2 = new Point(0, y);
                    targetPoints.Add(connectedPoint1);
                    targetPoints.Add(connectedPoint2);
                    freeCellIndices.Remove(MiscObjects.GridBestFit.GetIndexFromPoint(connectedPoint1));
                    freeCellIndices.Remove(MiscObjects.GridBestFit.GetIndexFromPoint(connectedPoint2));
                    break;
                case UnityEngine.UI.GridLayoutGroup.Corner.LowerRight:
                    x = UnityEngine.Random.Range(0, length0 - 1);
                    if (x == length0 - 2)
                        y = UnityEngine.Random.Range(2, length1);
                    else
                        y = UnityEngine.Random.Range(1, length1);
                    
                    connectedPoint1 = new Point(x, 0);
                    connectedPoint2 = new Point(length0 - 1, y);
                    targetPoints.Add(connectedPoint1);
                    targetPoints.Add(connectedPoint2);
                    freeCellIndices.Remove(MiscObjects.GridBestFit.GetIndexFromPoint(connectedPoint1));
                    freeCellIndices.Remove(MiscObjects.GridBestFit.GetIndexFromPoint(connectedPoint2));
                    break;
                case UnityEngine.UI.GridLayoutGroup.Corner.UpperLeft:
                    x = UnityEngine.Random.Range(1, length0);
                    if (x == 1)
                        y = UnityEngine.Random.Range(0, length1 - 2);
                    else
                        y = UnityEngine.Random.Range(0, length1 - 1);
                    
                    connectedPoint1 = new Point(x, length1 - 1);
                    connectedPoint2 = new Point(0, y);
                    targetPoints.Add(connectedPoint1);
                    targetPoints.Add(connectedPoint2);
                    freeCellIndices.Remove(MiscObjects.GridBestFit.GetIndexFromPoint(connectedPoint1));
                    freeCellIndices.Remove(MiscObjects.GridBestFit.GetIndexFromPoint(connectedPoint2));
                    break;
                case UnityEngine.UI.GridLayoutGroup.Corner.UpperRight:
                    x = UnityEngine.Random.Range(0, length0 - 1);
                    if (x == length0 - 2)
                        y = UnityEngine.Random.Range(0, length1 - 2);
                    else
                        y = UnityEngine.Random.Range(0, length1 - 1);
                    
                    connectedPoint1 = new Point(x, length1 - 1);
                    connectedPoint2 = new Point(length0 - 1, y);
                    targetPoints.Add(connectedPoint1);
                    targetPoints.Add(connectedPoint2);
                    freeCellIndices.Remove(MiscObjects.GridBestFit.GetIndexFromPoint(connectedPoint1));
                    freeCellIndices.Remove(MiscObjects.GridBestFit.GetIndexFromPoint(connectedPoint2));
                    break;
            }

            // Create nodes
            Node[,] nodes = new Node[length0, length1];
            for (int yy = 0; yy < length1; yy++)
                for (int xx = 0; xx < length0; xx++)
                    nodes[xx, yy] = new Node(new Point(xx, yy));

            // Create connections
            for (int y1 = 0; y1 < length1; y1++)
                for (int x1 = 0; x1 < length0; x1++)
                {
                    if (x1 - 1 >= 0)
                        nodes[x1, y1].AddConnection(nodes[x1 - 1, y1]);

                    if (y1 - 1 >= 0)
                        nodes[x1, y1].AddConnection(nodes[x1, y1 - 1]);
                    
                }
            nodes[connectedPoint1.X, connectedPoint1.Y].RemoveAllConnections();
            nodes[connectedPoint2.X, connectedPoint2.Y].RemoveAllConnections();

            bool firstBlocker = true;
            for (int j = 2; j < Level; j++)
            {
                int randomIndex;
                if (firstBlocker)
                {
                    randomIndex = 2;
                    firstBlocker = false;
                }
                else
                    randomIndex = UnityEngine.Random.Range(0, freeCellIndices.Count);

                Point randomP = GetCellPointFromIndex(freeCellIndices[randomIndex]);
                if (!isPointBlocking(nodes, randomP))
                {
                    nodes[randomP.X, randomP.Y].RemoveAllConnections();
                    targetPoints.Add(randomP);
                    freeCellIndices.RemoveAt(randomIndex);
                }
                else
                {
                    j--;
                    continue;
                }
            }
        }
        private void CreatePlayerAndFlag()
        {
            player = Prefab_Player.InstantiateUI<Player>(MiscObjects.Table);
            player.RectT.SetAsLastSibling();
            player.Construct(this, startPlayerPoint.X, startPlayerPoint.Y);
            flag = Pref_Flag.InstantiateUI<Flag>(MiscObjects.Table);
            flag.RectT.SetAsLastSibling();
            flag.Construct(this, flagPoint.X, flagPoint.Y);
        }
        

        private bool isPointBlocking(Node[,] nodes, Point point)
        {
            Node n = nodes[point.X, point.Y];
            HashSet<Node> blockedNodes = new HashSet<Node>();
            foreach (var nn in n.Connections)
            {
                blockedNodes.Add(nn);
            }
            n.RemoveAllConnections();
            List<Node> path = DFAlgorithm.StartSearch(nodes[startPlayerPoint.X, startPlayerPoint.Y], nodes[flagPoint.X, flagPoint.Y]);
            foreach (var nn in blockedNodes)
            {
                n.AddConnection(nn);
            }
            if (path == null)
                return true;
            return false;
        }

        private Point GetGridCount()
        {
            int countX;
            int countY;

            if (Level <= 4)
            {
                countX = 4;
                countY = 4;
            }
            else if (Level <= 6)
            {
                countX = 4;
                countY = 5;
            }
            else if (Level <= 8)
            {
                countX = 5;
                countY = 5;
            }
            else if (Level <= 9)
            {
                countX = 5;
                countY = 6;
            }
            else if (Level <= 11)
            {
                countX = 6;
                countY = 6;
            }
            else if (Level <= 13)
            {
                countX = 6;
                countY = 7;
            }
            else
            {
                countX = 6;
                countY = 8;
            }

            return new Point(countX, countY);
        }

        private Point GetCellPointFromIndex(int cellIndex)
        {
            return new Point(cellIndex % Tiles.GetLength(0), cellIndex / Tiles.GetLength(0));
        }

        #endregion Helper Methods
    }
}
