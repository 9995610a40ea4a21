// Stand-in for UnityEngine.GUIStyleState: the text colour of one state of a GUIStyle.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }
}
