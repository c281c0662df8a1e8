/*
 * Opens a text input dialog. Open stores the data, plays the generic error sound and creates the
 * UI element. OnUiElementCreated then binds the view to a view model built from that data, with
 * DestroyController as the close action. TextFieldDialogData holds the text being edited, starting
 * at the initial value, and Confirm pushes the current text to the caller's subject.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.UI.Dialogs.TextInputDialog
{
	public class TextFieldDialogController : Controller
	{
		private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(TextFieldDialogController));

		private TextFieldDialogData? _data;

		public void Open(TextFieldDialogData data)
		{
			Logger.LogInfo($"Opened text field dialog with description: {data.Description}");

			_data = data;
			FabricEventManager.PostEvent(FabricEventName.GUI_Error_Generic);
			CreateUiElementInstance();
		}

		protected override void OnUiElementCreated()
		{
			Root.As<TextFieldDialogView>()
				.Bind(new TextFieldDialogViewModel(_data, DestroyController))
				.AddTo(this);

			Root.BringToFront();
		}

		private void DestroyController()
		{
			DestroyUiElementInstance();
			Destroy(gameObject);
		}
	}

	public class TextFieldDialogData
	{
		private readonly ISubject<string> _statusSubject;

		public TextFieldDialogData(ISubject<string> statusSubject, string description, string initialValue, string confirmCaption)
		{
			_statusSubject = statusSubject;
			Value = initialValue;

			Description = description;
			ConfirmCaption = confirmCaption;
		}

		public void Confirm() => _statusSubject.OnNext(Value);

		/// <summary>
		/// Written by the view model on each edit, so Confirm sends whatever was typed last.
		/// </summary>
		public string Value { get; set; }
		public string Description { get; }
		public string ConfirmCaption { get; }
	}
}
