/*
 * Sizes the square cells of the GridLayoutGroup on this object so the current children fit its
 * rect. It first tries cells as wide as one column and falls back to cells as tall as one row if
 * the grid would be too tall. Awake caches both components and turns a Flexible constraint into
 * FixedColumnCount. Cell size is recomputed on rect resize, through SetConstraintCount, and in
 * edit mode whenever Update sees the constraint or its count change.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GridLayoutGroupFitter : UIBehaviour
{
    [HideInInspector] public GridLayoutGroup GridLayoutGroup;
    [HideInInspector] public RectTransform RectT;

    /// <summary>
    /// Written only by UpdateCellSize, so Update can detect a count changed in the Inspector.
    /// </summary>
    private int curConstraintCount;
    private GridLayoutGroup.Constraint curConstraint;

    protected override void Awake()
    {
        GridLayoutGroup = GetComponent<GridLayoutGroup>();
        RectT = GetComponent<RectTransform>();
        if (GridLayoutGroup.constraint == GridLayoutGroup.Constraint.Flexible)
        {
            GridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        }

        curConstraint = GridLayoutGroup.constraint;
    }

    private void Update()
    {
        // In play mode, only resizes and SetConstraintCount trigger a recompute.
        if (!Application.isPlaying)
        {
            if (curConstraintCount != GridLayoutGroup.constraintCount || curConstraint != GridLayoutGroup.constraint)
            {
                curConstraint = GridLayoutGroup.constraint;
                UpdateCellSize();
            }
        }
    }


    protected override void OnRectTransformDimensionsChange()
    {
        UpdateCellSize();
    }

    public void UpdateCellSize()
    {
        var height = RectT.rect.height;

        curConstraintCount = GridLayoutGroup.constraintCount;

        var childCount = transform.childCount;

        var columnCount = 0;
        var rowCount = 0;
        if (GridLayoutGroup.constraint == GridLayoutGroup.
            Constraint.FixedColumnCount) //grid layout group constraint count
        {
            columnCount = GridLayoutGroup.constraintCount;
            // Rows round up, e.g. 7 children in 3 columns need 3 rows.
            rowCount = Mathf.CeilToInt(childCount / (float) columnCount);
        }
        else if (GridLayoutGroup.constraint ==
                 GridLayoutGroup.Constraint.FixedRowCount) //grid layout group constraint count
        {
            rowCount = GridLayoutGroup.constraintCount;
            columnCount = Mathf.CeilToInt(childCount / (float) rowCount);
        }
        else
        {
            MyDebug.Log("Must be fixed column or row");
        }

        // Width-based side first, e.g. width 300 with 3 columns gives 100; 3 rows make 300, and in
        // a 240-high rect the side drops to 240/3 = 80.
        var cellHeight = RectT.rect.width / columnCount;
        var gridHeight = cellHeight * rowCount;

        if (gridHeight >
            height) //need grow cell size since height is insufficient still
        {
            cellHeight = RectT.rect.height / rowCount;
        }

        GridLayoutGroup.cellSize = new Vector2(cellHeight, cellHeight);
    }

    public void SetConstraintCount(int constraintCount)
    {
        // Recomputes at once instead of waiting for the edit-mode polling in Update.
        GridLayoutGroup.constraintCount = constraintCount;
        UpdateCellSize();
    }
}
