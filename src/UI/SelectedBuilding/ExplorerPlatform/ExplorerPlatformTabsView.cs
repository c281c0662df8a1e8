/*
 * Shows or hides the explorer platform's tab strip. When it is shown, this view wires the journey
 * and main tab buttons and their content panels to the tab view model. Each button switches tabs
 * on click and carries the active class while its tab is selected. Each content panel is displayed
 * only while its tab is active. Whether the tabs appear is read once when Bind runs and is not
 * observed afterwards.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.ExplorerPlatform
{
    public class ExplorerPlatformTabsView : View<ExplorerPlatformTabsViewModel>
    {
        [Q("journey-container")]
        private VisualElement _journeyContainer;

        [Q("main")]
        private VisualElement _main;

        [Q("explorer-platform-tabs")]
        private VisualElement _tabs;

        [Q("explorer-platform-tabs.journey-button")]
        private Button _journeyButton;

        [Q("explorer-platform-tabs.main-button")]
        private Button _mainButton;

        public override IDisposable Bind(ExplorerPlatformTabsViewModel viewModel)
        {
            // When tabs are off, no button or panel is bound, so the journey container and main
            // panel keep whatever display they already have.
            if (viewModel.TabsVisible)
            {
                _tabs.SetDisplay(true);
                // Each binding is registered with this view through AddTo, and the view itself is
                // what Bind returns.
                _journeyButton.Bind(() => viewModel.ShowTab(ExplorerPlatformTab.Journey))
                    .AddTo(this);
                _journeyButton.BindClass(viewModel.GetActiveClassName(ExplorerPlatformTab.Journey))
                    .AddTo(this);
                _journeyContainer.BindDisplay(viewModel.GetTabContentVisible(ExplorerPlatformTab.Journey))
                    .AddTo(this);

                _mainButton.Bind(() => viewModel.ShowTab(ExplorerPlatformTab.Main))
                    .AddTo(this);
                _mainButton.BindClass(viewModel.GetActiveClassName(ExplorerPlatformTab.Main))
                    .AddTo(this);

                _main.BindDisplay(viewModel.GetTabContentVisible(ExplorerPlatformTab.Main))
                    .AddTo(this);
            }
            else
            {
                _tabs.SetDisplay(false);
            }

            return this;
        }
    }
}
