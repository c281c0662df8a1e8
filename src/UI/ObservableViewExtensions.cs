using System;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI
{
	public static class ObservableViewExtensions
	{
		/// <summary>
		/// Binds the view to every view model the observable sends, unbinding it from the one before.
		/// </summary>
		public static IDisposable Bind<TViewModel>(this IView<TViewModel> view, IObservable<TViewModel> viewModels)
		{
			IDisposable binding = null;

			var subscription = viewModels
				.SmartObserveOnMainThread()
				.Subscribe(viewModel =>
				{
					// The previous binding is disposed before the next bind, so the view never
					// holds two view models at once.
					binding?.Dispose();
					binding = view.Bind(viewModel);
				});

			// Disposing stops new view models first and then releases the current binding.
			return Disposable.Create(() =>
			{
				subscription.Dispose();
				binding?.Dispose();
			});
		}
	}
}
