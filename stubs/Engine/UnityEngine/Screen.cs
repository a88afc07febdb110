// Stand-in for Unity's UnityEngine.Screen (1080x1920 at 420 dpi, as StandIn.Reset sets it; an explicit orientation turns the screen).
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Screen
    {
        /// <summary>
        /// These fixed values stand in for the display. Unity reports the real screen's size and
        /// dpi.
        /// </summary>
        internal const int DefaultWidth = 1080;
        internal const int DefaultHeight = 1920;
        internal const float DefaultDpi = 420f;

        private static ScreenOrientation current = ScreenOrientation.Portrait;

        public static int width { get; private set; } = DefaultWidth;

        public static int height { get; private set; } = DefaultHeight;

        public static float dpi { get; private set; } = DefaultDpi;

        /// <summary>
        /// These four flags are only stored and reset here. In Unity they choose which orientations
        /// AutoRotation may turn the screen to.
        /// </summary>
        public static bool autorotateToPortrait { get; set; } = true;

        public static bool autorotateToPortraitUpsideDown { get; set; } = true;

        public static bool autorotateToLandscapeLeft { get; set; } = true;

        public static bool autorotateToLandscapeRight { get; set; } = true;

        // The orientation the screen has; setting a fixed one turns the screen (width and height swap) when needed,
        // AutoRotation keeps the present one.
        public static ScreenOrientation orientation
        {
            get { return current; }
            set
            {
                if (value == ScreenOrientation.AutoRotation || value == ScreenOrientation.Unknown)
                {
                    return;
                }
                current = value;
                bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
                if (landscape != (width > height))
                {
                    Set(height, width, dpi);
                }
            }
        }

        internal static void Set(int w, int h, float d)
        {
            width = w;
            height = h;
            dpi = d;
            if ((w > h) != (current == ScreenOrientation.LandscapeLeft || current == ScreenOrientation.LandscapeRight))
            {
                current = w > h ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
            }
            foreach (Transform root in PlayerLoop.roots.ToArray())
            {
                root.CheckSize();
            }
        }

        internal static void Reset()
        {
            autorotateToPortrait = true;
            autorotateToPortraitUpsideDown = true;
            autorotateToLandscapeLeft = true;
            autorotateToLandscapeRight = true;
            current = ScreenOrientation.Portrait;
            Set(DefaultWidth, DefaultHeight, DefaultDpi);
        }
    }
}
