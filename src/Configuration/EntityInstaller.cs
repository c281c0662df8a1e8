/*
 * Registers the scene's entity layer with the Zenject container. Each entity factory gets its own
 * prefab and parent transform, initializers are bound as singletons, and components already placed
 * in the scene are looked up. Serialized lookup assets are exposed as IFactory mappings from model
 * enums to prefabs or sprites. InstallBindings runs three groups in turn: materials, entities,
 * then helper factories and mappings. Prefab and parent bindings are scoped with WhenInjectedInto,
 * so the many GameObject and Transform registrations don't collide. The parent fields are
 * dereferenced through .transform during binding, so they must be assigned in the inspector or
 * installing throws.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Game.Entities;
using RALVALOR.Game.Entities.Death;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Entities.Fog;
using RALVALOR.Game.Entities.GroundInteraction;
using RALVALOR.Game.Entities.Initializers;
using RALVALOR.Game.Entities.Locust.Hives;
using RALVALOR.Game.Entities.Monument;
using RALVALOR.Game.Entities.Monument.Altar;
using RALVALOR.Game.Entities.Monument.Cloud;
using RALVALOR.Game.Entities.Monument.Districts;
using RALVALOR.Game.Entities.Monument.Pillars;
using RALVALOR.Game.Entities.Monument.Scaffolds;
using RALVALOR.Game.Entities.Quadrant;
using RALVALOR.Game.Entities.SpiritsOfTheForest;
using RALVALOR.Game.Entities.Tiles;
using RALVALOR.Game.Entities.Tiles.CopperOre;
using RALVALOR.Game.Entities.Tiles.Forest;
using RALVALOR.Game.Entities.Tiles.MushroomSwamp;
using RALVALOR.Game.Entities.Tiles.PoppyField;
using RALVALOR.Game.Entities.Tiles.Rock;
using RALVALOR.Game.Entities.Tiles.ToadPond;
using RALVALOR.Game.Entities.Water.Animation;
using RALVALOR.Game.Entities.Weather;
using RALVALOR.Game.Entities.WorldIcons;
using UnityEngine;
using RALVALOR.Game.Camera;
using Zenject;

namespace RALVALOR.Game.Configuration {
    public class EntityInstaller : MonoInstaller {
        [Header("Prefabs")]
        [SerializeField] private GameObject agentPrefab;
        [SerializeField] private GameObject tilePrefab;
        [SerializeField] private GameObject animalPrefab;
        /// <summary>
        /// The only prefab reached through the Type-keyed dictionary in BindFactories, where it is
        /// mapped from the Antelope model type; animalPrefab instead goes straight to
        /// AnimalEntityFactory.
        /// </summary>
        [SerializeField] private GameObject antelopePrefab;
        /// <summary>
        /// This asset and the building, caravan, decoration, weather and world icon sets below are
        /// bound in BindFactories as IFactory implementations keyed by a model enum, so each
        /// field's type must implement the matching interface.
        /// </summary>
        [SerializeField] private DeathTentaclePrefabs deathTentaclePrefabs;
        [SerializeField] private BuildingPrefabs buildingPrefabs;
        [SerializeField] private CaravanPrefabs caravanPrefabs;
        [SerializeField] private DecorationPrefabs decorationPrefabs;
        [SerializeField] private WeatherPrefabs weatherPrefabs;
        [SerializeField] private GameObject quadrantPrefab;
        [SerializeField] private GameObject locustHivePrefab;
        [SerializeField] private WorldIconPrefabs worldIconPrefabs;
        [SerializeField] private GameObject monumentDistrictPrefab;
        [SerializeField] private GameObject monumentPillarPrefab;
        [SerializeField] private GameObject monumentAltarPrefab;
        [SerializeField] private GameObject monumentScaffoldPrefab;
        [SerializeField] private GameObject monumentCloudPrefab;
        [Header("FX Prefabs")]
        [SerializeField] private GameObject shadowFogPrefab;
        [SerializeField] private GameObject shadowTentaclePrefab;
        [SerializeField] private GameObject lightningPrefab;
        [SerializeField] private GameObject waterAnimationPrefab;
        [SerializeField] private GameObject spiritsOfTheForestPrefab;
        [Header("Sprites")]
        [SerializeField] private AgentBehaviourSprites agentBehaviourSprites;
        [Header("Materials")]
        [SerializeField] private Materials materials;
        [Header("Parent transforms holding instantiated prefabs")]
        [SerializeField] private GameObject tiles;
        [SerializeField] private GameObject agents;
        [SerializeField] private GameObject animals;
        [SerializeField] private GameObject buildings;
        [SerializeField] private GameObject decorations;
        [SerializeField] private GameObject tentacles;
        [SerializeField] private GameObject fx;
        [SerializeField] private GameObject caravans;
        [SerializeField] private GameObject weather;
        [SerializeField] private GameObject quadrants;
        [SerializeField] private GameObject worldIcons;
        [SerializeField] private GameObject locustHives;
        [SerializeField] private GameObject monument;
        [SerializeField] private GameObject monumentDistricts;
        [SerializeField] private GameObject monumentPillars;
        [SerializeField] private GameObject monumentScaffolds;

        /// <summary>
        /// Nothing is created here apart from NonLazy bindings; these calls only register how each
        /// type will be resolved.
        /// </summary>
        public override void InstallBindings() {
            BindMaterials();
            BindEntities();
            BindFactories();
        }

        private void BindEntities() {
            Container.BindInterfacesAndSelfTo<TickInitializer>().AsSingle();
            // The agent prefab and agents parent are visible only to AgentEntityFactory; every
            // two-argument BindEntity call below follows the same pattern.
            BindEntity<AgentEntityFactory>(agentPrefab, agents.transform);
            Container.BindInterfacesAndSelfTo<AgentEntityInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<AgentFocusedInitializer>().AsSingle();
            BindEntity<AnimalEntityFactory>(animalPrefab, animals.transform);
            Container.BindInterfacesAndSelfTo<AnimalEntityInitializer>().AsSingle();
            BindEntity<TileEntityFactory>(tilePrefab, tiles.transform);
            Container.BindInterfacesAndSelfTo<TileEntityInitializer>().AsSingle();
            // This overload passes no prefab, so PlaceBuildingEntityFactory and
            // BuildingEntityFactory each receive only the shared buildings transform from this
            // installer.
            BindEntity<PlaceBuildingEntityFactory>(buildings.transform);
            Container.BindInterfacesAndSelfTo<PlaceBuildingEntityInitializer>().AsSingle();
            BindEntity<BuildingEntityFactory>(buildings.transform);
            Container.BindInterfacesAndSelfTo<BuildingEntityInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<BuildingFocusedInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<EnvironmentLightingInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<FogOfWarInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<ShadowFogEntityInitializer>().AsSingle();
            BindEntity<ShadowFogEntityFactory>(shadowFogPrefab, fx.transform);
            Container.BindInterfacesAndSelfTo<ShadowTentacleEntityInitializer>().AsSingle();
            BindEntity<ShadowTentacleEntityFactory>(shadowTentaclePrefab, fx.transform);
            Container.BindInterfacesAndSelfTo<LightningEntityInitializer>().AsSingle();
            BindEntity<LightningEntityFactory>(lightningPrefab, fx.transform);
            // FromComponentsInHierarchy resolves components that already exist in the scene
            // instead of creating new ones, so each of these bindings depends on the scene
            // containing that component.
            Container.BindInterfacesAndSelfTo<FogOfWarEntity>().FromComponentsInHierarchy().AsSingle();
            Container.BindInterfacesAndSelfTo<VolumeManager>().FromComponentsInHierarchy().AsSingle();
            // BindInterfacesTo registers TileTypeMeshesEntity only under its interfaces, so it
            // can't be requested by its concrete type. WindEntity and MaterialsInstanceHolder are
            // bound the same way.
            Container.BindInterfacesTo<TileTypeMeshesEntity>().FromComponentsInHierarchy().AsSingle();
            Container.BindInterfacesAndSelfTo<TilemapsEntity>().FromComponentsInHierarchy().AsSingle();
            // NonLazy makes Zenject create this initializer while the container is built, even if
            // nothing requests it.
            Container.BindInterfacesAndSelfTo<MexicoTransitionInitializer>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<MacroTileDebugMeshesEntity>().FromComponentsInHierarchy().AsSingle();
            BindEntity<DecorationEntityFactory>(decorations.transform);
            Container.BindInterfacesAndSelfTo<FogEntity>().FromComponentsInHierarchy().AsSingle();
            Container.BindInterfacesAndSelfTo<CaravanEntityInitializer>().AsSingle();
            BindEntity<CaravanEntityFactory>(caravans.transform);
            Container.BindInterfacesAndSelfTo<WeatherEntityInitializer>().AsSingle();
            BindEntity<WeatherEntityFactory>(weather.transform);
            Container.BindInterfacesTo<WindEntity>().FromComponentsInHierarchy().AsSingle();
            BindEntity<WaterAnimationEntityFactory>(waterAnimationPrefab, fx.transform);
            Container.BindInterfacesAndSelfTo<WaterAnimationEntityInitializer>().AsSingle();
            // DeathTentacleEntityFactory gets only the tentacles parent here. The
            // deathTentaclePrefabs set is bound separately as an IFactory keyed by DeathType in
            // BindFactories.
            BindEntity<DeathTentacleEntityFactory>(tentacles.transform);
            Container.BindInterfacesAndSelfTo<DeathTentacleEntityInitializer>().AsSingle();
            BindEntity<QuadrantEntityFactory>(quadrantPrefab, quadrants.transform);
            Container.BindInterfacesAndSelfTo<QuadrantEntityInitializer>().AsSingle();
            BindEntity<LocustHiveEntityFactory>(locustHivePrefab, locustHives.transform);
            Container.BindInterfacesAndSelfTo<LocustHiveEntityInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<WorldIconEntityInitializer>().AsSingle();
            BindEntity<SpiritsOfTheForestEntityFactory>(spiritsOfTheForestPrefab, fx.transform);
            Container.BindInterfacesAndSelfTo<SpiritsOfTheForestEntityInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<MonumentEntitiesInitializer>().AsSingle();
            // The district, pillar and scaffold factories each get their own parent, while the
            // altar and cloud factories both receive the monument transform.
            BindEntity<MonumentDistrictEntityFactory>(monumentDistrictPrefab, monumentDistricts.transform);
            BindEntity<MonumentPillarEntityFactory>(monumentPillarPrefab, monumentPillars.transform);
            BindEntity<MonumentAltarEntityFactory>(monumentAltarPrefab, monument.transform);
            BindEntity<MonumentScaffoldEntityFactory>(monumentScaffoldPrefab, monumentScaffolds.transform);
            BindEntity<MonumentCloudEntityFactory>(monumentCloudPrefab, monument.transform);
            Container.BindInterfacesAndSelfTo<GroundInteractionEntity>().FromComponentsInHierarchy().AsSingle();
            Container.BindInterfacesAndSelfTo<CameraControllerUpdateDisablingInitializer>().AsSingle();
        }

        private void BindMaterials() {
            // The inspector-assigned Materials asset is bound as-is, so every consumer receives
            // this same reference.
            Container.Bind<Materials>().FromInstance(materials);
            Container.BindInterfacesTo<MaterialsInstanceHolder>().AsSingle();
        }

        private void BindFactories() {
            // Plain classes that Zenject constructs as singletons. Each closed
            // ResourceEntityFactory<T> is a distinct binding, so the six resource types below get
            // six separate factory instances.
            Container.Bind<TileTypeSpecificEntityFactory>().AsSingle();
            Container.Bind<ResourceEntityFactory<CopperOreEntity>>().AsSingle();
            Container.Bind<ResourceEntityFactory<TreesEntity>>().AsSingle();
            Container.Bind<ResourceEntityFactory<MushroomsEntity>>().AsSingle();
            Container.Bind<ResourceEntityFactory<PoppiesEntity>>().AsSingle();
            Container.Bind<ResourceEntityFactory<ToadsEntity>>().AsSingle();
            Container.Bind<ResourceEntityFactory<RockEntity>>().AsSingle();
            Container.Bind<LightableEntityFactory>().AsSingle();
            Container.Bind<CanShowBuildingAreaEntityFactory>().AsSingle();
            Container.Bind<CanShowIfBuildingCanBePlacedEntityFactory>().AsSingle();
            Container.Bind<AnimalTypeEntityFactory>().AsSingle();
            // Any request for IDictionary<Type, GameObject> in this container receives this map.
            // It holds one entry, which ties the Antelope model type to antelopePrefab, so no
            // other type has a prefab in it.
            Container.Bind<IDictionary<Type, GameObject>>().FromInstance(new Dictionary<Type, GameObject> {
                { typeof(RALVALOR.Core.Models.Animals.Antelope), antelopePrefab }
            });
            // These serialized assets act as lookups from a model enum to a prefab, or to an
            // Optional sprite for behaviour types. FromInstance hands out the inspector asset
            // itself rather than building a new object.
            Container.Bind<IFactory<Core.Models.Buildings.BuildingType, GameObject>>().FromInstance(buildingPrefabs);
            Container.Bind<IFactory<Core.Models.Caravan.CaravanType, GameObject>>().FromInstance(caravanPrefabs);
            Container.Bind<IFactory<Core.BehaviourTree.BehaviourType, Core.Util.Optional<Sprite>>>().FromInstance(agentBehaviourSprites);
            Container.Bind<IFactory<Core.Models.TileDecorations.DecorationType, GameObject>>().FromInstance(decorationPrefabs);
            Container.Bind<TooltipFactory>().AsSingle();
            Container.Bind<IFactory<Core.Models.Weather.WeatherType, GameObject>>().FromInstance(weatherPrefabs);
            Container.Bind<IFactory<Core.Models.Death.DeathType, GameObject>>().FromInstance(deathTentaclePrefabs);
            Container.Bind<IFactory<WorldIconType, GameObject>>().FromInstance(worldIconPrefabs);
            // Each closed WorldIconEntityFactory<T> is its own binding, so the resource-cluster
            // and locust-hive variants are separate singletons, and both receive the worldIcons
            // transform.
            BindEntity<WorldIconEntityFactory<Core.Models.ResourceClusters.ResourceCluster>>(worldIcons.transform);
            BindEntity<WorldIconEntityFactory<Core.Models.Locust.Hives.ILocustHive>>(worldIcons.transform);
        }

        /// <summary>
        /// Scopes the prefab to TFactory with WhenInjectedInto, so the many GameObject bindings in
        /// this installer never collide. AsCached reuses that one registration for every injection
        /// into the factory. The parent transform is then bound through the overload below.
        /// </summary>
        private void BindEntity<TFactory>(GameObject prefab, Transform parent) {
            Container.Bind<GameObject>().FromInstance(prefab).AsCached().WhenInjectedInto<TFactory>();
            BindEntity<TFactory>(parent);
        }

        /// <summary>
        /// Registers TFactory as a singleton under its own type and gives it the parent Transform,
        /// again restricted to TFactory. A factory bound only through this overload gets no
        /// GameObject from this method.
        /// </summary>
        private void BindEntity<TFactory>(Transform parent) {
            Container.Bind<TFactory>().To<TFactory>().AsSingle();
            Container.Bind<Transform>().FromInstance(parent).AsCached().WhenInjectedInto<TFactory>();
        }
    }
}
