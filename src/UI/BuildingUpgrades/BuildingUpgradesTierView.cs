/*
 * Shows one tier entry. Initialize finds the label, root and unlock button once. Bind applies the
 * tier's icon class, subscribes the unlocked and locked classes, the tooltip and the unlock-label
 * visibility, and wires the button to the view model's Unlock. All subscriptions belong to the
 * view and end when it is disposed.
 */
using System;
using RALVALOR.Core.UI;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class BuildingUpgradesTierView : View<BuildingUpgradesTierViewModel>
    {
        private Button _unlockButton;
        private VisualElement _root;
        private Label _unlockLabel;
        private VisualElement _unlockCosts;
        private Label _tierLabel;

        protected override void Initialize()
        {
            _tierLabel = TemplateRoot.Q<Label>("tier-label");
            _root = TemplateRoot.Q("root");
            _unlockButton = TemplateRoot.Q<Button>("unlock-button");
            // The caption is searched inside the button, so the template needs a "label" child
            // under "unlock-button".
            _unlockLabel = _unlockButton.Q<Label>("label");
        }

        public override IDisposable Bind(BuildingUpgradesTierViewModel viewModel)
        {
            _root.AddToClassList(viewModel.IconClassName);
            _root.BindClass(viewModel.UnlockedClassName).AddTo(this);
            _root.BindClass(viewModel.LockedClassName).AddTo(this);
            _root.BindTooltip(viewModel.Description).AddTo(this);
            _tierLabel.text = viewModel.TierLabel;
            _unlockLabel.text = viewModel.UnlockButtonName;
            _unlockLabel.BindVisibility(viewModel.ShowUnlockLabel).AddTo(this);
            _unlockButton.Bind(viewModel.Unlock).AddTo(this);
            return this;
        }
    }
}
