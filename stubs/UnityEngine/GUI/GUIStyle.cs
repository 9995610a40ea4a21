// Stand-in for UnityEngine.GUIStyle: immediate-mode GUI text style settings.
namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public bool wordWrap;
        public bool richText = true;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
            fontSize = other.fontSize;
            wordWrap = other.wordWrap;
            richText = other.richText;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }
    }
}
