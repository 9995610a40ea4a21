// Stand-in for UnityEngine.Screen, Cursor/CursorLockMode and QualitySettings: plain settable values.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static float dpi { get; internal set; } = 320f;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public sealed class QualitySettings : Object
    {
        private static int level = 2;

        public static string[] names
        {
            get { return new[] { "Low", "Medium", "High" }; }
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }

        internal static void Reset()
        {
            level = 2;
        }
    }
}
