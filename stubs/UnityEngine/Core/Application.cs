// Stand-in for UnityEngine.Application: platform (set by StandIn.EngineHost.Platform), identifier,
// data paths (persistentDataPath from the UNITY_PERSISTENT_DATA_PATH environment variable, else a folder
// under the user's local application data), OpenURL (recorded in EngineHost.OpenedUrls), Quit.
using System;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Application
    {
        public const string PersistentDataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        public static RuntimePlatform platform
        {
            get { return EngineHost.Platform; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isFocused
        {
            get { return true; }
        }

        public static string identifier
        {
            get { return "com.company.game"; }
        }

        public static string productName
        {
            get { return "Game"; }
        }

        public static string companyName
        {
            get { return "Company"; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string unityVersion
        {
            get { return "5.6.0f3"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", identifier);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar); }
        }

        public static event Action<string, string, LogType> logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived(condition, stackTrace, type);
            }
        }

        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            Runtime.Quit();
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Arabic = 1,
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37,
        Unknown = 42
    }
}
