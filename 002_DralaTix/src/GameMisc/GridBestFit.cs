/*
 * Keeps a GridLayoutGroup filled with square cells made from Prefab_CellObj and sizes them as
 * large as the rect allows. Setting CellCountX or CellCountY adds or removes cells at the end of
 * Children to match the new total, then UpdateData recomputes spacing and cell size and raises
 * OnSizeChanged. Children is read in row-major order, so a cell's index is y times CellCountX plus
 * x; the array and point helpers all rely on that order. RectT and GridLayoutGroup must be set
 * before any setter or resize callback runs.
 */
using System.Collections.Generic;
using DralaTix.Misc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DralaTix.GameMisc
{
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    [RequireComponent(typeof (GridLayoutGroup))]
    public class GridBestFit : UIBehaviour
    {
        [SerializeField] private int cellCountXHorizontal;
        [HideInInspector] public RectTransform RectT;

        public GameObject Prefab_CellObj;

        /// <summary>
        /// Row-major list of cells; the creation and removal code only appends to or trims its
        /// tail.
        /// </summary>
        public List<RectTransform> Children = new List<RectTransform>();

        [SerializeField] private int cellCountYHorizontal;
        [HideInInspector] public GridLayoutGroup GridLayoutGroup;

        /// <summary>
        /// Written by UpdateData: Vertical when height limits the cell size, Horizontal when width
        /// does.
        /// </summary>
        public RectTransform.Axis SqueezedAxis;

        [SerializeField] private bool isSpaceInPercent = false;
        /// <summary>
        /// UpdateData reads this directly; assigning the field skips the clamp in the Space setter.
        /// </summary>
        public float space;

        public UnityEvent OnSizeChanged;


        public int CellCountX
        {
            get => cellCountXHorizontal;
            set
            {
                // The old total is captured before the count changes so CellCountChanged can tell
                // how many cells to add or remove; negative values become 0.
                var pastTotalCellCount = CellCountX * CellCountY;

                cellCountXHorizontal = value;
                if (cellCountXHorizontal < 0) cellCountXHorizontal = 0;
                CellCountChanged(pastTotalCellCount);
                UpdateData();
            }
        }

        public int CellCountY
        {
            get => cellCountYHorizontal;
            set
            {
                var pastTotalCellCount = CellCountX * CellCountY;

                cellCountYHorizontal = value;
                if (cellCountYHorizontal < 0) cellCountYHorizontal = 0;
                CellCountChanged(pastTotalCellCount);
                UpdateData();
            }
        }

        public bool IsSpaceInPercent
        {
            get => isSpaceInPercent;
            set
            {
                isSpaceInPercent = value;
                UpdateData();
            }
        }

        public float Space
        {
            get => space;
            set
            {
                // A percent value is clamped to 0..1; a pixel value is truncated to an int and
                // clamped to the rect width, e.g. 12.7 becomes 12.
                if (isSpaceInPercent)
                {
                    space = Mathf.Clamp(value, 0f, 1f);
                }
                else
                {
                    space = Mathf.Clamp((int) value, 0, (int) RectT.rect.width);
                }
                UpdateData();
            }
        }

        public Vector2 TotalSize
        {
            get
            {
                // Uses cellSize.x and spacing.x for both axes, since cells are square and spacing
                // is equal; e.g. cell 50, spacing 10, 4x3 gives 60*4-10 = 230 by 60*3-10 = 170.
                var space = GridLayoutGroup.spacing.x;
                return new Vector2((GridLayoutGroup.cellSize.x + space) * CellCountX - space,
                    (GridLayoutGroup.cellSize.x + space) * CellCountY - space);
            }
        }

        // CellCountX x CellCountY

        public RectTransform[,] GetChildrenDoubleArray()
        {
            // Fills an [x, y] array row by row from Children, which must hold at least CellCountX
            // times CellCountY entries.
            var childrenDoubleArray = new RectTransform[CellCountX, CellCountY];
            var childIndex = 0;
            for (var j = 0; j < CellCountY; j++)
            {
                for (var i = 0; i < CellCountX; i++)
                {
                    childrenDoubleArray[i, j] = Children[childIndex];
                    childIndex++;
                }
            }

            return childrenDoubleArray;
        }

        public void UpdateData()
        {
            if (CellCountX == 0 || CellCountY == 0) return; // no cells to fit
            GridLayoutGroup.constraintCount = CellCountX;

            if (IsSpaceInPercent)
            {
                // Percent spacing scales from the limiting side: for 4x2 in a 400x300 rect, 2 >
                // 1.33, so spacing is Space*400/4, i.e. 10 for Space 0.1.
                if ((float) CellCountX / CellCountY > (RectT.rect.width / RectT.rect.height))
                    GridLayoutGroup.spacing = new Vector2(Space * RectT.rect.width / CellCountX,
                        Space * RectT.rect.width / CellCountX);
                else
                    GridLayoutGroup.spacing = new Vector2(Space * RectT.rect.height / CellCountY,
                        Space * RectT.rect.height / CellCountY);
            }
            else
            {
                GridLayoutGroup.spacing = new Vector2(Space, Space);
            }


            // Cell side if width is the limit, e.g. (400 - 3*10)/4 = 92.5; the next line gives the
            // height-limited side, (300 - 1*10)/2 = 145.
            var availableIfSquezedX =
                (RectT.rect.width - ((CellCountX - 1) * GridLayoutGroup.spacing.x)) /
                CellCountX;
            var availableIfSquezedY =
                (RectT.rect.height - ((CellCountY - 1) * GridLayoutGroup.spacing.x)) /
                CellCountY;

            var spacing = GridLayoutGroup.spacing.x;
            // Width-based cells are kept unless the resulting grid is taller than the rect; here
            // (92.5+10)*2-10 = 195 fits in 300, so the cells are 92.5.
            if (((availableIfSquezedX + spacing) * CellCountY) - spacing >
                RectT.rect.height) // if x axis results in taller than height
            {
                GridLayoutGroup.cellSize = new Vector2(availableIfSquezedY, availableIfSquezedY);
                SqueezedAxis = RectTransform.Axis.Vertical;
            }
            else
            {
                GridLayoutGroup.cellSize = new Vector2(availableIfSquezedX, availableIfSquezedX);
                SqueezedAxis = RectTransform.Axis.Horizontal;
            }

            OnSizeChanged.Invoke();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            // With no cells, the cell size is set to 1x1 instead of computing from a zero count.
            if ((CellCountX == 0 || CellCountY == 0))
            {
                GridLayoutGroup.cellSize = new Vector2(1f, 1f);
                return;
            }

            UpdateData();
        }

        private void CellCountChanged(int pastTotalCellCount)
        {
            // Only totals are compared, so changing 2x3 to 3x2 adds or removes nothing and the
            // same cells reflow.
            var newTotalCellCount = CellCountX * CellCountY;

            // A zero total removes every RectTransform below this object, nested ones too, in
            // reverse order, with DestroyImmediate whether playing or not.
            if (newTotalCellCount == 0) //Delete All
            {
                Children.Clear();
                var child = GetComponentsInChildren<RectTransform>();
                for (var i = child.Length - 1; i >= 0; i--)
                {
                    if (child[i].gameObject == gameObject) continue; //not self
                    DestroyImmediate(child[i].gameObject);
                }

                return;
            }

            //Instantiate
            if (newTotalCellCount > pastTotalCellCount)
            {
                var createCount = newTotalCellCount - pastTotalCellCount;
                for (var i = 0; i < createCount; i++)
                {
                    // Appended at the tail so new cells take the last row-major positions.
                    var newChild = Prefab_CellObj.InstantiateUI<RectTransform>(RectT);
                    Children.Add(newChild);
                }
            }
            else // Destroy)
            {
                var destroyCount = pastTotalCellCount - newTotalCellCount;
                for (var i = 0; i < destroyCount; i++)
                {
                    var destroyCell = Children[Children.Count - 1];
                    Children.RemoveAt(Children.Count - 1);
                    // Destroy is deferred and only allowed while playing; DestroyImmediate covers
                    // edit mode.
                    if (Application.isPlaying)
                        Destroy(destroyCell.gameObject);
                    else
                        DestroyImmediate(destroyCell.gameObject);
                }
            }
        }

        public RectTransform[,] GetCells()
        {
            var cells = new RectTransform[CellCountX, CellCountY];
            var cellIndex = 0;
            for (var j = 0; j < CellCountY; j++)
            {
                for (var i = 0; i < CellCountX; i++)
                {
                    cells[i, j] = Children[cellIndex];
                    cellIndex++;
                }
            }

            return cells;
        }

        /// <summary>
        /// CellCountX must be nonzero; e.g. with 4 columns, index 9 gives (1, 2).
        /// </summary>
        public Point GetPointFromIndex(int cellIndex)
        {
            var x = cellIndex % CellCountX;
            var y = cellIndex / CellCountX;
            return new Point(x, y);
        }

        public int GetIndexFromPoint(Point point)
        {
            // Inverse of GetPointFromIndex: (1, 2) with 4 columns gives 9.
            return point.Y * CellCountX + point.X;
        }

        public Point? GetPointFromGameObject(GameObject gameObject)
        {
            // Linear search over Children; returns null when the object is not one of the cells.
            for (var i = 0; i < Children.Count; i++)
            {
                if (Children[i].gameObject == gameObject)
                {
                    return GetPointFromIndex(i);
                }
            }

            return null;
        }
    }
}
