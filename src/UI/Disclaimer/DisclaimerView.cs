/*
 * Looks up the title, description and confirm button under the template root in Initialize. Bind
 * fills their text from the view model and wires the button to Confirm.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Disclaimer
{
    public class DisclaimerView : View<DisclaimerViewModel>
    {
        private Label _titleLabel;
        private Label _descriptionLabel;
        private Button _confirmButton;

        /// <summary>
        /// Bind uses these fields, which are assigned only here, so Initialize must run before
        /// Bind.
        /// </summary>
        protected override void Initialize()
        {
            _titleLabel = TemplateRoot.Q<Label>("title");
            _descriptionLabel = TemplateRoot.Q<Label>("description");
            _confirmButton = TemplateRoot.Q<Button>("confirm-button");
        }

        public override IDisposable Bind(DisclaimerViewModel viewModel)
        {
            _titleLabel.text = viewModel.Title;
            _descriptionLabel.text = viewModel.Description;
            _confirmButton.text = viewModel.ConfirmButton;

            // A click on the button calls the view model's Confirm; the binding is disposed with
            // this view.
            _confirmButton.Bind(viewModel.Confirm).AddTo(this);

            return this;
        }
    }
}
