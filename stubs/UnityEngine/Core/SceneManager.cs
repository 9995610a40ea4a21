// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): scenes have no content
// here. LoadScene makes the named scene active at the end of the frame (at once outside a frame) and
// destroys every object not marked DontDestroyOnLoad (Additive keeps them); LoadSceneAsync progresses over
// frames up to 0.9 and activates once allowSceneActivation is true. The active scene starts as "LoadScene".
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal readonly string sceneName;
        internal readonly int index;

        internal Scene(string name, int index)
        {
            sceneName = name;
            this.index = index;
        }

        public string name
        {
            get { return sceneName; }
        }

        public int buildIndex
        {
            get { return index; }
        }

        public string path
        {
            // The path is built as Assets/Scenes/<name>.unity unless an asset bundle gives one,
            // whether or not such a file exists; Unity returns the path of the scene asset itself.
            get { return sceneName == null ? "" : SceneManager.PathOf(sceneName); }
        }

        public bool isLoaded
        {
            get { return sceneName != null && SceneManager.loaded.Contains(sceneName); }
        }

        public GameObject[] GetRootGameObjects()
        {
            string n = sceneName;
            return Runtime.SceneObjects().Where(g => g.transformInternal.parentInternal == null && g.scene == n).ToArray();
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).sceneName == sceneName;
        }

        public override int GetHashCode()
        {
            return sceneName == null ? 0 : sceneName.GetHashCode();
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.sceneName == rhs.sceneName;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.sceneName != rhs.sceneName;
        }
    }

    public static class SceneManager
    {
        internal const string DontDestroyOnLoadSceneName = "DontDestroyOnLoad";
        internal const string FirstScene = "LoadScene";

        internal static string activeSceneName = FirstScene;
        internal static readonly List<string> loaded = new List<string> { FirstScene };
        private static readonly List<string> knownScenes = new List<string> { FirstScene };
        private static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        private static Scene Make(string name)
        {
            if (!knownScenes.Contains(name))
            {
                knownScenes.Add(name);
            }
            // The build index here is the order in which a scene name was first seen, with
            // "LoadScene" at 0, unlike Unity, where it is the scene's place in Build Settings.
            return new Scene(name, knownScenes.IndexOf(name));
        }

        internal static string PathOf(string name)
        {
            string inBundle = AssetBundle.ScenePath(name);
            return inBundle ?? "Assets/Scenes/" + name + ".unity";
        }

        private static string NameOf(string sceneNameOrPath)
        {
            string n = sceneNameOrPath.Replace('\\', '/');
            int slash = n.LastIndexOf('/');
            if (slash >= 0)
            {
                n = n.Substring(slash + 1);
            }
            return n.EndsWith(".unity") ? n.Substring(0, n.Length - 6) : n;
        }

        public static Scene GetActiveScene()
        {
            return Make(activeSceneName);
        }

        public static Scene GetSceneByName(string name)
        {
            return loaded.Contains(name) ? Make(name) : new Scene(null, -1);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(knownScenes[sceneBuildIndex], LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            LoadScene(knownScenes[sceneBuildIndex], mode);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Any name is accepted and loaded here; Unity loads only scenes in Build Settings or a
            // loaded asset bundle and logs an error for other names.
            pending.Add(new KeyValuePair<string, LoadSceneMode>(NameOf(sceneName), mode));
            if (!Runtime.InFrame)
            {
                ProcessPendingLoad();
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(knownScenes[sceneBuildIndex], LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            SceneLoadOperation op = new SceneLoadOperation(NameOf(sceneName), mode);
            Runtime.Track(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            string name = NameOf(sceneName);
            foreach (GameObject go in Make(name).GetRootGameObjects())
            {
                Object.Destroy(go);
            }
            loaded.Remove(name);
            if (sceneUnloaded != null)
            {
                sceneUnloaded(Make(name));
            }
            // The unload is finished, and sceneUnloaded raised, before this returns; in Unity it
            // completes in a later frame.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return UnloadSceneAsync(scene.name);
        }

        internal static void ProcessPendingLoad()
        {
            while (pending.Count > 0)
            {
                KeyValuePair<string, LoadSceneMode> p = pending[0];
                pending.RemoveAt(0);
                Activate(p.Key, p.Value);
            }
        }

        internal static void Activate(string name, LoadSceneMode mode)
        {
            Scene old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                Runtime.DestroySceneObjects();
                foreach (string s in loaded.ToList())
                {
                    if (sceneUnloaded != null)
                    {
                        sceneUnloaded(Make(s));
                    }
                }
                loaded.Clear();
                activeSceneName = name;
            }
            if (!loaded.Contains(name))
            {
                loaded.Add(name);
            }
            Scene scene = Make(name);
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, mode);
            }
            if (mode == LoadSceneMode.Single && activeSceneChanged != null)
            {
                activeSceneChanged(old, scene);
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            loaded.Clear();
            loaded.Add(FirstScene);
            activeSceneName = FirstScene;
        }

        // A scene loading over frames: progress rises to 0.9, then the scene activates (and the operation
        // completes) in the first frame where allowSceneActivation is true.
        private sealed class SceneLoadOperation : AsyncOperation
        {
            /// <summary>
            /// Progress rises by a fixed 0.3 a frame (0.3, 0.6, 0.9), so activation comes in the
            /// third tick at the earliest; in Unity progress follows the actual loading.
            /// </summary>
            private const float StepPerFrame = 0.3f;
            private readonly string sceneName;
            private readonly LoadSceneMode mode;

            internal SceneLoadOperation(string sceneName, LoadSceneMode mode)
            {
                this.sceneName = sceneName;
                this.mode = mode;
            }

            internal override bool Tick()
            {
                if (done)
                {
                    return true;
                }
                progressValue = Mathf.Min(0.9f, progressValue + StepPerFrame);
                if (progressValue >= 0.9f && allowSceneActivation)
                {
                    Activate(sceneName, mode);
                    Complete();
                }
                return done;
            }
        }
    }
}
