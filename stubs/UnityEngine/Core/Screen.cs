// Stand-in for UnityEngine.Screen and Cursor/CursorLockMode: plain settable values; and QualitySettings,
// whose level is set but not kept.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static float dpi { get; internal set; } = 320f;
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
        public static string[] names
        {
            get { return new[] { "Low", "Medium", "High" }; }
        }

        public static void SetQualityLevel(int index)
        {
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
        }
    }
}
