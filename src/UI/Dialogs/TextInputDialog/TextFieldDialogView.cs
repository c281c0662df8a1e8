/*
 * Binds the text dialog's elements to its view model. The field starts with the current value,
 * takes focus with the cursor at the end, and reports each edit to SetValue. The confirm button
 * shows its caption and calls Confirm.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Dialogs.TextInputDialog
{
	public class TextFieldDialogView : View<TextFieldDialogViewModel>
	{
		private Label _descriptionLabel;
		private TextField _textField;
		private Button _confirmButton;

		protected override void Initialize()
		{
			_descriptionLabel = TemplateRoot.Q<Label>(name: "description");
			_textField = TemplateRoot.Q<TextField>(name: "text-field");
			_confirmButton = TemplateRoot.Q<Button>(name: "confirm-button");
		}

		public override IDisposable Bind(TextFieldDialogViewModel viewModel)
		{
			_descriptionLabel.text = viewModel.Description;

			_textField.value = viewModel.Value;
			_textField.FocusAndSetCursorToEnd();
			_textField.Bind(viewModel.SetValue).AddTo(this);

			_confirmButton.text = viewModel.ConfirmCaption;
			_confirmButton.Bind(viewModel.Confirm).AddTo(this);
			// The button's enabled state follows ValueValid, which starts as false.
			_confirmButton.BindEnabled(viewModel.ValueValid).AddTo(this);

			return this;
		}
	}
}
