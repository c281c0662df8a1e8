/*
 * Holds the text dialog's state for the view. SetValue copies each edit into the data and
 * recomputes validity. Confirm plays the close sound, sends the data's value to the caller and
 * then closes.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using UniRx;

namespace RALVALOR.Game.UI.Dialogs.TextInputDialog
{
	public class TextFieldDialogViewModel
	{
		private readonly TextFieldDialogData _data;
		private readonly Action _closeWindowAction;

		private readonly BoolReactiveProperty _valueValid = new BoolReactiveProperty(false);

		public TextFieldDialogViewModel(TextFieldDialogData data, Action closeWindowAction)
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

		public IObservable<bool> ValueValid => _valueValid;

		public void SetValue(string value)
		{
			_data.Value = value;
			// Valid means the text has at least one non-whitespace character: "  " gives false and
			// " a " gives true.
			_valueValid.Value = !string.IsNullOrWhiteSpace(value);
		}

		public string Value => _data.Value;
	}
}
