/*
 * Bindable that can also rebind to another view model.
 */
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI {
    public interface IRebindable<in TViewModel> : IBindable<TViewModel> {
        void Rebind(TViewModel viewModel);
    }
}
