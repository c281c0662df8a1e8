// Stand-in for Unity (UnityEngine.Screen, Resolution, RefreshRate, FullScreenMode, Cursor): a fixed 1920x1080 display; see README.md.
namespace UnityEngine
{
    public static class Screen
    {
        private static readonly RefreshRate SixtyHertz = new RefreshRate { numerator = 60, denominator = 1 };
        private static Resolution _current = new Resolution { width = 1920, height = 1080, refreshRateRatio = SixtyHertz };

        public static int width => _current.width;

        public static int height => _current.height;

        public static Resolution currentResolution => _current;

        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRateRatio = SixtyHertz },
            new Resolution { width = 1600, height = 900, refreshRateRatio = SixtyHertz },
            new Resolution { width = 1920, height = 1080, refreshRateRatio = SixtyHertz },
        };

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode) =>
            SetResolution(width, height, fullscreenMode, SixtyHertz);

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, RefreshRate preferredRefreshRate)
        {
            // The new size takes effect at once and fullscreenMode is ignored, while Unity
            // switches the resolution only when the current frame has finished.
            _current = new Resolution { width = width, height = height, refreshRateRatio = preferredRefreshRate };
        }
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }

        public RefreshRate refreshRateRatio { get; set; }

        public override string ToString() => $"{width} x {height} @ {refreshRateRatio}Hz";
    }

    public struct RefreshRate
    {
        public uint numerator;
        public uint denominator;

        public double value => denominator == 0 ? 0 : (double)numerator / denominator;

        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3,
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }

        /// <summary>Stand-in only: the texture set last (null: the system cursor), so the host can show it.</summary>
        public static Texture2D currentTexture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            // Only the texture is kept; hotspot and cursorMode are ignored, while Unity uses the
            // hotspot as the click point of the cursor.
            currentTexture = texture;
        }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2,
    }

    public enum CursorMode
    {
        Auto = 0,
    }
}
