/*
 * Listens to three service streams, each observed on the main thread and disposed with the scene.
 * When clusters are created, it makes an icon for every cluster; when a hive spawns, it makes an
 * icon and records it by hive id; when a hive is destroyed, it destroys and forgets that icon. The
 * dictionary is the only link between a hive's spawn and its destroy handling.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.ResourceClusters;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Entities.WorldIcons
{
    public class WorldIconEntityInitializer : IInitializable
    {
        private readonly IResourceClusterService _resourceClusterService;
        private readonly ILocustHiveService _locustHiveService;
        private readonly WorldIconEntityFactory<ILocustHive> _locustHiveWorldIconEntityFactory;
        private readonly WorldIconEntityFactory<ResourceCluster> _resourceClusterWorldIconEntityFactory;

        /// <summary>
        /// Only hive icons are tracked; cluster icons are created and never looked up again.
        /// </summary>
        private readonly IDictionary<int, WorldIconEntity<ILocustHive>> _locustHiveWorldIconsByHiveId =
            new Dictionary<int, WorldIconEntity<ILocustHive>>();

        [Inject]
        public WorldIconEntityInitializer(
            IResourceClusterService resourceClusterService,
            ILocustHiveService locustHiveService,
            WorldIconEntityFactory<ILocustHive> locustHiveWorldIconEntityFactory,
            WorldIconEntityFactory<ResourceCluster> resourceClusterWorldIconEntityFactory
        )
        {
            _resourceClusterService = resourceClusterService;
            _locustHiveService = locustHiveService;
            _locustHiveWorldIconEntityFactory = locustHiveWorldIconEntityFactory;
            _resourceClusterWorldIconEntityFactory = resourceClusterWorldIconEntityFactory;
        }

        public void Initialize()
        {
            _resourceClusterService.OnResourceClustersCreatedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ =>
                {
                    // Every emission creates an icon for each cluster in the current list, not
                    // only for newly created ones.
                    _resourceClusterService.Clusters.ForEach(cluster => { _resourceClusterWorldIconEntityFactory.Create(cluster); });
                })
                .AddToScene();


            _locustHiveService.OnHiveSpawnedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(locustHive =>
                {
                    var icon = _locustHiveWorldIconEntityFactory.Create(locustHive);
                    // Dictionary.Add throws if the same hive id is reported as spawned twice.
                    _locustHiveWorldIconsByHiveId.Add(locustHive.Id, icon);
                })
                .AddToScene();

            _locustHiveService.OnAnyHiveDestroyedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(tuple =>
                {
                    var (hive, _) = tuple;

                    // The indexer throws KeyNotFoundException for a hive whose spawn was never
                    // seen. The icon is destroyed before its entry is removed.
                    _locustHiveWorldIconsByHiveId[hive.Id].Destroy();
                    _locustHiveWorldIconsByHiveId.Remove(hive.Id);
                })
                .AddToScene();
        }
    }
}
