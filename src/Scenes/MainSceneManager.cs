/*
 * Runs the main gameplay scene: Start shows the cursor, registers the scene and awaits the world
 * manager's game start, while Initialize, called through Zenject, logs the runtime version.
 */
using System;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Util.Logging;
using UnityEngine;
using Zenject;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.Scenes
{
    public class MainSceneManager : MonoBehaviour, IInitializable
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(MainSceneManager));
        
        [Inject] private WorldManager _worldManager;
        [Inject] private ISceneLoader _sceneLoader;
        
        /// <summary>
        /// Async void, so Unity's call returns at the first await while the game start continues.
        /// </summary>
        private async void Start()
        {
            Cursor.visible = true;
            _sceneLoader.EnterScene(SceneId.Main);
            
            await _worldManager.StartGame();
        }

        public void Initialize()
        {
            // Environment.Version gives the common language runtime version.
            Logger.LogDebug($"Using Mono Version: {Environment.Version}");
        }
    }
}
