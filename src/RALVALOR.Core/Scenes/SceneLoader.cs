/*
 * Switches scenes. A load request reports an exit for the current scene, waits for the fade, then
 * loads the next scene in single mode, which replaces the scenes already open. The loading flag
 * stays set until the new scene calls EnterScene, which records the scene, clears the flag and
 * reports the entry. Requests made while loading are dropped.
 */
using System;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Util.Logging;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Core.Scenes
{
    /// <summary>
    /// Moves between the scenes: the scene that is left is announced, the transition fades in, then the next scene
    /// is loaded; its scene manager announces it with <see cref="EnterScene"/>.
    /// </summary>
    public class SceneLoader : ISceneLoader
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(SceneLoader));

        private readonly Subject<SceneId> _onSceneEnter = new();
        private readonly Subject<SceneId> _onSceneExit = new();
        /// <summary>
        /// This is null until the first EnterScene, so the first load reports no exit.
        /// </summary>
        private SceneId? _currentScene;

        public bool IsLoading { get; private set; }

        public void EnterScene(SceneId sceneId)
        {
            Logger.LogInfo($"Enter scene {sceneId}");
            _currentScene = sceneId;
            IsLoading = false;
            _onSceneEnter.OnNext(sceneId);
        }

        public void LoadMainMenuScene()
        {
            // The load is not awaited here, so the call returns before the fade and the load
            // finish.
            LoadScene(SceneId.MainMenu).Forget();
        }

        public void LoadMainScene()
        {
            LoadScene(SceneId.Main).Forget();
        }

        public void QuitGame()
        {
            Logger.LogInfo("Quit game");
            Application.Quit();
        }

        public IObservable<SceneId> OnSceneEnterAsObservable()
        {
            return _onSceneEnter;
        }

        public IObservable<SceneId> OnSceneExitAsObservable()
        {
            return _onSceneExit;
        }

        private async UniTask LoadScene(SceneId sceneId)
        {
            // A second request made during a load is ignored, not queued; EnterScene is the only
            // place that clears the flag.
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;
            if (_currentScene.HasValue)
            {
                _onSceneExit.OnNext(_currentScene.Value);
            }

            // ignoreTimeScale lets the fade delay finish even while the game is paused with time
            // scale 0.
            await UniTask.Delay(TimeSpan.FromMilliseconds(SceneLoaderTimings.FadeDurationInMilliseconds), ignoreTimeScale: true);
            Logger.LogInfo($"Load scene {sceneId}");
            await SceneManager.LoadSceneAsync(sceneId.ToString(), LoadSceneMode.Single).ToUniTask();
        }
    }
}
