// Stand-in for UnityEngine's Screen, Resolution, ScreenOrientation, QualitySettings and RenderSettings (engine not available here): plain state.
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

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    /// <summary>A 1920x1080 device screen; setting a portrait or landscape orientation turns width and height to match.</summary>
    public static class Screen
    {
        static int s_Width = 1920;
        static int s_Height = 1080;
        static ScreenOrientation s_Orientation = ScreenOrientation.LandscapeLeft;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        /// <summary>
        /// Fixed at 320 here, while Unity reports the device's dpi, or 0 where it cannot be read.
        /// </summary>
        public static float dpi { get { return 320f; } }
        public static bool fullScreen { get; set; } = true;

        public static ScreenOrientation orientation
        {
            get { return s_Orientation; }
            set
            {
                s_Orientation = value;
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
                if ((portrait && s_Width > s_Height) || (landscape && s_Width < s_Height))
                {
                    int w = s_Width;
                    s_Width = s_Height;
                    s_Height = w;
                }
            }
        }

        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = s_Width;
                r.height = s_Height;
                r.refreshRate = 60;
                return r;
            }
        }

        /// <summary>
        /// Here this holds only the current resolution, while Unity lists all the fullscreen
        /// resolutions the monitor supports.
        /// </summary>
        public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }

        /// <summary>
        /// The new size applies at once here, while in Unity the switch happens when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // preferredRefreshRate is ignored here, while Unity requests that refresh rate.
            SetResolution(width, height, fullscreen);
        }

        internal static void ResetState()
        {
            s_Width = 1920;
            s_Height = 1080;
            s_Orientation = ScreenOrientation.LandscapeLeft;
            fullScreen = true;
        }
    }

    public static class QualitySettings
    {
        public static int pixelLightCount { get; set; } = 4;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float ambientIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
    }
}
