// Stand-in for Unity (UnityEngine.Application, RuntimePlatform): persistent data and streaming assets paths set by the host, Quit sets PlayerLoop.QuitRequested; see README.md.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Path.Combine(Path.GetTempPath(), "RALVALOR-persistent");
                    Directory.CreateDirectory(_persistentDataPath);
                }
                return _persistentDataPath;
            }
        }

        /// <summary>Stand-in only: the host sets the persistent data path before anything runs.</summary>
        public static void SetPersistentDataPath(string path)
        {
            Directory.CreateDirectory(path);
            _persistentDataPath = Path.GetFullPath(path);
        }

        /// <summary>The read-only data shipped with the game (settings, views, string tables).</summary>
        public static string streamingAssetsPath { get; private set; } = "StreamingAssets";

        /// <summary>Stand-in only: the host points the streaming assets at the game's assets folder.</summary>
        public static void SetStreamingAssetsPath(string path)
        {
            streamingAssetsPath = Path.GetFullPath(path);
        }

        public static bool isEditor => false;

        public static bool isFocused => true;

        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) => Debug.Log($"Application.OpenURL: {url}");

        public static void Quit()
        {
            if (PlayerLoop.QuitRequested)
            {
                return;
            }
            PlayerLoop.QuitRequested = true;
            Lifecycle.SendApplicationQuit();
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }
}
