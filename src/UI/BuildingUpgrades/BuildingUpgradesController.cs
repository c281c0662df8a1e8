/*
 * Hooks the building upgrades window into the UI element lifecycle. Initialize registers its show
 * and hide events, and the window declares BuildingUpgrades as its forced pause reason. Once the
 * UI element exists, the root view is bound to a new view model built from the current upgrades
 * and tiers.
 */
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class BuildingUpgradesController : UiElementController, IInitializable
    {
        [Inject]
        private IBuildingUpgradeService _buildingUpgradeService;
        [Inject]
        private UnlockBuildingUpgradeIntent _unlockBuildingUpgradeIntent;
        [Inject]
        private ITierService _tierService;
        [Inject]
        private UnlockTierIntent _unlockTierIntent;
        [Inject]
        private ILazyInject<IUIZIndexController> _uiZIndexController;

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.BuildingUpgrades);
        }

        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.BuildingUpgrades;

        protected override void OnUiElementCreated()
        {
            // The binding is tied to the UI document's game object, so its subscriptions end when
            // that object is destroyed; the z-order is set only after the view is bound.
            Root.As<BuildingUpgradesView>()
                .Bind(new BuildingUpgradesViewModel(_buildingUpgradeService.Upgrades,
                    _tierService.Tiers,
                    _unlockTierIntent,
                    _unlockBuildingUpgradeIntent))
                .AddTo(UIDocumentGameObject);
            _uiZIndexController.Value.PlaceBehindResources(Root);
        }
    }
}
