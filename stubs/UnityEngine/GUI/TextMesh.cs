// Stand-in for UnityEngine.TextMesh: 3D text holding what is set on it; draws nothing.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public TextAnchor anchor;
    }
}
