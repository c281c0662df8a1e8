// Stand-in for Unity (UnityEngine.SceneManagement): scenes are registered by name with a build action (stand-in only); see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        private static int _nextHandle;

        internal readonly int Handle = ++_nextHandle;
        internal readonly string Name;
        internal bool IsLoaded;

        internal SceneData(string name)
        {
            Name = name;
        }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        private readonly SceneData _data;

        internal Scene(SceneData data)
        {
            _data = data;
        }

        public string name => _data?.Name;

        public bool IsValid() => _data != null;

        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            if (_data != null)
            {
                foreach (var go in Lifecycle.LiveGameObjects())
                {
                    if (go.transform.parent == null && go._scene == _data)
                    {
                        roots.Add(go);
                    }
                }
            }
            return roots.ToArray();
        }

        public override bool Equals(object other) => other is Scene scene && scene._data == _data;

        public override int GetHashCode() => _data?.Handle ?? 0;

        public static bool operator ==(Scene a, Scene b) => a._data == b._data;

        public static bool operator !=(Scene a, Scene b) => a._data != b._data;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> Registered = new Dictionary<string, Action>();
        private static readonly List<SceneData> Loaded = new List<SceneData>();
        private static readonly Queue<(string Name, LoadSceneMode Mode, AsyncOperation Operation)> Pending =
            new Queue<(string, LoadSceneMode, AsyncOperation)>();
        private static SceneData _active;
        private static SceneData _building;
        private static SceneData _dontDestroyOnLoad;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in only: registers a scene; build makes its objects (lifecycle is deferred until it returns).</summary>
        public static void AddScene(string name, Action build)
        {
            Registered[name] = build ?? throw new ArgumentNullException(nameof(build));
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Request(sceneName, mode, null);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            return Request(sceneName, mode, operation) ? operation : null;
        }

        private static bool Request(string sceneName, LoadSceneMode mode, AsyncOperation operation)
        {
            if (sceneName == null || !Registered.ContainsKey(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            Pending.Enqueue((sceneName, mode, operation));
            return true;
        }

        private static SceneData ActiveScene
        {
            get
            {
                if (_active == null)
                {
                    _active = new SceneData("Untitled") { IsLoaded = true };
                    Loaded.Add(_active);
                }
                return _active;
            }
        }

        internal static SceneData SceneForNewObjects => _building ?? ActiveScene;

        internal static SceneData DontDestroyOnLoadScene => _dontDestroyOnLoad ??= new SceneData("DontDestroyOnLoad") { IsLoaded = true };

        // Frame step 3: the loads requested before this frame.
        internal static void ProcessPendingLoads()
        {
            int count = Pending.Count;
            for (int i = 0; i < count; i++)
            {
                var (name, mode, operation) = Pending.Dequeue();
                Load(name, mode);
                operation?.Complete();
            }
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var scene in Loaded.ToArray())
                {
                    foreach (var root in new Scene(scene).GetRootGameObjects())
                    {
                        Lifecycle.DestroyNow(root);
                    }
                    // Scenes unloaded here raise no event, while Unity raises
                    // SceneManager.sceneUnloaded for each scene that a Single load removes.
                    scene.IsLoaded = false;
                }
                Loaded.Clear();
                _active = null;
            }
            var data = new SceneData(name);
            Loaded.Add(data);
            if (_active == null)
            {
                _active = data;
            }
            var previous = _building;
            _building = data;
            Lifecycle.BeginDefer();
            try
            {
                Registered[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                _building = previous;
                Lifecycle.EndDefer();
            }
            data.IsLoaded = true;
            var handlers = sceneLoaded;
            if (handlers != null)
            {
                foreach (Action<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
                {
                    try
                    {
                        handler(new Scene(data), mode);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
