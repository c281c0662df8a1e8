/*
 * Keeps a VisualElement's children in step with an observable stream of view-model lists. Bind
 * subscribes on the main thread. Each emitted list disposes the previous items' bindings and
 * clears the container, then creates, binds and adds one view per model. Disposing the result of
 * Bind ends the subscription and the current item bindings.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit
{
	public class ObservableEnumerableCollectionBinder<TViewModel>
	{
		private readonly VisualElement _container;
		private readonly IObservable<IEnumerable<TViewModel>> _data;
		private readonly Func<TViewModel, IView<TViewModel>> _viewFactory;
		private readonly CompositeDisposable _itemDisposables;

		public ObservableEnumerableCollectionBinder(
			VisualElement container,
			IObservable<IEnumerable<TViewModel>> data,
			Func<TViewModel, IView<TViewModel>> viewFactory)
		{
			_viewFactory = viewFactory;
			_data = data;
			_container = container;
			_itemDisposables = new CompositeDisposable();
		}

		public IDisposable Bind()
		{
			var disposable = new CompositeDisposable();

			disposable.Add(_itemDisposables);

			_data
				.SmartObserveOnMainThread()
				.Subscribe(ReplaceViews)
				.AddTo(disposable);

			return disposable;
		}

		private void ReplaceViews(IEnumerable<TViewModel> viewModels)
		{
			// Clear disposes the old bindings but leaves the composite usable for the new ones,
			// which Dispose would not.
			_itemDisposables.Clear();
			_container.Clear();

			foreach (var viewModel in viewModels)
			{
				var view = _viewFactory(viewModel);
				_itemDisposables.Add(view.Bind(viewModel));
				_container.Add(view.TemplateRoot);
			}
		}
	}
}
