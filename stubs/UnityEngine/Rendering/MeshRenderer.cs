// Stand-in for UnityEngine.MeshRenderer: a Renderer for the MeshFilter's mesh. Draws nothing.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
