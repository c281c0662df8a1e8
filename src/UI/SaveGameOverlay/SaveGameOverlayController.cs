/*
 * Controls the overlay shown while the game saves. The element is registered for show/hide events
 * under the SaveGameOverlay id. While it is shown, the Saving forced pause applies, and its
 * destroy mode is RemoveOnload. On creation, the controller runs the base behavior, brings the
 * root to the front, and binds the view to a fresh view model. The view only sets the "saving"
 * label.
 */
#nullable enable

using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.SaveGameOverlay
{
    public class SaveGameOverlayController : UiElementController, IInitializable
    {
        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.SaveGameOverlay);
        }

        protected override void OnUiElementCreated()
        {
            // The base creation logic runs first, then the root is brought to the front before the
            // view is bound.
            base.OnUiElementCreated();
            Root.BringToFront();

            Root.As<SaveGameOverlayView>()
                .Bind(new SaveGameOverlayViewModel())
                .AddTo(UIDocumentGameObject);
        }

        /// <summary>
        /// Uses Saving rather than GameOver as the reason for the forced pause while this overlay
        /// is shown.
        /// </summary>
        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.Saving;
        protected override ControllerUiElementDestroyMode DestroyMode => ControllerUiElementDestroyMode.RemoveOnload;
    }

    public class SaveGameOverlayView : View<SaveGameOverlayViewModel>
    {
        public override IDisposable Bind(SaveGameOverlayViewModel viewModel)
        {
            _savingLabel.text = viewModel.SavingLabel;
            return this;
        }

        [Q("saving-label")] private Label _savingLabel;
    }
}
