/*
 * Merges the meshes of this object's children into one mesh on its own MeshFilter and hides the
 * child renderers, so the group draws as a single mesh. It first shifts each direct child by the
 * parent's position and moves the parent to the origin with no rotation. It then combines every
 * mesh using that filter's world matrix.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class GroupBatcher : MonoBehaviour
{
    public GroupBatcher() { }

    void Start()
    {
        foreach (Transform tr in transform)
        {
            // Example: with the parent at (5,0,0), a child at world (6,0,0) becomes (11,0,0), and
            // moving the parent back by 5 returns it to (6,0,0).
            tr.position += transform.position;
        }
        transform.position = new Vector3(0, 0, 0);
        transform.rotation = Quaternion.identity;
        MeshFilter mF = transform.GetComponent<MeshFilter>();
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        int len = meshFilters.Length;
        // One slot fewer than the filters found, because the search includes this object's own
        // MeshFilter; index counts only the filled slots.
        CombineInstance[] combine = new CombineInstance[len - 1];
        int index = 0;
        for (int i = 0; i < len; i++)
        {
            if (meshFilters[i].sharedMesh == null)
            {
                continue;
            }
            combine[index].mesh = meshFilters[i].sharedMesh;
            combine[index++].transform = meshFilters[i].transform.localToWorldMatrix;
            // Each child with a mesh is hidden so only the combined mesh is drawn.
            meshFilters[i].GetComponent<MeshRenderer>().enabled = false;
        }
        mF.mesh = new Mesh();
        mF.mesh.CombineMeshes(combine);
    }
}
