/*
 * Supplies the medicine distributions panel with its localized captions, a tooltip text factory
 * for the header, and one MedicineDistributionViewModel per consumption type. Each row view model
 * wraps the distribution that the ritual building returns for that type. Only ritual buildings
 * have the panel.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.Rituals;
using RALVALOR.Core.Util;

namespace RALVALOR.Game.UI.SelectedBuilding.MedicineDistributions
{
    public class MedicineDistributionsViewModel
    {
        private static readonly LocaKey ForTheRitualLabelLocaKey =
            new LocaKey(TableReferenceId.Tooltip, "medicineDistributions.forRitualLabel");

        private static readonly LocaKey DailyConsumptionLabelLocaKey =
            new LocaKey(TableReferenceId.Tooltip, "medicineDistributions.dailyConsumptionLabel");

        private static readonly LocaKey DistributionDescriptionLabelLocaKey =
            new LocaKey(TableReferenceId.Tooltip, "medicineDistributions.descriptionLabel");

        private static readonly LocaKey
            DailyConsumptionShamanDescriptionLabelLocaKey =
                new LocaKey(TableReferenceId.Tooltip,
                    "medicineDistributions.shamanDescriptionLabel");

        private readonly IBuilding _building;

        public MedicineDistributionsViewModel(IBuilding building)
        {
            _building = building;
        }

        public bool HasMedicineDistribution => _building is IRitualBuilding;

        /// <summary>
        /// Both column captions are upper-cased, while the description below keeps its localized
        /// casing.
        /// </summary>
        public string ForTheRitualLabel =>
            ForTheRitualLabelLocaKey.Localize().ToAllcaps();

        public string DailyConsumptionLabel =>
            DailyConsumptionLabelLocaKey.Localize().ToAllcaps();

        public string DistributionDescriptionLabel =>
            DistributionDescriptionLabelLocaKey.Localize();

        /// <summary>
        /// Returned as a factory, so the header tooltip is localized each time it is invoked rather
        /// than once at bind.
        /// </summary>
        public Func<string> DistributionShamanDescriptionLabel =>
            () => DailyConsumptionShamanDescriptionLabelLocaKey.Localize();

        /// <summary>
        /// Because this uses as, it is null for a non-ritual building, and GetViewModel would then
        /// throw. The view calls GetViewModel only after checking HasMedicineDistribution.
        /// </summary>
        private IRitualBuilding RitualBuilding => _building as IRitualBuilding;

        public MedicineDistributionViewModel GetViewModel(MedicineConsumptionType type)
        {
            // A new row view model is created on every call.
            return new MedicineDistributionViewModel(RitualBuilding.MedicineDistributions.GetDistribution(type));
        }
    }
}
