/*
 * Defines how callers switch scenes and quit the game, with streams that report each scene entered
 * and each scene left.
 */
using System;

namespace RALVALOR.Core.Scenes
{
    public interface ISceneLoader
    {
        bool IsLoading { get; }
        void EnterScene(SceneId sceneId);
        void LoadMainMenuScene();
        void LoadMainScene();
        void QuitGame();
        IObservable<SceneId> OnSceneEnterAsObservable();
        IObservable<SceneId> OnSceneExitAsObservable();
    }
}
