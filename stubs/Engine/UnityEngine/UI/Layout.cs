// Stand-in for Unity's UnityEngine.UI layout: LayoutGroup, GridLayoutGroup (cells really placed) and AspectRatioFitter, run at the end of a frame.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // A component that sets RectTransforms during the layout pass.
    internal interface ILayoutController
    {
        /// <summary>
        /// Unity's ILayoutController is public and splits this into SetLayoutHorizontal and
        /// SetLayoutVertical; here one internal method does both axes.
        /// </summary>
        void SetLayout();
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutController
    {
        internal void SetDirty()
        {
            LayoutPass.MarkDirty(transform);
        }

        void ILayoutController.SetLayout()
        {
            Layout();
        }

        internal abstract void Layout();

        // The children the group places: active ones, in sibling order.
        internal List<RectTransform> LaidOutChildren()
        {
            List<RectTransform> list = new List<RectTransform>();
            foreach (Transform child in transform.children)
            {
                if (child is RectTransform rt && child.gameObject.activeSelf)
                {
                    list.Add(rt);
                }
            }
            return list;
        }
    }

    // Cells of cellSize, spacing apart, from the upper-left corner, row by row (upper-left alignment, no padding).
    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// No startCorner or startAxis property reads this enum, unlike Unity's GridLayoutGroup.
        /// </summary>
        public enum Corner
        {
            UpperLeft = 0,
            UpperRight = 1,
            LowerLeft = 2,
            LowerRight = 3
        }

        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        [SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Spacing = Vector2.zero;
        [SerializeField] private Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] private int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; SetDirty(); }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; SetDirty(); }
        }

        public Constraint constraint
        {
            get { return m_Constraint; }
            set { m_Constraint = value; SetDirty(); }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = value < 1 ? 1 : value; SetDirty(); }
        }

        internal override void Layout()
        {
            List<RectTransform> cells = LaidOutChildren();
            int count = cells.Count;
            if (count == 0)
            {
                return;
            }
            Rect area = ((RectTransform)transform).rect;
            float stepX = m_CellSize.x + m_Spacing.x;
            int columns;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                columns = m_ConstraintCount;
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                columns = (count + m_ConstraintCount - 1) / m_ConstraintCount;
            }
            else
            {
                columns = stepX <= 0f ? count : Mathf.Max(1, (int)System.Math.Floor((area.width + m_Spacing.x + 0.001f) / stepX));
            }
            columns = Mathf.Max(1, columns);
            for (int i = 0; i < count; i++)
            {
                int column = i % columns;
                int row = i / columns;
                float left = column * (m_CellSize.x + m_Spacing.x);
                float top = row * (m_CellSize.y + m_Spacing.y);
                RectTransform cell = cells[i];
                cell.anchorMin = new Vector2(0f, 1f);
                cell.anchorMax = new Vector2(0f, 1f);
                cell.sizeDelta = m_CellSize;
                cell.anchoredPosition = new Vector2(left + m_CellSize.x * cell.pivot.x, -top - m_CellSize.y * (1f - cell.pivot.y));
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class AspectRatioFitter : UIBehaviour, ILayoutController
    {
        public enum AspectMode
        {
            None = 0,
            WidthControlsHeight = 1,
            HeightControlsWidth = 2,
            FitInParent = 3,
            EnvelopeParent = 4
        }

        [SerializeField] private AspectMode m_AspectMode = AspectMode.None;
        [SerializeField] private float m_AspectRatio = 1f;

        public AspectMode aspectMode
        {
            get { return m_AspectMode; }
            set { m_AspectMode = value; LayoutPass.MarkDirty(transform); }
        }

        // width / height.
        public float aspectRatio
        {
            get { return m_AspectRatio; }
            set { m_AspectRatio = value; LayoutPass.MarkDirty(transform); }
        }

        void ILayoutController.SetLayout()
        {
            RectTransform rt = (RectTransform)transform;
            RectTransform parent = rt.parent as RectTransform;
            Vector2 parentSize = parent == null ? Vector2.zero : parent.rect.size;
            Vector2 sizeDelta = rt.sizeDelta;
            switch (m_AspectMode)
            {
                case AspectMode.WidthControlsHeight:
                    sizeDelta.y = rt.rect.width / m_AspectRatio - parentSize.y * (rt.anchorMax.y - rt.anchorMin.y);
                    rt.sizeDelta = sizeDelta;
                    break;
                case AspectMode.HeightControlsWidth:
                    sizeDelta.x = rt.rect.height * m_AspectRatio - parentSize.x * (rt.anchorMax.x - rt.anchorMin.x);
                    rt.sizeDelta = sizeDelta;
                    break;
                case AspectMode.FitInParent:
                case AspectMode.EnvelopeParent:
                    rt.anchorMin = Vector2.zero;
                    rt.anchorMax = new Vector2(1f, 1f);
                    rt.anchoredPosition = Vector2.zero;
                    // Full parent width and the height it gives, or full parent height and the width it gives.
                    float heightForWidth = parentSize.x / m_AspectRatio;
                    bool useWidth = m_AspectMode == AspectMode.FitInParent ? heightForWidth <= parentSize.y : heightForWidth >= parentSize.y;
                    rt.sizeDelta = useWidth
                        ? new Vector2(0f, heightForWidth - parentSize.y)
                        : new Vector2(parentSize.y * m_AspectRatio - parentSize.x, 0f);
                    break;
            }
        }
    }
}

namespace UnityEngine
{
    // Layout controllers marked dirty run once at the end of the frame (and again while they keep changing things).
    internal static class LayoutPass
    {
        private static readonly List<Transform> dirty = new List<Transform>();

        internal static void MarkDirty(Transform t)
        {
            if (t != null && t.ownerObject != null && t.ownerObject.GetComponent<UI.ILayoutController>() != null && !dirty.Contains(t))
            {
                dirty.Add(t);
            }
        }

        internal static void MarkParentDirty(Transform t)
        {
            if (t.parentT != null)
            {
                MarkDirty(t.parentT);
            }
        }

        internal static void Run()
        {
            for (int pass = 0; pass < 10 && dirty.Count > 0; pass++)
            {
                Transform[] batch = dirty.ToArray();
                dirty.Clear();
                foreach (Transform t in batch)
                {
                    if (t.isDestroyed || t.ownerObject.InAsset)
                    {
                        continue;
                    }
                    if (!t.gameObject.activeInHierarchy)
                    {
                        dirty.Add(t);
                        continue;
                    }
                    foreach (Component c in t.gameObject.components.ToArray())
                    {
                        if (c is UI.ILayoutController controller && (!(c is Behaviour b) || b.enabled))
                        {
                            controller.SetLayout();
                        }
                    }
                }
                if (batch.Length == dirty.Count)
                {
                    break;
                }
            }
        }

        internal static void Clear()
        {
            dirty.Clear();
        }
    }
}
