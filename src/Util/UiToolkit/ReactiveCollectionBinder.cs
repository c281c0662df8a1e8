/*
 * Keeps a UI Toolkit container's children in step with a reactive collection of view models,
 * creating one view per item through the supplied factory. Bind first rebuilds the container from
 * the current items, then subscribes to add, remove, replace and reset notifications, each routed
 * through SmartObserveOnMainThread before the container is touched. Per-item bindings are held in
 * a list whose positions follow the container's child positions, so each index-based notification
 * acts on both at once.
 */
using System;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit
{
	public class ReactiveCollectionBinder<TViewModel>
	{
		private readonly VisualElement _container;
		private readonly IReadOnlyReactiveCollection<TViewModel> _data;
		private readonly Func<IView<TViewModel>> _viewFactory;
		/// <summary>
		/// Item bindings, ordered like the container's children; Bind adds this object to the
		/// handle it returns, so disposing that handle also disposes these bindings.
		/// </summary>
		private readonly Disposables _itemDisposables;

		public ReactiveCollectionBinder(
			VisualElement container,
			IReadOnlyReactiveCollection<TViewModel> data,
			Func<IView<TViewModel>> viewFactory)
		{
			_viewFactory = viewFactory;
			_data = data;
			_container = container;
			_itemDisposables = new Disposables();
		}

		public IDisposable Bind()
		{
			var disposable = new CompositeDisposable();

			disposable.Add(_itemDisposables);
			// The container is cleared and filled from the current items before any subscription
			// exists, so the change notifications only have to cover later edits.
			InitializeContainer();

			_data.ObserveAdd()
				.SmartObserveOnMainThread()
				.Subscribe(add => { AddView(add.Index, add.Value); })
				.AddTo(disposable);

			_data.ObserveRemove()
				.SmartObserveOnMainThread()
				.Subscribe(remove => { RemoveView(remove.Index); })
				.AddTo(disposable);

			_data.ObserveReplace()
				.SmartObserveOnMainThread()
				.Subscribe(replace =>
				{
					// A replace is a removal followed by an insertion at the same index, so the
					// new view takes the old one's place; replacing item 2 disposes binding 2 and
					// inserts a fresh view and binding at position 2.
					RemoveView(replace.Index);
					AddView(replace.Index, replace.NewValue);
				})
				.AddTo(disposable);

			_data.ObserveReset()
				.SmartObserveOnMainThread()
				.Subscribe(_ =>
				{
					// Bindings are released before the children are cleared, so no removed view
					// keeps its subscription.
					_itemDisposables.Dispose();
					_container.Clear();
				})
				.AddTo(disposable);

			return disposable;
		}

		private void InitializeContainer()
		{
			_container.Clear();

			foreach (var viewModel in _data)
			{
				var view = _viewFactory();
				_itemDisposables.Add(view.Bind(viewModel));
				_container.Add(view.TemplateRoot);
			}
		}

		private void AddView(int index, TViewModel viewModel)
		{
			var view = _viewFactory();
			_itemDisposables.Insert(index, view.Bind(viewModel));
			_container.Add(view);
			_container.Insert(index, view.TemplateRoot);
		}

		private void RemoveView(int index)
		{
			_itemDisposables.DisposeAt(index);
			_container.RemoveAt(index);
		}
	}
}
