/*
 * Loads the Fabric scene additively and waits until Fabric's event manager is ready. A static flag
 * records completion, so later calls return at once until ResetState clears it. Readiness is
 * polled by UniTask.WaitUntil and needs both an initialized EventManager and a "GlobalParameter"
 * entry in the manager's private listener map, which is read by reflection.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Cysharp.Threading.Tasks;
using Fabric;
using RALVALOR.Core.Util.Logging;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace RALVALOR.Game.Scenes
{
    public class FabricSubSceneLoader
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(FabricSubSceneLoader));
        
        /// <summary>
        /// GetField returns null when no such non-public instance field exists, and the later
        /// GetValue call would then throw.
        /// </summary>
        private static readonly FieldInfo ListenersFieldInfo = typeof(EventManager).GetField("_listeners", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        private static bool _wasLoaded;

        public static async UniTask EnsureIsLoadedAsync()
        {
            if (_wasLoaded)
            {
                return;
            }
            
            Logger.LogDebug("Start loading Fabric scene");
            
            Stopwatch stopwatch = Stopwatch.StartNew();
            // Additive mode keeps the scene that triggered the load open alongside the Fabric
            // scene.
            await SceneManager.LoadSceneAsync("Fabric", LoadSceneMode.Additive).ToUniTask();
            await UniTask.WaitUntil(FabricIsInitialized);
            stopwatch.Stop();
            Logger.LogDebug($"Loading of Fabric scene done in {stopwatch.ElapsedMilliseconds}ms");
            // Set only after both the scene load and the readiness wait complete.
            _wasLoaded = true;
        }

        public static void ResetState()
        {
            _wasLoaded = false;
        }
        
        private static bool FabricIsInitialized()
        {
            // 1st check in case the EventManager's instance is manually persisted by another scene's Fabric event
            if (!EventManager.IsInitialised())
            {
                return false;
            }
            
            // 2nd check in case the EventManager's instance is manually persisted by the Fabric of the same scene
            var listenersMap = (System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<IEventListener>>)ListenersFieldInfo.GetValue(EventManager.Instance);
            return listenersMap.ContainsKey("GlobalParameter");
        }
    }
}
