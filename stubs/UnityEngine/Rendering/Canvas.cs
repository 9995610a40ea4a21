// Stand-in for UnityEngine.Canvas: the root of a UI; holds its settings and draws nothing.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}
