/*
 * Gives static entry points for opening the three dialog kinds. Each fills missing captions with
 * localized defaults, plays the generic error sound, forwards to the injected factory and returns
 * that factory's observable. The static methods reach the factories through the instance recorded
 * by Initialize, so Initialize must run before any of them.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Game.UI.Dialogs.AcknowledgeDialog;
using RALVALOR.Game.UI.Dialogs.ConfirmationDialog;
using RALVALOR.Game.UI.Dialogs.TextInputDialog;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.Dialogs
{
	public class UIDialogs : IInitializable
	{
		private static UIDialogs _instance;
		[Inject] private IConfirmationDialogFactory _confirmationDialogFactory = null!;
		[Inject] private ITextFieldDialogFactory _textFieldDialogFactory = null!;
		[Inject] private IAcknowledgeDialogFactory _acknowledgeDialogFactory = null!;

		public void Initialize() => _instance = this;

		public static IObservable<ConfirmationDialogStatus> OpenConfirmationDialog(string description, string? confirmCaption = null, string? cancelCaption = null)
		{
			// Only null is replaced, so an empty caption passed in stays empty.
			confirmCaption ??= LocaKeys.Yes.Localize();
			cancelCaption ??= LocaKeys.No.Localize();

			FabricEventManager.PostEvent(FabricEventName.GUI_Error_Generic);
			return _instance._confirmationDialogFactory.Open(description, confirmCaption, cancelCaption);
		}

		public static IObservable<string> OpenTextFieldDialog(string description, string? initialValue = null, string? confirmCaption = null)
		{
			// A null initial value becomes an empty text field.
			initialValue ??= string.Empty;
			confirmCaption ??= LocaKeys.Confirm.Localize();

			FabricEventManager.PostEvent(FabricEventName.GUI_Error_Generic);
			return _instance._textFieldDialogFactory.Open(description, initialValue, confirmCaption);
		}

		public static IObservable<Unit> OpenAcknowledgeDialog(string description, string? confirmCaption = null)
		{
			confirmCaption ??= LocaKeys.Confirm.Localize();

			FabricEventManager.PostEvent(FabricEventName.GUI_Error_Generic);
			return _instance._acknowledgeDialogFactory.Open(description, confirmCaption);
		}
	}
}
