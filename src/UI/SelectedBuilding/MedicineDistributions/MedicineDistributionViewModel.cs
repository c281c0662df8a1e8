/*
 * Presents one medicine distribution, the ratio split between ritual and consumption, as labels, a
 * slider value and a tooltip, all recomputed on each change signal from the distribution. The
 * slider shows the consumption share, so ChangeRatio turns a slider position back into the ritual
 * ratio.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.SelectedBuilding.MedicineDistributions
{
    public class MedicineDistributionViewModel
    {
        private static readonly LocaKey DistributionDescriptionLocaKey =
            new LocaKey(TableReferenceId.Tooltip, "medicineDistribution.description");

        private static readonly LocaKey ComingSoonLocaKey =
            new LocaKey(TableReferenceId.VeryCommon, "comingSoon");

        private readonly IMedicineDistribution _medicineEffect;

        public MedicineDistributionViewModel(IMedicineDistribution medicineEffect)
        {
            _medicineEffect = medicineEffect;
        }

        public bool IsEnabled => _medicineEffect.Enabled;

        /// <summary>
        /// A disabled distribution shows only the coming-soon text. Otherwise the tooltip is
        /// formatted from the resource name, the effect description, both shares as whole
        /// percentages, the duration and the localized effect.
        /// </summary>
        public IObservable<Func<string>> Description =>
            _medicineEffect.OnChangedAsObservable().Select(m => (Func<string>) (() =>
            {
                if (!IsEnabled)
                {
                    return ComingSoonLocaKey.Localize().ToWhite();
                }

                var resourceLabel = _medicineEffect.Definition.Type.ToMedicineType().ToResourceType()
                    .ToNameLocaKey().Localize();

                return DistributionDescriptionLocaKey.Format(
                    (
                        resourceLabel,
                        _medicineEffect.Definition.Type.ToConsumptionEffectDescriptionLocaKey().Localize(),
                        _medicineEffect.StorageForRitualRatio.ToString("0%"),
                        (1f - _medicineEffect.StorageForRitualRatio).ToString("0%"),
                        Mathf.Ceil(_medicineEffect.ConsumptionLastsInTicks / 20f),
                        m.LocalizeEffect()
                    ));
            }));

        public IObservable<string> StorageForRitualRatioLabel =>
            _medicineEffect.OnChangedAsObservable().Select(e =>
                $"{100f * e.StorageForRitualRatio:0}");

        public IObservable<string> StorageForConsumptionLabel =>
            _medicineEffect.OnChangedAsObservable().Select(e =>
                $"{100f - e.StorageForRitualRatio * 100f:0}");

        /// <summary>
        /// A ritual ratio of 0.3 puts the slider at (1 - 0.3) * 100 = 70, the consumption share.
        /// The int cast truncates, so 0.333 gives 66.
        /// </summary>
        public IObservable<int> RatioSlideValue => _medicineEffect.OnChangedAsObservable()
            .Select(e => (int) ((1f - e.StorageForRitualRatio) * RatioSliderHighValue));

        public int RatioSliderHighValue => 100;
        public float RatioSliderPageSize => 25f;

        public void ChangeRatio(int value)
        {
            // This is the inverse of RatioSlideValue: 70 gives 1 - 70 / 100 = 0.3. Without the
            // float cast, integer division would turn every value below 100 into a ratio of 1.
            _medicineEffect.StorageForRitualRatio = 1f - value / (float) RatioSliderHighValue;
        }
    }
}
