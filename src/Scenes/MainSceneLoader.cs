/*
 * Delays running the main scene's Zenject context until the shared async dependencies finish
 * initializing; Awake, being async void, returns to Unity immediately.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Scenes
{
    public class MainSceneLoader: MonoBehaviour
    {
        private async void Awake()
        {
            await AsyncDependencies.EnsureAllAreInitialized();

            SceneContext sceneContext = GetComponent<SceneContext>();
            sceneContext.Run();
        }
    }
}
