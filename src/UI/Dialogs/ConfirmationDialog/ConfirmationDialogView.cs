/*
 * Binds the confirmation dialog's elements to its view model. The label shows the description, and
 * each button shows its caption and calls Confirm or Cancel when clicked. All bindings are tied to
 * the view, which Bind returns as the disposable.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Dialogs.ConfirmationDialog
{
	public class ConfirmationDialogView : View<ConfirmationDialogViewModel>
	{
		private Label _descriptionLabel;
		private Button _confirmButton;
		private Button _cancelButton;

		/// <summary>
		/// Looks the elements up by name in the template; Bind reads these fields, so they must be
		/// set before it runs.
		/// </summary>
		protected override void Initialize()
		{
			_descriptionLabel = TemplateRoot.Q<Label>(name: "description");
			_confirmButton = TemplateRoot.Q<Button>(name: "confirm-button");
			_cancelButton = TemplateRoot.Q<Button>(name: "cancel-button");
		}

		public override IDisposable Bind(ConfirmationDialogViewModel viewModel)
		{
			_descriptionLabel.text = viewModel.Description;

			_confirmButton.text = viewModel.ConfirmCaption;
			_confirmButton.Bind(viewModel.Confirm).AddTo(this);

			_cancelButton.text = viewModel.CancelCaption;
			_cancelButton.Bind(viewModel.Cancel).AddTo(this);

			return this;
		}
	}
}
