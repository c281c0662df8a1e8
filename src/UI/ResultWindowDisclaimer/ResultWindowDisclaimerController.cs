/*
 * Controls the disclaimer window. Initialize registers it for show/hide events, and the GameOver
 * forced pause applies while it is shown. On creation, the controller binds a
 * ResultWindowDisclaimerView to a view model that holds the UI element service, then brings the
 * window to the front. The view looks up its title, description and confirm button by name in its
 * own Initialize. Bind then fills them and wires the confirm action.
 */
#nullable enable

using System;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.ResultWindowDisclaimer
{
    public class ResultWindowDisclaimerController : UiElementController, IInitializable
    {
        [Inject] private IUIElementService? _uiElementService;

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.ResultWindowDisclaimer);
        }

        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.GameOver;

        protected override void OnUiElementCreated()
        {
            var viewModel = new ResultWindowDisclaimerViewModel(_uiElementService!);
            Root.As<ResultWindowDisclaimerView>()
                .Bind(viewModel)
                .AddTo(this);
            
            Root.BringToFront();
        }
    }

    public class ResultWindowDisclaimerView : View<ResultWindowDisclaimerViewModel>
    {
        /// <summary>
        /// The elements are looked up by name here instead of through Q attributes, so this must
        /// run before Bind uses the fields.
        /// </summary>
        protected override void Initialize()
        {
            _titleLabel = TemplateRoot.Q<Label>("title");
            _descriptionLabel = TemplateRoot.Q<Label>("description");
            _confirmButton = TemplateRoot.Q<Button>("confirm-button");
        }

        public override IDisposable Bind(ResultWindowDisclaimerViewModel viewModel)
        {
            _titleLabel.text = viewModel.Title;
            _descriptionLabel.text = viewModel.Description;
            _confirmButton.text = viewModel.ConfirmButton;
            // Only the confirm handler is a subscription; the three texts are set once and do not
            // update.
            _confirmButton.Bind(viewModel.Confirm).AddTo(this);
            
            return this;
        }
        
        private Label _titleLabel;
        private Label _descriptionLabel;
        private Button _confirmButton;
    }
}
