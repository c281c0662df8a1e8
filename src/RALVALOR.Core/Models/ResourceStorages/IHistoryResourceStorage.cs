using System;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// A store that remembers what came into it on the last day.
    /// </summary>
    public interface IHistoryResourceStorage
    {
        /// <summary>
        /// The amount of the type added on the last full day.
        /// </summary>
        float DailyProduction(ResourceType type);

        /// <summary>
        /// The amount of the type now, then each new amount.
        /// </summary>
        IObservable<float> OnChangedAsObservable(ResourceType type);
    }
}
