/*
 * A view bound to a view model of type T; disposing the result unbinds it.
 */
using System;

namespace RALVALOR.Game.UI {
    public interface IView<T> : IView {
        IDisposable Bind(T viewModel);
    }
}
