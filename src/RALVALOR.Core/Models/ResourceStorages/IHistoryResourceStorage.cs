using System;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// A store that remembers what the buildings produced into it on the last day.
    /// </summary>
    public interface IHistoryResourceStorage
    {
        /// <summary>
        /// The amount of the type the buildings produced on the last full day.
        /// </summary>
        float DailyProduction(ResourceType type);

        /// <summary>
        /// The amount of the type now, then each new amount.
        /// </summary>
        IObservable<float> OnChangedAsObservable(ResourceType type);
    }
}
