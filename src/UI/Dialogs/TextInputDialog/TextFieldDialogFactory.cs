/*
 * Opens a text input dialog and returns a fresh subject that emits the entered text on confirm.
 * The subject and the initial value go into the dialog data, and a resolved controller is opened
 * with that data.
 */
using System;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.Dialogs.TextInputDialog
{
	public class TextFieldDialogFactory : ITextFieldDialogFactory
	{
		private readonly DiContainer _container;

		[Inject]
		public TextFieldDialogFactory(DiContainer container)
		{
			_container = container;
		}

		public IObservable<string> Open(string description, string initialValue, string confirmCaption)
		{
			var subject = new Subject<string>();

			var controller = _container.Resolve<TextFieldDialogController>();
			var data = new TextFieldDialogData(subject, description, initialValue, confirmCaption);

			controller.Open(data);

			return subject;
		}
	}
}
