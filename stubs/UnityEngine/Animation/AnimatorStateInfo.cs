// Stand-in for UnityEngine.AnimatorStateInfo: names the state an Animator was last asked to play.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        public bool IsName(string name)
        {
            return stateName == name;
        }

        public float normalizedTime { get { return 0f; } }
    }
}
