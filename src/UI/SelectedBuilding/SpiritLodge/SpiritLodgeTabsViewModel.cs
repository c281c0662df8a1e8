/*
 * Maps a TabSubController for the SpiritLodge into per-tab observables and a guarded tab switch.
 */
using System;
using JetBrains.Annotations;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Game.UI.Tabs;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.SpiritLodge
{
    [UsedImplicitly]
    public class SpiritLodgeTabsViewModel
    {
        private readonly TabSubController<Core.Models.Buildings.Types.SpiritLodge, SpiritLodgeTab> _subController;

        public SpiritLodgeTabsViewModel(
            TabSubController<Core.Models.Buildings.Types.SpiritLodge, SpiritLodgeTab> subController)
        {
            _subController = subController;
        }

        public bool TabsVisible => _subController.ShowTabs;

        /// <summary>
        /// Built on GetTabContentVisible, so a button's highlight and its panel always change
        /// together. Example: with Ritual active, Ritual gets ("active", true) and the other two
        /// tabs get ("active", false).
        /// </summary>
        public IObservable<Tuple<string, bool>> GetActiveClassName(SpiritLodgeTab activeTab)
        {
            return GetTabContentVisible(activeTab).Select(visible => Tuple.Create("active", visible));
        }

        public IObservable<bool> GetTabContentVisible(SpiritLodgeTab activeTab)
        {
            return _subController.ActiveTab.Select(tab => tab == activeTab);
        }


        /// <summary>
        /// Plays the sound and switches only when the tab is not already active, so repeated clicks
        /// stay silent.
        /// </summary>
        public void ShowTab(SpiritLodgeTab tab)
        {
            if (_subController.IsActive(tab) == false)
            {
                FabricEventManager.PostEvent(FabricEventName.PlayMenuTabClick);
                _subController.ShowTab(tab);
            }
        }
    }
}
