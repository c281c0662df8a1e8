/*
 * Adapts the explorer platform's tab sub-controller into values the tabs view binds to: a one-time
 * visibility flag, an observable per tab telling whether that tab is active, and a switch command.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Game.UI.Tabs;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.ExplorerPlatform
{
    public class ExplorerPlatformTabsViewModel
    {
        private readonly TabSubController<RALVALOR.Core.Models.Buildings.Types.ExplorerPlatform, ExplorerPlatformTab>
            _subController;

        public ExplorerPlatformTabsViewModel(
            TabSubController<RALVALOR.Core.Models.Buildings.Types.ExplorerPlatform, ExplorerPlatformTab> subController)
        {
            _subController = subController;
        }

        public bool TabsVisible => _subController.ShowTabs;

        /// <summary>
        /// Pairs the fixed class name "active" with the tab's visibility. Selecting Journey yields
        /// ("active", true) for the journey button and ("active", false) for the main button.
        /// </summary>
        public IObservable<Tuple<string, bool>> GetActiveClassName(ExplorerPlatformTab activeTab)
            => GetTabContentVisible(activeTab).Select(visible =>
                Tuple.Create("active", visible));

        public IObservable<bool> GetTabContentVisible(ExplorerPlatformTab activeTab)
            => _subController.ActiveTab.Select(tab => tab == activeTab);

        public void ShowTab(ExplorerPlatformTab tab)
        {
            // Clicking the tab that is already active does not play the switch sound or call the
            // sub-controller again.
            if (!_subController.IsActive(tab))
            {
                FabricEventManager.PostEvent(FabricEventName.TabSwitch, global::Fabric.EventAction.PlaySound);
                _subController.ShowTab(tab);
            }
        }
    }
}
