// Stand-in for UnityEngine.SkinnedMeshRenderer: a Renderer holding its mesh, bones and root bone.
// Draws nothing.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;

        protected override Mesh LocalMesh()
        {
            return sharedMesh;
        }
    }
}
