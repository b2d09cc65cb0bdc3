// Stand-in for the Unity engine (UnityEngine): the screen, its modes, the cursor and quality settings.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        // The one mode of the stand-in display.
        static readonly Resolution native = new Resolution { width = 1920, height = 1080 };

        public static int width { get; private set; } = native.width;
        public static int height { get; private set; } = native.height;
        public static bool fullScreen { get; set; } = true;

        // Smallest first, largest last.
        public static Resolution[] resolutions { get { return new[] { native }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        // There is no pointer to draw, so the image is not kept.
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; } = 2;
        public static int vSyncCount { get; set; } = 1;
    }
}
