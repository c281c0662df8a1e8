/*
 * Shows a full-screen transition UI while scenes change. When the scene loader reports a scene
 * exit, the controller creates its UI element. When it reports a scene enter, the controller
 * removes the element after a fixed frame delay. Whether UIDocumentGameObject exists is the only
 * state that gates both steps.
 */
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.SceneTransition
{
    public class SceneTransitionController : Controller, IInitializable
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(SceneTransitionController));
        [Inject]
        private ISceneLoader _sceneLoader;

        protected override void OnUiElementCreated()
        {
            // The binding's lifetime is tied to the UI document game object, so the binding ends
            // when the element instance is destroyed.
            Root.As<SceneTransitionView>().Bind(new SceneTransitionViewModel()).AddTo(UIDocumentGameObject);
            Root.BringToFront();
        }

        private void Show()
        {
            if (UIDocumentGameObject != null) return; // already showing
            Logger.LogDebug($"Show scene transition");
            CreateUiElementInstance();
        }

        private void Hide()
        {
            if (UIDocumentGameObject == null) return; // already hidden
            Logger.LogDebug($"Hide scene transition");
            HideWithDelay().Forget();
        }

        private async UniTask HideWithDelay()
        {
            // Destruction waits SceneLoaderTimings.FadeOutDelayInFrames frames instead of
            // happening in the same frame as the scene enter.
            await UniTask.DelayFrame(SceneLoaderTimings.FadeOutDelayInFrames);
            DestroyUiElementInstance();
        }

        protected override ControllerUiElementDestroyMode DestroyMode => ControllerUiElementDestroyMode.RemoveOnload;

        public void Initialize()
        {
            _sceneLoader.OnSceneExitAsObservable().Subscribe((_) => Show())
                .AddToProject();

            _sceneLoader.OnSceneEnterAsObservable().Subscribe((_) => Hide())
                .AddToProject();
        }
    }
}
