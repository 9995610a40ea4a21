// Stand-in for UnityEngine.Renderer: holds enabled and its materials; its bounds are the unit box
// (or the mesh's box) placed by the transform. Draws nothing.
namespace UnityEngine
{
    /// <summary>
    /// World bounds come from transforming all eight local box corners and enclosing them, and
    /// assigning null materials stores an empty array.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] sharedMaterialsInternal = new Material[0];

        public bool enabled = true;
        public int sortingOrder;

        public Material[] materials
        {
            get { return sharedMaterialsInternal; }
            set { sharedMaterialsInternal = value ?? new Material[0]; }
        }

        public Material sharedMaterial
        {
            get { return sharedMaterialsInternal.Length > 0 ? sharedMaterialsInternal[0] : null; }
            set { SetFirst(value); }
        }

        public Material material
        {
            // Unlike Unity, which hands back a per-renderer copy here, this stub returns the
            // shared material itself.
            get { return sharedMaterial; }
            set { SetFirst(value); }
        }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 lo = local.min;
                Vector3 hi = local.max;
                Bounds world = new Bounds(m.MultiplyPoint3x4(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z);
                    world.Encapsulate(m.MultiplyPoint3x4(corner));
                }
                return world;
            }
        }

        // The box in the object's own space: its mesh's vertices when it has some, else a unit cube.
        protected virtual Mesh LocalMesh()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            return filter != null ? filter.sharedMesh : null;
        }

        private Bounds LocalBounds()
        {
            Mesh mesh = LocalMesh();
            if (mesh != null && mesh.vertexCount > 0)
            {
                return mesh.bounds;
            }
            return new Bounds(Vector3.zero, Vector3.one);
        }

        private void SetFirst(Material value)
        {
            if (sharedMaterialsInternal.Length == 0)
            {
                sharedMaterialsInternal = new Material[1];
            }
            sharedMaterialsInternal[0] = value;
        }
    }
}
