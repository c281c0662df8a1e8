/*
 * Tracks the selected enum tab and whether tabs should show at all. Initialize must run first: it
 * sets ShowTabs to true only when the building is a TBType (false for null) and seeds the
 * selection, which ShowTab then changes and ActiveTab publishes.
 */
using System;
using RALVALOR.Core.Models.Buildings;
using UniRx;

namespace RALVALOR.Game.UI.Tabs
{
    public class TabSubController<TBType, TTab>
        where TTab : Enum
    {
        private readonly IReactiveProperty<TTab> _activeTab = new ReactiveProperty<TTab>();

        public void Initialize(IBuilding building, TTab initialTab)
        {
            ShowTabs = building is TBType;
            _activeTab.Value = initialTab;
        }

        public void ShowTab(TTab tab)
        {
            _activeTab.Value = tab;
        }

        public bool IsActive(TTab tab)
        {
            return Equals(_activeTab.Value, tab);
        }

        public IObservable<TTab> ActiveTab => _activeTab;

        public bool ShowTabs { get; private set; }
    }
}
