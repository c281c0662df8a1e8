/*
 * Builds a placement preview for a building by creating its normal entity in BeingPlaced mode. The
 * preview is nested under a new GameObject that holds a PlaceBuildingEntity. The building's 2D
 * polygon colliders are removed, and the wrapper is placed first under the buildings holder.
 */
namespace RALVALOR.Game.Entities.Factories {
    using Core.Models.Buildings;
    using Game.Entities.Buildings;
    using UnityEngine;
    using Zenject;
    using Util;

    public class PlaceBuildingEntityFactory : IFactory<IBuilding, PlaceBuildingEntity> {
        private readonly DiContainer _container;
        private readonly BuildingEntityFactory _buildingEntityFactory;
        private readonly Transform _buildingsHolder;

        [Inject]
        public PlaceBuildingEntityFactory(
            DiContainer container,
            BuildingEntityFactory buildingEntityFactory,
            Transform buildingsHolder) {
            _container = container;
            _buildingEntityFactory = buildingEntityFactory;
            _buildingsHolder = buildingsHolder;
        }

        public PlaceBuildingEntity Create(IBuilding building) {
            // Only the GameObject of the created building entity is kept here.
            GameObject buildingGameObject = _buildingEntityFactory.Create(building,
                BuildingEntityMode.BeingPlaced).gameObject;

            // The wrapper is named after the building type, with a "PlaceBuildingEntity-" prefix.
            PlaceBuildingEntity placeBuildingEntity =
                _container.InstantiateComponentOnNewGameObject<PlaceBuildingEntity>(
                    $"PlaceBuildingEntity-{building.Type}");

            buildingGameObject.SetParent(placeBuildingEntity.gameObject);
            buildingGameObject.name = $"{building.Type}";

            // Covers colliders on child objects too, not just the building root.
            PolygonCollider2D[] colliders = buildingGameObject.GetComponentsInChildren<PolygonCollider2D>();
            for (int i = 0; i < colliders.Length; i++) {
                // Object.Destroy takes effect at the end of the frame, so the colliders remain for
                // the rest of the current frame.
                Object.Destroy(colliders[i]);
            }

            placeBuildingEntity.gameObject.SetParent(_buildingsHolder.gameObject);
            // Makes the preview the first child of the buildings holder.
            placeBuildingEntity.transform.SetAsFirstSibling();

            return placeBuildingEntity;
        }
    }
}
