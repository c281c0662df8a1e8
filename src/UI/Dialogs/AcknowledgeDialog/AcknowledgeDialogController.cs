/*
 * Opens a dialog whose only action is confirm. Open stores the data, plays the generic error sound
 * and creates the UI element. OnUiElementCreated then binds the view to a view model built from
 * that stored data and brings the dialog to the front. The view model receives DestroyController
 * as its close action, so confirming removes both the UI element and this game object.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.UI.Dialogs.AcknowledgeDialog
{
	public class AcknowledgeDialogController : Controller
	{
		private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(AcknowledgeDialogController));

		private AcknowledgeDialogData? _data;

		public void Open(AcknowledgeDialogData data)
		{
			Logger.LogInfo($"Opened acknowledge dialog with description: {data.Description}");

			// Must be set before the UI element is created, because OnUiElementCreated reads it to
			// build the view model.
			_data = data;
			FabricEventManager.PostEvent(FabricEventName.GUI_Error_Generic);
			CreateUiElementInstance();
		}

		protected override void OnUiElementCreated()
		{
			Root.As<AcknowledgeDialogView>()
				.Bind(new AcknowledgeDialogViewModel(_data, DestroyController))
				.AddTo(this);

			Root.BringToFront();
		}

		private void DestroyController()
		{
			DestroyUiElementInstance();
			Destroy(gameObject);
		}
	}

	public class AcknowledgeDialogData
	{
		private readonly ISubject<Unit> _statusSubject;

		public AcknowledgeDialogData(ISubject<Unit> statusSubject, string description, string confirmCaption)
		{
			_statusSubject = statusSubject;

			Description = description;
			ConfirmCaption = confirmCaption;
		}

		public void Confirm() => _statusSubject.OnNext(Unit.Default);

		public string Description { get; }
		public string ConfirmCaption { get; }
	}
}
