// Stand-in for UnityEngine.Canvas: the root of a UI; holds its settings and draws nothing.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
        public float scaleFactor = 1f;
    }
}
