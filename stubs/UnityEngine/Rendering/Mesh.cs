// Stand-in for UnityEngine.Mesh: vertices and triangles only; CombineMeshes joins meshes through
// their matrices. Draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] verticesInternal = new Vector3[0];
        private int[] trianglesInternal = new int[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])verticesInternal.Clone(); }
            set { verticesInternal = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])trianglesInternal.Clone(); }
            // Unity refuses, with an error, a triangle array whose length is not a multiple of
            // three or whose indices pass the vertex count; this stub stores any indices as given.
            set { trianglesInternal = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public int vertexCount { get { return verticesInternal.Length; } }

        public Bounds bounds
        {
            get
            {
                if (verticesInternal.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                Bounds b = new Bounds(verticesInternal[0], Vector3.zero);
                for (int i = 1; i < verticesInternal.Length; i++)
                {
                    b.Encapsulate(verticesInternal[i]);
                }
                return b;
            }
        }

        public void Clear()
        {
            verticesInternal = new Vector3[0];
            trianglesInternal = new int[0];
        }

        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> combinedVertices = new List<Vector3>();
            List<int> combinedTriangles = new List<int>();
            foreach (CombineInstance instance in combine)
            {
                if (instance.mesh == null) continue;
                int offset = combinedVertices.Count;
                foreach (Vector3 v in instance.mesh.verticesInternal)
                {
                    combinedVertices.Add(instance.transform.MultiplyPoint3x4(v));
                }
                foreach (int index in instance.mesh.trianglesInternal)
                {
                    combinedTriangles.Add(index + offset);
                }
            }
            verticesInternal = combinedVertices.ToArray();
            trianglesInternal = combinedTriangles.ToArray();
        }
    }
}
