// Stand-in for UnityEngine.GUI: immediate-mode GUI calls; they draw nothing (labels are recorded for the host).
namespace UnityEngine
{
    public class GUI
    {
        public static Color color = Color.white;
        public static bool enabled = true;

        public static void Label(Rect position, string text)
        {
            StandIn.EngineHost.GuiLabels.Add((text, color));
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            StandIn.EngineHost.GuiLabels.Add((text, style.normal.textColor));
        }

        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
