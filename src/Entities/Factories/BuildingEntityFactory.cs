using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Util;
using RALVALOR.Game.Entities.Buildings;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Factories
{
    /// <summary>
    /// This class is a factory for BuildingEntity instances.
    /// </summary>
    public class BuildingEntityFactory : IFactory<IBuilding, BuildingEntityMode, BuildingEntity>
    {
        private readonly DiContainer _container;
        private readonly Transform _buildingParent;
        private readonly IFactory<BuildingType, GameObject> _buildingPrefabFactory;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="container">The Zenject <see cref="DiContainer"/> used for the instantiation.</param>
        /// <param name="buildingParent">The parent transform of type <see cref="Transform"/> of the building.</param>
        /// <param name="buildingPrefabFactory">Factory for creating <see cref="GameObject"/>-prefabs for <see cref="IBuilding"/> instances.</param>
        [Inject]
        public BuildingEntityFactory(
            DiContainer container,
            Transform buildingParent,
            IFactory<BuildingType, GameObject> buildingPrefabFactory
        )
        {
            _container = container;
            _buildingParent = buildingParent;
            _buildingPrefabFactory = buildingPrefabFactory;
        }

        /// <summary>
        /// Creates an instance of <see cref="BuildingEntity"/>.
        /// </summary>
        /// <param name="building">The corresponding building of type <see cref="IBuilding"/>.</param>
        /// <param name="mode">The corresponding building entity mode of type <see cref="BuildingEntityMode"/>.</param>
        /// <returns>Returns an instance of <see cref="BuildingEntity"/>.</returns>
        public BuildingEntity Create(IBuilding building, BuildingEntityMode mode)
        {
            // The prefab is chosen by building type and only parented here. Its placement is set
            // afterwards.
            var gameObject = _container.InstantiatePrefab(
                _buildingPrefabFactory.Create(building.Type),
                _buildingParent.transform
            );
            gameObject.name = building.Type.ToString();
            // The center is applied as a local position, relative to the building parent rather
            // than world space.
            gameObject.transform.localPosition = building.Center.ToVector3();

            var buildingEntity = gameObject.GetComponent<BuildingEntity>();
            buildingEntity.Building = building;
            buildingEntity.Mode = mode;
        
            // Only these four building classes get a type-specific component. Their prefab must
            // carry the matching component, or the assignment fails on null. Any other building
            // keeps only the BuildingEntity setup.
            switch (building)
            {
                case SpiritLodge spiritLodge:
                    gameObject.GetComponent<SpiritLodgeEntity>().SpiritLodge = spiritLodge;
                    break;

                case CropField cropField:
                    gameObject.GetComponent<CropFieldEntity>().CropField = cropField;
                    break;

                case ShepherdsGateway shepherdsGateway:
                    gameObject.GetComponent<ShepherdsGatewayEntity>().ShepherdsGateway = shepherdsGateway;
                    break;

                case TheFire theFire:
                    gameObject.GetComponent<TheFireEntity>().TheFire = theFire;
                    break;
            }

            // This check is independent of the switch, so a building from one of the cases above
            // can also emit light. Its prefab then needs a LightEmittingEntity, which gets the
            // same mode as the BuildingEntity.
            if (building is IHasLightEmitting lightEmittingBuilding)
            {
                var lightEmittingEntity = gameObject.GetComponent<LightEmittingEntity>();
                lightEmittingEntity.LightEmitting = lightEmittingBuilding.Light;
                lightEmittingEntity.Mode = mode;
            }

            return buildingEntity;
        }
    }
}
