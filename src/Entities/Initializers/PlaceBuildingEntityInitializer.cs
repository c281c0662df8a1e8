/*
 * Keeps a building placement entity alive while building placement is ongoing, built for the
 * building the placement service holds at that moment.
 */
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Initializers
{
    public class PlaceBuildingEntityInitializer : IInitializable
    {
        private readonly PlaceBuildingEntityFactory _placeBuildingEntityFactory;
        private readonly IPlaceBuildingService _placeBuildingService;

        [Inject]
        public PlaceBuildingEntityInitializer(PlaceBuildingEntityFactory placeBuildingEntityFactory, IPlaceBuildingService placeBuildingService)
        {
            _placeBuildingEntityFactory = placeBuildingEntityFactory;
            _placeBuildingService = placeBuildingService;
        }

        public void Initialize()
        {
            PlaceBuildingEntity entity = null;

            _placeBuildingService.OnPlacementOngoingChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(placementOngoing =>
                {
                    // Any existing entity is destroyed on every event, even when placement stays
                    // on, so a repeated true replaces the entity with a fresh one for the current
                    // BuildingToPlace rather than updating it.
                    if (entity != null)
                    {
                        Object.Destroy(entity.gameObject);
                        entity = null;
                    }

                    if (placementOngoing)
                    {
                        // Created only after the old one is gone, so at most one entity exists at
                        // a time.
                        entity = _placeBuildingEntityFactory.Create(_placeBuildingService.BuildingToPlace);
                    }
                })
                .AddToScene();
        }
    }
}
