// Stand-in for UnityEngine.AssetBundle: here a bundle file is a UTF-8 text file with one scene path per line
// ("Assets/Scenes/Name.unity"). LoadFromFile reads it (null if the file is missing or empty); the
// SceneManager can then load those scenes by name.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();
        private readonly string[] scenePaths;

        private AssetBundle(string[] scenePaths)
        {
            this.scenePaths = scenePaths;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            string[] lines = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            if (lines.Length == 0)
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle(lines);
            bundle.name = Path.GetFileName(path);
            loadedBundles.Add(bundle);
            return bundle;
        }

        public string[] GetAllScenePaths()
        {
            return (string[])scenePaths.Clone();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loadedBundles.Remove(this);
            destroyed = true;
        }

        // The path of a scene in a loaded bundle, by scene name (null when none has it).
        internal static string ScenePath(string sceneName)
        {
            foreach (AssetBundle bundle in loadedBundles)
            {
                foreach (string p in bundle.scenePaths)
                {
                    if (Path.GetFileNameWithoutExtension(p) == sceneName)
                    {
                        return p;
                    }
                }
            }
            return null;
        }

        internal static void UnloadAll()
        {
            loadedBundles.Clear();
        }
    }
}
