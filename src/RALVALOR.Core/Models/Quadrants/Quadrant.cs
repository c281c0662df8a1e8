/*
 * Models one quadrant's path to an outpost. The quadrant must first be explored up to the
 * balancing threshold. The home account then pays resources and influence to mark it Discovered,
 * after which one outpost caravan may be sent. Unlocking and destruction are set from outside.
 * Status changes, the caravan flag and explicit NotifyChanged calls all push the quadrant to
 * subscribers. Discovered resources are derived live from the clusters in this quadrant, and a
 * cluster counts once any of its tiles is explored or visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.ResourceClusters;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Sectors;
using RALVALOR.Core.Models.Tiles.Exploration;
using UniRx;

namespace RALVALOR.Core.Models.Quadrants
{
    public class Quadrant : IQuadrant
    {
        /// <summary>
        /// A plain subject with no replay; OnChangedAsObservable puts the current quadrant first,
        /// so subscribers always start with a value.
        /// </summary>
        private readonly Subject<IQuadrant> _changed = new();
        private readonly QuadrantsBalancing _balancing;
        private readonly ISectorExplorationService _sectorExplorationService;
        private readonly IResourceClusterService _resourceClusterService;
        private readonly IResourceAccountService _resourceAccountService;
        /// <summary>
        /// Set once a caravan is sent and saved with the quadrant; it blocks a second caravan while
        /// the status stays Discovered.
        /// </summary>
        private bool _outpostCaravanSent;

        public Quadrant(QuadrantId id, QuadrantStatus status, QuadrantsBalancing balancing, ISectorExplorationService sectorExplorationService,
            IResourceClusterService resourceClusterService, IResourceAccountService resourceAccountService)
        {
            Id = id;
            Status = status;
            _balancing = balancing;
            _sectorExplorationService = sectorExplorationService;
            _resourceClusterService = resourceClusterService;
            _resourceAccountService = resourceAccountService;
        }

        public QuadrantId Id { get; }

        public QuadrantStatus Status { get; private set; }

        public float ExplorationRate => _sectorExplorationService.GetExplorationRate(Id);

        public float ExplorationRateToSetupOutpost => _balancing.ExplorationRateToSetupOutpost;

        /// <summary>
        /// The check uses &gt;=, so with a threshold of 0.5 an exploration rate of exactly 0.5
        /// already meets it.
        /// </summary>
        public bool ExplorationRateFulfilled => ExplorationRate >= ExplorationRateToSetupOutpost;

        public Resources ResourcesForOutpostCaravan => _balancing.ResourcesForOutpostCaravan;

        public int InfluenceToSendOutpostCaravan => _balancing.InfluenceToSendOutpostCaravan;

        /// <summary>
        /// Only quadrants that are still Undiscovered, the same value as LockedButVisible, can be
        /// prepared.
        /// </summary>
        public bool CanSetupForOutpostCaravan => Status == QuadrantStatus.Undiscovered && ExplorationRateFulfilled && CanPayCost();

        public bool CanSendOutpostCaravan => Status == QuadrantStatus.Discovered && !_outpostCaravanSent;

        /// <summary>
        /// Distinct collapses a resource type that occurs in several discovered clusters into one
        /// entry.
        /// </summary>
        public IReadOnlyList<ResourceType> DiscoveredResources =>
            Clusters.Where(IsDiscovered).Select(cluster => cluster.Resource).Distinct().ToList();

        /// <summary>
        /// A type counts as undiscovered only when none of its clusters is discovered: with two
        /// clusters of one type and only one of them seen, that type appears only in
        /// DiscoveredResources.
        /// </summary>
        public IReadOnlyList<ResourceType> UndiscoveredResources =>
            Clusters.Select(cluster => cluster.Resource).Distinct().Except(DiscoveredResources).ToList();

        /// <summary>
        /// Filters the cluster service's whole list on every access.
        /// </summary>
        private IEnumerable<ResourceCluster> Clusters => _resourceClusterService.Clusters.Where(cluster => cluster.QuadrantId == Id);

        public IObservable<IQuadrant> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        public IObservable<Unit> OnDiscoverableResourceChangedAsObservable()
        {
            // Merges the exploration-status streams of this quadrant's clusters; the leading Unit
            // lets views render once straight away.
            return Clusters.Select(cluster => cluster.OnTileExplorationStatusChangedAsObservable()).Merge().StartWith(Unit.Default);
        }

        public void PayCostAndPrepareToSetup()
        {
            if (!CanSetupForOutpostCaravan)
            {
                throw new InvalidOperationException($"The outpost in {Id} cannot be prepared: it is {Status}, explored {ExplorationRate:0%} or the cost cannot be paid.");
            }

            // Payment happens before the status change, so subscribers notified of Discovered
            // already see the charged account.
            PayCost();
            SetStatus(QuadrantStatus.Discovered);
        }

        public void SendOutpostCaravan()
        {
            if (!CanSendOutpostCaravan)
            {
                throw new InvalidOperationException($"No outpost caravan can be sent to {Id}: it is {Status}.");
            }

            // The status stays Discovered and only the flag changes, so the notification is raised
            // by hand.
            _outpostCaravanSent = true;
            NotifyChanged();
        }

        public void Unlock()
        {
            // There is no status check here: Unlock and Destroy set their status from any state.
            SetStatus(QuadrantStatus.Unlocked);
        }

        public void Destroy()
        {
            SetStatus(QuadrantStatus.Destroyed);
        }

        internal QuadrantData ToData()
        {
            return new QuadrantData { id = Id, status = Status, outpostCaravanSent = _outpostCaravanSent };
        }

        /// <summary>
        /// The flag is restored before SetStatus, so the notification that SetStatus raises already
        /// carries the saved flag.
        /// </summary>
        internal void Restore(QuadrantData data)
        {
            _outpostCaravanSent = data.outpostCaravanSent;
            SetStatus(data.status);
        }

        /// <summary>
        /// Internal so that the quadrant service can announce exploration progress, which changes
        /// ExplorationRate without any status change.
        /// </summary>
        internal void NotifyChanged()
        {
            _changed.OnNext(this);
        }

        private static bool IsDiscovered(ResourceCluster cluster)
        {
            return cluster.HasTileOfExplorationStatus(TileExplorationStatus.Explored) || cluster.HasTileOfExplorationStatus(TileExplorationStatus.Visible);
        }

        private void SetStatus(QuadrantStatus status)
        {
            Status = status;
            NotifyChanged();
        }

        /// <summary>
        /// The cost is the outpost caravan's resources and the influence to send it, from the home's account.
        /// </summary>
        private bool CanPayCost()
        {
            // Both the resources and the influence must be in the home account; PayCost then
            // removes exactly these amounts.
            return _resourceAccountService.Center.Has(ResourcesForOutpostCaravan) &&
                   _resourceAccountService.Center.Has(ResourceType.Influence, InfluenceToSendOutpostCaravan);
        }

        private void PayCost()
        {
            _resourceAccountService.Center.Remove(ResourcesForOutpostCaravan);
            _resourceAccountService.Center.Remove(ResourceType.Influence, InfluenceToSendOutpostCaravan);
        }
    }
}
