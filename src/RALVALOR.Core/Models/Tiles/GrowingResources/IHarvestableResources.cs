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
        /// Whether some of them are not marked by a harvester yet.
        /// </summary>
        bool HasAnyResourceToHarvest { get; }

        /// <summary>
        /// Marks up to the given number of the unmarked ones for the harvester.
        /// </summary>
        void BeginHarvesting(int harvesterId, int count);

        /// <summary>
        /// Takes away the ones the harvester marked.
        /// </summary>
        void EndHarvesting(int harvesterId);

        IObservable<GrowingResourceCountChangedResult> OnCountChangedAsObservable();
    }
}
