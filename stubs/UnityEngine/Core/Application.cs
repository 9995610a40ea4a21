// Stand-in for UnityEngine.Application: platform (set by StandIn.EngineHost.Platform), identifier,
// persistentDataPath (from the UNITY_PERSISTENT_DATA_PATH environment variable, else a folder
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

        public static bool isPlaying
        {
            // This stub always reports true; Unity gives false in the Editor outside Play mode.
            get { return true; }
        }

        public static string identifier
        {
            // A fixed value here, and version below is fixed too; Unity reads both from the
            // project's Player Settings.
            get { return "com.company.game"; }
        }

        public static string version
        {
            get { return "1.0"; }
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
}
