/*
 * Exposes the dialog data's texts to the view and runs the confirm step. It plays the close sound,
 * pushes the confirmation to the caller's subject and then calls the close action. Because the
 * result is reported before closing, subscribers see it while the dialog still exists.
 */
using System;
using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Game.UI.Dialogs.AcknowledgeDialog
{
	public class AcknowledgeDialogViewModel
	{
		private readonly AcknowledgeDialogData _data;
		private readonly Action _closeWindowAction;

		public AcknowledgeDialogViewModel(AcknowledgeDialogData data, Action closeWindowAction)
		{
			_data = data;
			_closeWindowAction = closeWindowAction;
		}

		public string Description => _data.Description;

		public string ConfirmCaption => _data.ConfirmCaption;

		public void Confirm()
		{
			FabricEventManager.PostEvent(FabricEventName.GUI_Error_Generic_Close);

			_data.Confirm();
			_closeWindowAction.Invoke();
		}
	}
}
