/*
 * Looks up the close button, description label and quit button in the template by name. It then
 * fills their texts from the view model and wires the buttons to its Close and Quit actions.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.QuitConfirmation
{
    public class QuitConfirmationView : View<QuitConfirmationViewModel>
    {
        private Button _closeButton;
        private Label _descriptionLabel;
        private Button _quitButton;

        protected override void Initialize()
        {
            _closeButton = TemplateRoot.Q<Button>("close-button");
            _descriptionLabel = TemplateRoot.Q<Label>("description");
            _quitButton = TemplateRoot.Q<Button>("quit-button");
        }

        public override IDisposable Bind(QuitConfirmationViewModel viewModel)
        {
            // Escape also triggers Close, so the dialog can be dismissed from the keyboard.
            _closeButton.Bind(viewModel.Close, KeyCode.Escape).AddTo(this);
            _descriptionLabel.text = viewModel.Description;
            _quitButton.text = viewModel.QuitButtonCaption;
            _quitButton.Bind(viewModel.Quit).AddTo(this);

            // The view returns itself as the disposable, so disposing it releases the button
            // bindings added to it.
            return this;
        }
    }
}
