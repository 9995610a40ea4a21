// The stand-in's host API (no Unity name): what example/ and tests/ call to play the engine's part — run
// frames, set input, choose the platform, clear the world — and what the engine recorded (log messages,
// opened URLs, GUI labels). Nothing in src/ calls it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class EngineHost
    {
        public struct LogEntry
        {
            public readonly LogType Type;
            public readonly string Message;

            public LogEntry(LogType type, string message)
            {
                Type = type;
                Message = message;
            }

            public override string ToString()
            {
                return Type + ": " + Message;
            }
        }

        // The platform Application.platform answers.
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;

        // Every message written through Debug (and exceptions thrown by scripts' messages and coroutines).
        public static readonly List<LogEntry> Logs = new List<LogEntry>();

        // Every URL passed to Application.OpenURL.
        public static readonly List<string> OpenedUrls = new List<string>();

        // The labels the scripts' OnGUI drew in the last frame (GUI.Label): text and text colour.
        public static readonly List<(string Text, Color Color)> GuiLabels = new List<(string Text, Color Color)>();

        // Set by Application.Quit.
        public static bool QuitRequested;

        // Runs one frame: FixedUpdate and trigger messages, Update, coroutines, LateUpdate, OnGUI, end of frame,
        // pending destroys and scene loads.
        public static void Frame(float dt = 1f / 60f)
        {
            Runtime.Frame(dt);
        }

        // Runs frames of dt until the given (unscaled) seconds have passed.
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / dt - 0.0001f));
            for (int i = 0; i < frames; i++)
            {
                Runtime.Frame(dt);
            }
        }

        // Destroys all objects, clears the in-memory PlayerPrefs (the next use reads the saved file again),
        // resets Time, input, the logs and opened URLs, and makes "LoadScene" the active scene.
        public static void Reset()
        {
            Runtime.Reset();
            PlayerPrefs.Unload();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            AssetBundle.UnloadAll();
            Logs.Clear();
            OpenedUrls.Clear();
            GuiLabels.Clear();
            QuitRequested = false;
            Platform = RuntimePlatform.LinuxPlayer;
        }

        // The application going to the background (true) or back (false): OnApplicationPause(paused) and
        // OnApplicationFocus(!paused) to every active script.
        public static void SetPaused(bool paused)
        {
            Runtime.SendToAll("OnApplicationPause", paused);
            Runtime.SendToAll("OnApplicationFocus", !paused);
        }

        // The application quitting: OnApplicationQuit to every active script, then PlayerPrefs.Save.
        public static void Quit()
        {
            Application.Quit();
        }

        public static void SetAxis(string name, float value)
        {
            Input.SetAxis(name, value);
        }

        public static void SetKey(string name, bool down)
        {
            Input.SetKey(name, down);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        public static void SetMouse(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void SetMouseButton(int button, bool down)
        {
            Input.SetMouseButton(button, down);
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.SetTouches(touches);
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }
    }
}
