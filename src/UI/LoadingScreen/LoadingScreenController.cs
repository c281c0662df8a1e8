/*
 * Drives the loading-screen UI element: Initialize registers its show and hide events under the
 * LoadingScreen id, and once the element is created its root is raised above its siblings and
 * bound to a new view model.
 */
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.LoadingScreen
{
    public class LoadingScreenController : UiElementController, IInitializable
    {
        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.LoadingScreen);
        }

        protected override void OnUiElementCreated()
        {
            base.OnUiElementCreated();
            
            Root.BringToFront();
            // The binding is added to the UIDocument game object, so it is disposed when that
            // object is destroyed.
            Root.As<LoadingScreenView>().Bind(new LoadingScreenViewModel()).AddTo(UIDocumentGameObject);
        }

        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.Loading;
        protected override ControllerUiElementDestroyMode DestroyMode => ControllerUiElementDestroyMode.AddUnload;
    }
}
