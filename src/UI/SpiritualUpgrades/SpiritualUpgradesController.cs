/*
 * Builds the spiritual upgrades window. Initialize ties showing and hiding to the window's element
 * id. Once the base controller has created the element, OnUiElementCreated fetches the Plague,
 * Father and Son trees from the service, wraps them in one view model and binds it to the root
 * view. The binding lives as long as the UI document's game object, and the root is then placed
 * behind the heads-up display.
 */
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.SpiritualUpgrades
{
public class SpiritualUpgradesController : UiElementController, IInitializable
{
    [Inject] private ISpiritualUpgradesService _spiritualUpgradesService;
    [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;

    /// <summary>
    /// Reports Menu as the forced pause reason to the base controller while this window is in use.
    /// </summary>
    protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.Menu;

    public void Initialize()
    {
        SetupWindowShowHideEvents(UIElementId.SpiritualUpgradesWindow);
    }

    protected override void OnUiElementCreated()
    {
        var plagueTree = _spiritualUpgradesService.GetTree(SpiritualUpgradeTreeType.Plague);
        var fatherTree = _spiritualUpgradesService.GetTree(SpiritualUpgradeTreeType.Father);
        var sonTree = _spiritualUpgradesService.GetTree(SpiritualUpgradeTreeType.Son);

        var spiritualUpgradesViewModel = new SpiritualUpgradesViewModel(
            plagueTree,
            fatherTree,
            sonTree);

        Root.As<SpiritualUpgradesView>()
            .Bind(spiritualUpgradesViewModel)
            .AddTo(UIDocumentGameObject);
        
        // The lazy dependency is only resolved here, on first element creation.
        _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
    }
}
}
