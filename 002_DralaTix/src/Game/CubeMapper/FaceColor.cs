namespace DralaTix.Game.CubeMapper
{
    /// <summary>
    /// The colours of the four quarters of a face, in clockwise order. In normal mode all four are the same.
    /// </summary>
    public struct FaceColor
    {
        public ColorEnum Color0;
        public ColorEnum Color1;
        public ColorEnum Color2;
        public ColorEnum Color3;

        public FaceColor(ColorEnum color0, ColorEnum color1, ColorEnum color2, ColorEnum color3)
        {
            Color0 = color0;
            Color1 = color1;
            Color2 = color2;
            Color3 = color3;
        }

        /// <summary>
        /// Turns the face a quarter: each colour moves to the next quarter, clockwise or against the clock.
        /// </summary>
        public void Rotate(bool clockwise)
        {
            ColorEnum temp;
            if (clockwise)
            {
                temp = Color3;
                Color3 = Color2;
                Color2 = Color1;
                Color1 = Color0;
                Color0 = temp;
            }
            else
            {
                temp = Color0;
                Color0 = Color1;
                Color1 = Color2;
                Color2 = Color3;
                Color3 = temp;
            }
        }

        public static FaceColor operator ++(FaceColor faceColor)
        {
            faceColor.Rotate(true);
            return faceColor;
        }

        public static FaceColor operator --(FaceColor faceColor)
        {
            faceColor.Rotate(false);
            return faceColor;
        }

        public bool IsEqual(FaceColor other)
        {
            return Color0 == other.Color0 && Color1 == other.Color1 && Color2 == other.Color2 && Color3 == other.Color3;
        }

        public override string ToString()
        {
            return "(" + Color0 + ", " + Color1 + ", " + Color2 + ", " + Color3 + ")";
        }
    }
}
