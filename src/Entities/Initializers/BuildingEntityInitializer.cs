/*
 * Builds an entity for each building the building service reports as placed. After
 * SmartObserveOnMainThread, each event enqueues a factory call on the loading service instead of
 * creating the entity immediately. The subscription starts when Zenject calls Initialize.
 */
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Buildings;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Loading;
using UniRx;

namespace RALVALOR.Game.Entities.Initializers
{
    public class BuildingEntityInitializer : Zenject.IInitializable
    {
        private readonly IBuildingService _buildingService;
        private readonly BuildingEntityFactory _buildingEntityFactory;
        private readonly IAsyncLoadingService _asyncLoadingService;

        [Zenject.Inject]
        public BuildingEntityInitializer(IBuildingService buildingService,
            BuildingEntityFactory buildingEntityFactory, IAsyncLoadingService asyncLoadingService)
        {
            _buildingService = buildingService;
            _buildingEntityFactory = buildingEntityFactory;
            _asyncLoadingService = asyncLoadingService;
        }

        public void Initialize()
        {
            _buildingService.OnBuildingPlacedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(building =>
                {
                    _asyncLoadingService.Enqueue(() =>
                    {
                        // Every building from this stream is created in Placed mode. No other mode
                        // is chosen here.
                        _buildingEntityFactory.Create(building, BuildingEntityMode.Placed);
                    });
                })
                .AddToScene();
        }
    }
}
