/*
 * Drives the spirit lodge's three tabs: ritual, medicine distributions and main. When tabs are
 * visible, each button gets a click that shows its tab and an "active" class while that tab is
 * selected. Each content panel is displayed only while its tab is selected. The class and the
 * panel both come from the same active-tab stream, so they change together. When tabs are hidden,
 * the tab bar and the ritual panel are hidden and nothing is subscribed.
 */
using System;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.SpiritLodge
{
    public class SpiritLodgeTabsView : View<SpiritLodgeTabsViewModel>
    {
        [Q("main")]
        VisualElement _main;
        [Q("medicine-distributions")]
        VisualElement _medicineDistribution;
        [Q("ritual")]
        VisualElement _ritual;

        [Q("spirit-lodge-tabs")]
        VisualElement _tabs;

        [Q("spirit-lodge-tabs.ritual-button")]
        Button _ritualButton;

        [Q("spirit-lodge-tabs.medicine-distributions-button")]
        Button _medicineDistributionButton;

        [Q("spirit-lodge-tabs.main-button")]
        Button _mainButton;

        public override IDisposable Bind(SpiritLodgeTabsViewModel viewModel)
        {
            if (viewModel.TabsVisible)
            {
                _tabs.SetDisplay(true);

                // Clicking the tab that is already active does nothing, because ShowTab checks for
                // that first.
                _ritualButton
                    .Bind(() => viewModel.ShowTab(SpiritLodgeTab.Ritual))
                    .AddTo(this);
                _ritualButton
                    .BindClass(viewModel.GetActiveClassName(SpiritLodgeTab.Ritual))
                    .AddTo(this);
                _ritual
                    .BindDisplay(viewModel.GetTabContentVisible(SpiritLodgeTab.Ritual))
                    .AddTo(this);

                _medicineDistributionButton
                    .Bind(() => viewModel.ShowTab(SpiritLodgeTab.MedicineDistribution))
                    .AddTo(this);
                _medicineDistributionButton
                    .BindClass(viewModel.GetActiveClassName(SpiritLodgeTab.MedicineDistribution))
                    .AddTo(this);
                _medicineDistribution
                    .BindDisplay(viewModel.GetTabContentVisible(SpiritLodgeTab.MedicineDistribution))
                    .AddTo(this);

                _mainButton
                    .Bind(() => viewModel.ShowTab(SpiritLodgeTab.Main))
                    .AddTo(this);
                _mainButton
                    .BindClass(viewModel.GetActiveClassName(SpiritLodgeTab.Main))
                    .AddTo(this);
                _main
                    .BindDisplay(viewModel.GetTabContentVisible(SpiritLodgeTab.Main))
                    .AddTo(this);
            }
            else
            {
                // Only the bar and the ritual panel are hidden here. The main and medicine panels
                // keep whatever display the template gives them.
                _tabs.SetDisplay(false);
                _ritual.SetDisplay(false);
            }

            return this;
        }
    }
}
