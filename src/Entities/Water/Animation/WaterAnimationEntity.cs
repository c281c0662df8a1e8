/*
 * Keeps one water particle effect per water cluster. The initializer listens for water cluster
 * changes, disposes of every existing effect, and asks the factory for a new one per cluster in
 * the service's current list. The factory instantiates the prefab through the DI container under a
 * fixed parent and passes the cluster to the entity. The entity builds its emission mesh from the
 * cluster's tile positions and scales its emission rate by tile count.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Unity.Particles;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Water.Animation {
    public class WaterAnimationEntity : MonoBehaviour {
        [SerializeField]
        private float emissionPerTile;

        [SerializeField]
        private ParticleSystem waterParticleSystem = null!;

        public ParticleSystem ParticleSystem => waterParticleSystem;

        public void Initialize(TileCluster waterCluster) {
            // Each tile position is wrapped as a single-element vertex array before ToMesh builds
            // the mesh that the emitter is given.
            Mesh spherePositionsMesh = waterCluster.Positions.Select(position => new[] {position.ToVector3()}).ToMesh();

            waterParticleSystem.SetMesh(spherePositionsMesh);
            // Emission grows linearly with cluster size: 12 tiles at an emissionPerTile of 0.5
            // give a rate of 6.
            waterParticleSystem.SetEmissionRateOverTime(waterCluster.Positions.Count * emissionPerTile);
        }

        /// <summary>
        /// Runs both as Unity's destroy message and when the initializer calls it directly during a
        /// rebuild.
        /// </summary>
        public void OnDestroy() {
            waterParticleSystem.FadeOutAndDestroy(gameObject);
        }
    }

    public class WaterAnimationEntityFactory : IFactory<TileCluster, WaterAnimationEntity> {
        private readonly DiContainer _container;
        private readonly Transform _parent;
        private readonly GameObject _prefab;

        [Inject]
        public WaterAnimationEntityFactory(DiContainer container, Transform parent, GameObject prefab) {
            _container = container;
            _parent = parent;
            _prefab = prefab;
        }

        public WaterAnimationEntity Create(TileCluster cluster) {
            GameObject gameObject = _container.InstantiatePrefab(_prefab, _parent);
            gameObject.name = "WaterAnimationEntity";
            // The prefab must carry WaterAnimationEntity on its root; otherwise GetComponent
            // returns null and the next line throws.
            var entity = gameObject.GetComponent<WaterAnimationEntity>();
            entity.Initialize(cluster);

            return entity;
        }
    }

    public class WaterAnimationEntityInitializer : IInitializable {
        private readonly IWaterService _waterService;
        private readonly WaterAnimationEntityFactory _waterAnimationEntityFactory;

        private readonly IList<WaterAnimationEntity> _waterAnimationEntities = new List<WaterAnimationEntity>();

        private bool IsAnimationsCreated => _waterAnimationEntities.Count > 0;

        [Inject]
        public WaterAnimationEntityInitializer(IWaterService waterService, WaterAnimationEntityFactory waterAnimationEntityFactory) {
            _waterService = waterService;
            _waterAnimationEntityFactory = waterAnimationEntityFactory;
        }

        public void Initialize() {
            _waterService.OnWaterClusterChangedAsObservable().SmartObserveOnMainThread().Subscribe(_ => {
                UpdateWaterAnimations();
            }).AddToScene();
        }

        /// <summary>
        /// The whole set is rebuilt on every change rather than diffed, so clearing first drops the
        /// effects of clusters that no longer exist.
        /// </summary>
        private void UpdateWaterAnimations() {
            if (IsAnimationsCreated) {
                ClearWaterAnimations();
            }
            CreateWaterAnimations();
        }

        private void CreateWaterAnimations() {
            _waterService.WaterClusters.ForEach(cluster => {
                WaterAnimationEntity animation = _waterAnimationEntityFactory.Create(cluster);
                _waterAnimationEntities.Add(animation);
            });
        }

        private void ClearWaterAnimations() {
            _waterAnimationEntities.ForEach(animation => animation.OnDestroy());
            // Emptying the list resets IsAnimationsCreated, so the next update does not fade out
            // entities that are already gone.
            _waterAnimationEntities.Clear();
        }
    }
}
