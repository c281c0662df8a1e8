/*
 * Binds the loading screen: the label text is set once from the view model, while the dots label
 * follows the view model's stream until this view is disposed.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.LoadingScreen
{
    public class LoadingScreenView : View<LoadingScreenViewModel>
    {
        [Q("loading-label")] private Label _loadingLabel;
        [Q("loading-dots")] private Label _loadingDots;

        public override IDisposable Bind(LoadingScreenViewModel viewModel)
        {
            _loadingLabel.text = viewModel.LoadingLabel;
            _loadingDots.Bind(viewModel.LoadingDots).AddTo(this);
            return this;
        }
    }
}
