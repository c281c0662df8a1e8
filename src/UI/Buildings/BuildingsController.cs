/*
 * Drives the buildings panel. Initialize registers show and hide handling for the Buildings UI
 * element. When the element is created, its root is bound as a BuildingsView to a view model built
 * from the placement and highlight services and the buildings-to-place list. That binding is tied
 * to the UI document game object, and the root is then placed behind the heads-up display.
 */
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.Buildings
{
    public class BuildingsController : UiElementController, IInitializable
    {
        [Inject] private IPlaceBuildingService _placeBuildingService;
        [Inject] private IBuildingToPlaceService _buildingToPlaceService;
        [Inject] private IUIHighlightService _uiHighlightService;
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.Buildings);
        }

        protected override void OnUiElementCreated()
        {
            Root
                .As<BuildingsView>()
                .Bind(new BuildingsViewModel(_placeBuildingService, _uiHighlightService, _buildingToPlaceService.Buildings))
                .AddTo(UIDocumentGameObject);
            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }
    }
}
