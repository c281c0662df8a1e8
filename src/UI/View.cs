/*
 * Base for views bound to a view model. Setting TemplateRoot runs Initialize, so subclasses can
 * look up their elements before Bind. Subscriptions added to the view are released together by
 * Dispose, which leaves the view reusable.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI
{
	public abstract class View<T> : IView<T>
	{
		[CanBeNull]
		private CompositeDisposable _disposables;
		
		public VisualElement TemplateRoot
		{
			get => _templateRoot;
			set
			{
				_templateRoot = value;
				Initialize();
			}
		}

		public void AddDisposable(IDisposable disposable)
		{
			// The composite is created lazily. It is recreated after Dispose, so the same view can
			// be bound again.
			_disposables ??= new CompositeDisposable();
			_disposables.Add(disposable);
		}

		protected virtual void Initialize()
		{
		}

		public void Dispose()
		{
			_disposables?.Dispose();
			_disposables = null;
		}

		[MustUseReturnValue]
		public abstract IDisposable Bind(T viewModel);

		private VisualElement _templateRoot;
	}
}
