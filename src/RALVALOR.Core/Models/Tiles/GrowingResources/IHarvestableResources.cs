using System;

namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    /// <summary>
    /// Resources that agents take away: a harvester marks some of them, then takes the ones it marked.
    /// </summary>
    public interface IHarvestableResources
    {
        int Count { get; }

        /// <summary>
        /// Whether one is left that no harvester has marked.
        /// </summary>
        bool HasAnyResourceToHarvest { get; }

        /// <summary>
        /// Whether the harvester has marked one.
        /// </summary>
        bool IsBeingHarvestedBy(int harvesterId);

        /// <summary>
        /// The harvester marks so many of those no one has marked.
        /// </summary>
        void BeginHarvesting(int harvesterId, int count);

        /// <summary>
        /// The harvester takes the ones it marked.
        /// </summary>
        void EndHarvesting(int harvesterId);

        IObservable<GrowingResourceCountChangedResult> OnCountChangedAsObservable();
    }
}
