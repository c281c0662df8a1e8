using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Models.ResourceClusters
{
    public interface IResourceClusterService
    {
        IReadOnlyList<ResourceCluster> Clusters { get; }

        /// <summary>
        /// Once, when the clusters of the placed tiles are found (at once if they are).
        /// </summary>
        IObservable<Unit> OnResourceClustersCreatedAsObservable();
    }
}
