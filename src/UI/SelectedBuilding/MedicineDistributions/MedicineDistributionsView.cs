/*
 * Binds the medicine distributions panel and hides it for buildings that are not ritual buildings.
 * Otherwise the red, yellow and green child elements are each treated as a
 * MedicineDistributionView and bound to a new row view model for their consumption type. The
 * header gets a tooltip, and the three caption labels get texts set once at bind time.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.Rituals;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.MedicineDistributions
{
    public class MedicineDistributionsView : View<MedicineDistributionsViewModel>
    {
        [Q("medicine-distributions-header")] private VisualElement _header;
        [Q("medicine-distribution-red")] private VisualElement _red;
        [Q("medicine-distribution-yellow")] private VisualElement _yellow;
        [Q("medicine-distribution-green")] private VisualElement _green;
        [Q("ratio-ritual-header.caption")] private Label _forTheRitualLabel;
        [Q("ratio-consumption-header.caption")] private Label _dailyConsumptionLabel;
        [Q("medicine-distributions-description")] private Label _distributionsDescriptionLabel;

        public override IDisposable Bind(MedicineDistributionsViewModel viewModel)
        {
            TemplateRoot.SetDisplay(viewModel.HasMedicineDistribution);
            if (viewModel.HasMedicineDistribution)
            {
                // Each row's Bind result is registered on this view with AddTo, alongside the
                // panel's own subscriptions.
                _red.As<MedicineDistributionView>().Bind(viewModel.GetViewModel(MedicineConsumptionType.Red))
                    .AddTo(this);
                _yellow.As<MedicineDistributionView>().Bind(viewModel.GetViewModel(MedicineConsumptionType.Yellow))
                    .AddTo(this);
                _green.As<MedicineDistributionView>().Bind(viewModel.GetViewModel(MedicineConsumptionType.Green))
                    .AddTo(this);
                _header.BindTooltip(viewModel.DistributionShamanDescriptionLabel, false);

                // Plain text assignments, so these captions keep the language active at bind time
                // until Bind runs again.
                _forTheRitualLabel.text = viewModel.ForTheRitualLabel;
                _dailyConsumptionLabel.text = viewModel.DailyConsumptionLabel;
                _distributionsDescriptionLabel.text = viewModel.DistributionDescriptionLabel;
            }

            return this;
        }
    }
}
