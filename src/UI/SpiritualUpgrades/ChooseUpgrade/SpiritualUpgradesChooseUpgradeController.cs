/*
 * Shows a window for picking the next upgrade of one upgrade tree; each subclass fixes which UI
 * element and which tree type it uses. Initialize sets up show and hide handling, then calls
 * ShowOtherUiElement with the same element id whenever the tree signals that its next upgrade
 * should be chosen. OnUiElementCreated builds a view model over that tree, binds the view to it
 * and hides the window once an option is chosen. The localization keys for option names and
 * descriptions combine the tree type with the option's integer value.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using RALVALOR.Core.UI;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.SpiritualUpgrades.ChooseUpgrade
{
    public static class SpiritualUpgradesChooseUpgradeTypeExtensions
    {
        /// <summary>
        /// Keys take the form spiritualUpgradesChooseUpgrade.{treeType}.{number}.name, so the same
        /// option number maps to a different text in each tree.
        /// </summary>
        public static LocaKey ToNameLocaKey(this SpiritualUpgradesChooseUpgrade upgrade, SpiritualUpgradeTreeType treeType) => new LocaKey(TableReferenceId.SpiritualUpgradesChooseUpgrade, $"spiritualUpgradesChooseUpgrade.{treeType}.{(int)upgrade}.name");
        
        public static LocaKey ToDescriptionLocaKey(this SpiritualUpgradesChooseUpgrade upgrade, SpiritualUpgradeTreeType treeType) => new LocaKey(TableReferenceId.SpiritualUpgradesChooseUpgrade, $"spiritualUpgradesChooseUpgrade.{treeType}.{(int)upgrade}.description");
    }
    
    public abstract class SpiritualUpgradesChooseUpgradeController : UiElementController, IInitializable
    {
        [Inject]
        private SpiritualUpgradesService _spiritualUpgradesService;
        
        private readonly UIElementId _uiElementId;
        private readonly SpiritualUpgradeTreeType _treeType;
        
        protected SpiritualUpgradesChooseUpgradeController(UIElementId uiElementId, SpiritualUpgradeTreeType treeType)
        {
            _uiElementId = uiElementId;
            _treeType = treeType;
        }

        public void Initialize()
        {
            SetupWindowShowHideEvents(_uiElementId);
            
            _spiritualUpgradesService.GetTree(_treeType).OnChooseNextUpgradeAsObservable()
                .Subscribe(_ => ShowOtherUiElement(_uiElementId))
                .AddTo(this);
        }

        protected override void OnUiElementCreated()
        {
            var tree = _spiritualUpgradesService.GetTree(_treeType);
            var view = Root.As<SpiritualUpgradesChooseUpgradeView>();
            var viewModel = new SpiritualUpgradesChooseUpgradeViewModel(tree);
            
            view.Bind(viewModel).AddTo(UIDocumentGameObject);
            viewModel.OnChosen
                .Subscribe(_ => HideUiElement())
                .AddTo(UIDocumentGameObject);
            
            Root.BringToFront();
        }
    }
}
