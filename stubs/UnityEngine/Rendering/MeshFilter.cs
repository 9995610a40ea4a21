// Stand-in for UnityEngine.MeshFilter: holds the mesh of its object.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // Reading mesh gives the object a mesh when it has none.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                {
                    sharedMesh = new Mesh();
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
            }
        }
    }
}
