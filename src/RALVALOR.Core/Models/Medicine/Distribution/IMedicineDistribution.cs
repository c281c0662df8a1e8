using System;
using RALVALOR.Core.Models.Medicine.Effects;

namespace RALVALOR.Core.Models.Medicine.Distribution
{
    /// <summary>
    /// How a quadrant's stock of a medicine is shared between the rituals and the tribe's consumption.
    /// </summary>
    public interface IMedicineDistribution
    {
        MedicineEffectDefinition Definition { get; }

        bool Enabled { get; }

        /// <summary>
        /// The fraction of the stock kept for the rituals; the rest may be consumed.
        /// </summary>
        float StorageForRitualRatio { get; set; }

        float ConsumptionLastsInTicks { get; }

        float ConsumedAmountInCurrentPeriod { get; }

        /// <summary>
        /// This, now and after each change.
        /// </summary>
        IObservable<IMedicineDistribution> OnChangedAsObservable();

        IObservable<float> OnConsumedAmountInCurrentPeriodChangedAsObservable();
    }
}
