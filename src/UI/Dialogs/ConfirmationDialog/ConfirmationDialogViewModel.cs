/*
 * Exposes the confirmation dialog's texts and turns a button press into a result. Each action
 * plays its own sound, pushes Confirmed or Canceled to the caller's subject through the data, and
 * then runs the close action that removes the dialog.
 */
using System;
using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Game.UI.Dialogs.ConfirmationDialog
{
	public class ConfirmationDialogViewModel
	{
		private readonly ConfirmationDialogData _data;
		private readonly Action _closeWindowAction;

		public ConfirmationDialogViewModel(ConfirmationDialogData data, Action closeWindowAction)
		{
			_data = data;
			_closeWindowAction = closeWindowAction;
		}

		public string Description => _data.Description;

		public string ConfirmCaption => _data.ConfirmCaption;

		public string CancelCaption => _data.CancelCaption;

		public void Confirm()
		{
			FabricEventManager.PostEvent(FabricEventName.GUI_Error_Generic_Close);

			_data.Confirm();
			_closeWindowAction.Invoke();
		}

		public void Cancel()
		{
			FabricEventManager.PostEvent(FabricEventName.GUI_Cancel_Menu_Exit);

			_data.Cancel();
			_closeWindowAction.Invoke();
		}
	}
}
