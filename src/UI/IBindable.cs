/*
 * Binds a view model and returns an IDisposable for that binding.
 */
using System;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI {
    public interface IBindable<in TViewModel> {
        IDisposable Bind(TViewModel viewModel);
    }
}
