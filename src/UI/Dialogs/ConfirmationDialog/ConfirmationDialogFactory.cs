/*
 * Opens confirmation dialogs and tracks the ones still open so that Escape can close the newest.
 * Open resolves a controller, gives it data wrapping a fresh subject, and records the controller
 * and its open time in two parallel lists. When a controller is destroyed, its entry is removed
 * from both lists at the same index. HandleEscape cancels the last dialog opened, and CreationTime
 * reports that dialog's open time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Util.Logging;
using UniRx;
using Zenject;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.UI.Dialogs.ConfirmationDialog
{
	public class ConfirmationDialogFactory : IConfirmationDialogFactory, IEscapeKeyHandlingController, IDisposable
	{
		private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(ConfirmationDialogFactory));

		private readonly DiContainer _container;

		private readonly IList<ConfirmationDialogController> _confirmationDialogInstances = new List<ConfirmationDialogController>();
		/// <summary>
		/// Parallel to the instance list: index i holds the realtimeSinceStartup at which instance
		/// i was opened. Both lists are added to and removed from together.
		/// </summary>
		private readonly IList<float> _confirmationDialogInstanceCreationTimes = new List<float>();

		private readonly CompositeDisposable _disposables = new CompositeDisposable();

		[Inject]
		public ConfirmationDialogFactory(DiContainer container)
		{
			_container = container;
		}

		public void Dispose() => _disposables.Dispose();

		public IObservable<ConfirmationDialogStatus> Open(string description, string confirmCaption, string cancelCaption)
		{
			var subject = new Subject<ConfirmationDialogStatus>();

			var controller = _container.Resolve<ConfirmationDialogController>();
			var data = new ConfirmationDialogData(subject, description, confirmCaption, cancelCaption);

			controller.Open(data);

			_confirmationDialogInstances.Add(controller);
			_confirmationDialogInstanceCreationTimes.Add(UnityEngine.Time.realtimeSinceStartup);

			controller.OnDestroyedAsObservable().First().Subscribe(instance =>
			{
				// Finds the destroyed controller's position so the matching time entry is removed
				// at the same index.
				int instanceIndex = _confirmationDialogInstances.IndexOf(instance);
				if (instanceIndex < 0)
				{
					return;
				}

				_confirmationDialogInstances.RemoveAt(instanceIndex);
				_confirmationDialogInstanceCreationTimes.RemoveAt(instanceIndex);
			}).AddTo(_disposables);

			subject.Subscribe(status => { Logger.LogInfo($"Confirmation dialog status: {status}"); }).AddTo(_disposables);

			return subject;
		}

		public bool CanHandleEscape => _confirmationDialogInstances.Count > 0;

		public void HandleEscape()
		{
			// Last is the most recently opened dialog still open. Close cancels it, and its
			// destruction removes it from both lists.
			_confirmationDialogInstances.Last().Close();
		}

		public float CreationTime
		{
			get => _confirmationDialogInstanceCreationTimes.Last();
			set { }
		}
	}
}
