using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.ResourceStorages;
using UniRx;

namespace RALVALOR.Core.Models.Quadrants
{
    /// <summary>
    /// A part of the map and the tribe's way to an outpost in it: explore it enough, pay the cost to prepare the
    /// setup, send the outpost caravan; the outpost is set up when the caravan arrives.
    /// </summary>
    public interface IQuadrant
    {
        QuadrantId Id { get; }

        QuadrantStatus Status { get; }

        /// <summary>
        /// The share of its tiles that are explored, from 0 to 1.
        /// </summary>
        float ExplorationRate { get; }

        float ExplorationRateToSetupOutpost { get; }

        bool ExplorationRateFulfilled { get; }

        Resources ResourcesForOutpostCaravan { get; }

        int InfluenceToSendOutpostCaravan { get; }

        bool CanSetupForOutpostCaravan { get; }

        bool CanSendOutpostCaravan { get; }

        /// <summary>
        /// The resources of the clusters the tribe has seen a tile of.
        /// </summary>
        IReadOnlyList<ResourceType> DiscoveredResources { get; }

        /// <summary>
        /// The other resources of its clusters.
        /// </summary>
        IReadOnlyList<ResourceType> UndiscoveredResources { get; }

        /// <summary>
        /// The quadrant at once on subscription, then at each change.
        /// </summary>
        IObservable<IQuadrant> OnChangedAsObservable();

        /// <summary>
        /// At once on subscription, then whenever a tile of its resource clusters changes its exploration status.
        /// </summary>
        IObservable<Unit> OnDiscoverableResourceChangedAsObservable();

        /// <summary>
        /// Pays the cost from the home's resources and makes the quadrant ready for the outpost caravan.
        /// </summary>
        void PayCostAndPrepareToSetup();

        void SendOutpostCaravan();

        void Unlock();

        void Destroy();
    }
}
