/*
 * Slowly moves the camera to the center of each building that the building service reports as
 * focused.
 */
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public class BuildingFocusedInitializer : IInitializable
    {
        private readonly IBuildingService _buildingService;
        private readonly ICameraRepositionService _cameraRepositionService;

        [Inject]
        public BuildingFocusedInitializer(IBuildingService buildingService, ICameraRepositionService cameraRepositionService)
        {
            _buildingService = buildingService;
            _cameraRepositionService = cameraRepositionService;
        }

        public void Initialize()
        {
            // Only the building's Center is passed on. The subscription is made once and is
            // attached with AddToScene, because this class is not a component that could own it.
            _buildingService.OnBuildingFocusedAsObservable()
                .Select(building => building.Center)
                .Subscribe(position => _cameraRepositionService.RepositionSlow(position))
                .AddToScene();
        }
    }
}
