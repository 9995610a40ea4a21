// Stand-in for UnityEngine.Animator: keeps its parameters (int, float, bool, trigger), speed and
// playbackTime; it plays no clips.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, bool> triggers = new Dictionary<string, bool>();

        public float speed = 1f;
        public float playbackTime;

        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }

        public void SetBool(string name, bool value) { bools[name] = value; }

        // As in Unity, GetBool also reads a trigger parameter (true while it is set).
        public bool GetBool(string name)
        {
            bool v;
            if (bools.TryGetValue(name, out v)) return v;
            return triggers.TryGetValue(name, out v) && v;
        }

        public void SetTrigger(string name) { triggers[name] = true; }
    }
}
