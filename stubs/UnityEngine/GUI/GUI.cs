// Stand-in for UnityEngine.GUI: immediate-mode GUI calls; they draw nothing.
namespace UnityEngine
{
    public class GUI
    {
        public static Color color = Color.white;
        public static bool enabled = true;

        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
