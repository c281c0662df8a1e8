using System;

namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    /// <summary>
    /// Resources that agents take away: a harvester marks some of them, then takes the ones it marked.
    /// </summary>
    public interface IHarvestableResources
    {
        int Count { get; }

        IObservable<GrowingResourceCountChangedResult> OnCountChangedAsObservable();
    }
}
