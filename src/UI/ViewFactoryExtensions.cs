using System;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI {
    public static class ViewFactoryExtensions {
        /// <summary>
        /// Shows every view model with the view the factory has for its key: the view shown already is rebound when the
        /// factory reuses it for the new key, otherwise it is disposed and a new one is created.
        /// </summary>
        public static IDisposable Bind<TKey, TViewModel, TView>(this IViewFactory<TKey, TViewModel, TView> viewFactory,
            IObservable<TViewModel> viewModels, Func<TViewModel, TKey> keySelector)
            where TView : IRebindable<TViewModel> {
            TView currentView = default;
            IDisposable currentBinding = null;

            var subscription = viewModels.SmartObserveOnMainThread().Subscribe(viewModel => {
                var key = keySelector(viewModel);

                // On the first value there is no binding yet, so a view is always created.
                if (currentBinding != null && viewFactory.ReuseExistingView(key)) {
                    var existingView = viewFactory.GetExistingView(key);

                    // A view is only rebound if the factory's existing view for the key is the one
                    // shown now. Otherwise a new view is created for it.
                    if (ReferenceEquals(existingView, currentView)) {
                        existingView.Rebind(viewModel);
                        return;
                    }
                }

                // The old binding is disposed before the new view is created, so two views are
                // never bound at once.
                currentBinding?.Dispose();
                currentView = viewFactory.Create(key);
                currentBinding = currentView.Bind(viewModel);
            });

            // Disposing stops further updates and releases the last binding.
            return Disposable.Create(() => {
                subscription.Dispose();
                currentBinding?.Dispose();
            });
        }
    }
}
