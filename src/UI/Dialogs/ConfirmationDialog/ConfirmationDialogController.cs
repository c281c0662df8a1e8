/*
 * Drives one confirmation dialog. Open stores the data, plays the generic error sound and creates
 * the UI element. OnUiElementCreated then binds the view to a view model with DestroyController as
 * its close action. Close is the way out from outside the dialog, used by the factory on Escape.
 * ConfirmationDialogData turns Confirm or Cancel into a status on the caller's subject.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.UI.Dialogs.ConfirmationDialog
{
	public class ConfirmationDialogController : Controller
	{
		private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(ConfirmationDialogController));

		private ConfirmationDialogData? _data;

		public void Open(ConfirmationDialogData data)
		{
			Logger.LogInfo($"Opened confirmation dialog with description: {data.Description}");

			// Must be set before the UI element is created, since OnUiElementCreated and Close
			// both read it.
			_data = data;
			FabricEventManager.PostEvent(FabricEventName.GUI_Error_Generic);
			CreateUiElementInstance();
		}

		protected override void OnUiElementCreated()
		{
			Root.As<ConfirmationDialogView>()
				.Bind(new ConfirmationDialogViewModel(_data, DestroyController))
				.AddTo(this);

			Root.BringToFront();
		}

		/// <summary>
		/// Reports Canceled first, so the caller's subscription runs before destruction. The
		/// destruction then makes the factory drop this controller from its open list.
		/// </summary>
		public void Close()
		{
			Logger.LogInfo($"Closed confirmation dialog");

			_data.Cancel();

			DestroyController();
		}

		private void DestroyController()
		{
			DestroyUiElementInstance();
			Destroy(gameObject);
		}
	}

	public class ConfirmationDialogData
	{
		private readonly ISubject<ConfirmationDialogStatus> _statusSubject;

		public ConfirmationDialogData(ISubject<ConfirmationDialogStatus> statusSubject, string description, string confirmCaption, string cancelCaption)
		{
			_statusSubject = statusSubject;

			Description = description;
			ConfirmCaption = confirmCaption;
			CancelCaption = cancelCaption;
		}

		public void Confirm() => _statusSubject.OnNext(ConfirmationDialogStatus.Confirmed);
		public void Cancel() => _statusSubject.OnNext(ConfirmationDialogStatus.Canceled);

		public string Description { get; }
		public string ConfirmCaption { get; }
		public string CancelCaption { get; }
	}
}
