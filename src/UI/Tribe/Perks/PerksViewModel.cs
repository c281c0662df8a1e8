/*
 * Supplies perk icon view models for two columns, split by position in one combined list. The list
 * is rebuilt whenever the consumed amount of any main-quadrant medicine distribution changes or
 * the perk service reports changes. Medicine icons come first, followed by the tribe's perks
 * grouped by type, and entries alternate between the columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.Perks;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Icons.Perks;
using UniRx;

namespace RALVALOR.Game.UI.Tribe.Perks
{
    public class PerksViewModel
    {
        private readonly IPerkService _perkService;
        private readonly IMedicineDistributionService _medicineDistributionService;

        public PerksViewModel(IPerkService perkService, IMedicineDistributionService medicineDistributionService)
        {
            _perkService = perkService;
            _medicineDistributionService = medicineDistributionService;
        }

        /// <summary>
        /// Even indexes go left and odd indexes go right, so entries 0, 2 and 4 fill the left
        /// column and 1 and 3 fill the right. Each column runs GetViewModels separately and builds
        /// its own instances.
        /// </summary>
        public IObservable<IEnumerable<IPerkIconViewModel>> PerksLeft => OnChanged.Select(_ => GetViewModels().Where((_, index) => index % 2 == 0));

        public IObservable<IEnumerable<IPerkIconViewModel>> PerksRight => OnChanged.Select(_ => GetViewModels().Where((_, index) => index % 2 == 1));

        private IEnumerable<IPerkIconViewModel> GetViewModels()
        {
            foreach (MedicineConsumptionType type in Enums.GetValues<MedicineConsumptionType>())
            {
                IMedicineDistribution medicineDistribution = _medicineDistributionService.GetDistributions(QuadrantIdRegister.Main).GetDistribution(type);
                // A consumption type gets an icon only when its distribution is enabled and has a
                // positive consumed amount this period.
                if (medicineDistribution.Enabled && medicineDistribution.ConsumedAmountInCurrentPeriod > 0f)
                {
                    yield return new MedicineDistributionIconViewModel(medicineDistribution);
                }
            }
            
            foreach (IPerk perk in _perkService.FindAllForTribe().GroupByType())
            {
                yield return new PerkIconViewModel(perk);
            }
        }

        /// <summary>
        /// Merges one consumed-amount stream per consumption type with the perk change stream,
        /// reduced to Unit because subscribers only need the signal to rebuild.
        /// </summary>
        private IObservable<Unit> OnChanged => Observable.Merge(
            Enums.GetValues<MedicineConsumptionType>()
                .Select(type => _medicineDistributionService.GetDistributions(QuadrantIdRegister.Main).GetDistribution(type).OnConsumedAmountInCurrentPeriodChangedAsObservable().Select(_ => Unit.Default))
                .Concat(new[]
                {
                    _perkService.OnChangesAsObservable().Select(_ => Unit.Default)
                })
        );
    }
}
