// Stand-in for Vectrosity's VectorLine and VectorPoints: points, colours and width are kept, Draw places the line's RectTransform object; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete,
        Points
    }

    public enum Joins
    {
        Fill,
        None
    }

    public class VectorLine
    {
        private static GameObject vectorCanvas;
        private readonly List<Color> segmentColors = new List<Color>();
        private RectTransform rect;

        public VectorLine(string name, List<Vector2> points, Material material, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None)
        {
            this.name = name;
            points2 = points;
            this.material = material;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
            color = Color.white;
            textureScale = 0f;
            Place();
        }

        public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None)
            : this(name, new List<Vector2>(points), material, width, lineType, joins)
        {
        }

        public string name { get; set; }

        public List<Vector2> points2 { get; private set; }

        public Material material { get; set; }

        public float lineWidth { get; set; }

        public LineType lineType { get; private set; }

        public Joins joins { get; private set; }

        public Color color { get; set; }

        public float textureScale { get; set; }

        // How often Draw ran.
        public int drawCount { get; private set; }

        // The line's object (under the shared "VectorCanvas" until reparented); null once destroyed.
        public RectTransform rectTransform
        {
            get { return rect == null ? null : rect; }
        }

        public int segmentCount
        {
            get
            {
                int n = points2.Count;
                return lineType == LineType.Points ? n : lineType == LineType.Discrete ? n / 2 : n > 0 ? n - 1 : 0;
            }
        }

        // Colour of one segment (one point for VectorPoints); indexes past the segments are ignored.
        public void SetColor(Color color, int index)
        {
            if (index < 0 || index >= segmentCount)
            {
                return;
            }
            while (segmentColors.Count <= index)
            {
                segmentColors.Add(this.color);
            }
            segmentColors[index] = color;
        }

        public Color GetColor(int index)
        {
            return index < segmentColors.Count ? segmentColors[index] : color;
        }

        // Makes the line's object again if it was destroyed.
        public void Draw()
        {
            if (rect == null)
            {
                Place();
            }
            // Unlike Vectrosity's Draw, which rebuilds the line's mesh from its points, widths and
            // colours, only the count changes here, so changes to points2 or to SetColor have no
            // visible effect.
            drawCount++;
        }

        private void Place()
        {
            if (vectorCanvas == null)
            {
                vectorCanvas = new GameObject("VectorCanvas", typeof(RectTransform), typeof(Canvas));
            }
            GameObject go = new GameObject(name, typeof(RectTransform));
            rect = (RectTransform)go.transform;
            rect.SetParent(vectorCanvas.transform, false);
        }
    }

    public class VectorPoints : VectorLine
    {
        public VectorPoints(string name, Vector2[] points, Material material, float width)
            : base(name, points, material, width, LineType.Points, Joins.None)
        {
        }
    }
}
