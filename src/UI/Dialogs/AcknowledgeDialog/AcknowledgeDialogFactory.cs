/*
 * Opens an acknowledge dialog and returns a fresh subject that emits when the user confirms. The
 * subject is wrapped in the dialog data, and a controller is resolved from the container and
 * opened with that data.
 */
using System;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.Dialogs.AcknowledgeDialog
{
	public class AcknowledgeDialogFactory : IAcknowledgeDialogFactory
	{
		private readonly DiContainer _container;

		[Inject]
		public AcknowledgeDialogFactory(DiContainer container)
		{
			_container = container;
		}

		public IObservable<Unit> Open(string description, string confirmCaption)
		{
			var subject = new Subject<Unit>();

			var controller = _container.Resolve<AcknowledgeDialogController>();
			var data = new AcknowledgeDialogData(subject, description, confirmCaption);

			controller.Open(data);

			return subject;
		}
	}
}
