/*
 * Extension methods that fill a UI Toolkit container with one view per view model and return an
 * IDisposable that ends the binding. Reactive collections and observable sequences are handed to
 * binder objects that build and run the binding, while a plain sequence is rendered once, right
 * away. The caller must keep and later dispose the returned value, which [MustUseReturnValue] lets
 * analysers enforce.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using RALVALOR.Game.UI;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit.Extensions {
    public static class UiToolkitCollectionBindingExtensions {
        [MustUseReturnValue]
        public static IDisposable Bind<TViewModel>(this VisualElement container, IReadOnlyReactiveCollection<TViewModel> data, Func<IView<TViewModel>> viewFactory) {
            return new ReactiveCollectionBinder<TViewModel>(container, data, viewFactory).Bind();
        }

        [MustUseReturnValue]
        public static IDisposable Bind<TViewModel>(this VisualElement container, IObservable<IEnumerable<TViewModel>> data, Func<TViewModel, IView<TViewModel>> viewFactory) {
            return new ObservableEnumerableCollectionBinder<TViewModel>(container, data, viewFactory).Bind();
        }

        [MustUseReturnValue]
        public static IDisposable Bind<TViewModel>(this VisualElement container, IObservable<IEnumerable<TViewModel>> data, Func<IView<TViewModel>> viewFactory) {
            // Wraps the parameterless factory in a lambda that ignores its view model argument, so
            // this call uses the overload above.
            return container.Bind(data, _ => viewFactory());
        }

        [MustUseReturnValue]
        public static IDisposable Bind<TViewModel>(this VisualElement container, IEnumerable<TViewModel> viewModels, Func<IView<TViewModel>> viewFactory) {
            var disposable = new CompositeDisposable();

            // Existing children are removed first, so calling this again replaces the views
            // instead of adding more; an empty sequence leaves the container empty.
            container.Clear();
            foreach (var viewModel in viewModels) {
                var view = viewFactory();
                // Each view's binding is gathered here, so disposing the result ends every binding
                // made in this call, while the views themselves stay in the container.
                view.Bind(viewModel).AddTo(disposable);
                container.Add(view);
            }

            return disposable;
        }
    }
}
