/*
 * Opens the quit-confirmation UI on demand. Once the element exists, its view is bound to a view
 * model whose close callback destroys the element again, and the root is raised above other UI.
 * The binding lives as long as this controller.
 */
using RALVALOR.Core.Scenes;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.QuitConfirmation
{
    public class QuitConfirmationController : Controller
    {
        [Inject] private ISceneLoader _sceneLoader;

        protected override void OnUiElementCreated()
        {
            Root.As<QuitConfirmationView>().Bind(new QuitConfirmationViewModel(_sceneLoader, Close)).AddTo(this);

            Root.BringToFront();
        }

        private void Close()
        {
            DestroyUiElementInstance();
        }

        public void Open()
        {
            CreateUiElementInstance();
        }
    }
}
