/*
 * Binds the acknowledge dialog's elements to a view model: the label shows the description, and
 * the button shows the caption and calls Confirm when clicked. The button binding is tied to the
 * view, which Bind returns as the disposable.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Dialogs.AcknowledgeDialog
{
	public class AcknowledgeDialogView : View<AcknowledgeDialogViewModel>
	{
		[Q("description")] private Label _descriptionLabel = null!;
		[Q("confirm-button")] private Button _confirmButton = null!;

		public override IDisposable Bind(AcknowledgeDialogViewModel viewModel)
		{
			_descriptionLabel.text = viewModel.Description;

			_confirmButton.text = viewModel.ConfirmCaption;
			_confirmButton.Bind(viewModel.Confirm).AddTo(this);

			return this;
		}
	}
}
