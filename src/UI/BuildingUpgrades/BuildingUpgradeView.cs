/*
 * Fills one upgrade tile from a BuildingUpgradeViewModel. Initialize looks up the template's child
 * elements once. Bind then copies the fixed texts and icon class, and subscribes the level
 * counter, tooltip, state classes and click handler to the view model's observables. Every
 * subscription is added to the view itself, so they all end when the view is disposed.
 */
using System;
using RALVALOR.Core.UI;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class BuildingUpgradeView : View<BuildingUpgradeViewModel>
    {
        private Label _nameLabel;
        private VisualElement _icon;
        private VisualElement _levelsContainer;
        private Label _levelCurrent;
        private Label _levelTotal;
        private Button _root;

        protected override void Initialize()
        {
            _nameLabel = TemplateRoot.Q<Label>("name");
            _root = TemplateRoot.Q<Button>("root");
            _levelsContainer = TemplateRoot.Q("upgrade-levels");
            _icon = TemplateRoot.Q("upgrade-icon");
            // The level labels are searched only inside the levels container, so both must sit
            // under the "upgrade-levels" element in the template.
            _levelCurrent = _levelsContainer.Q<Label>("upgrade-current");
            _levelTotal = _levelsContainer.Q<Label>("upgrade-total");
        }

        public override IDisposable Bind(BuildingUpgradeViewModel viewModel)
        {
            _nameLabel.text = viewModel.Name;
            _icon.AddToClassList(viewModel.IconClassName);
            TemplateRoot.BindTooltip(viewModel.Description).AddTo(this);
            _levelsContainer.SetDisplay(viewModel.HasUpgradeLevels);
            _levelCurrent.Bind(viewModel.UpgradeLevelCurrent).AddTo(this);
            _levelTotal.text = viewModel.UpgradeLevelTotal;

            _root.BindClass(viewModel.UnlockedClassName).AddTo(this);
            _root.BindClass(viewModel.LockedClassName).AddTo(this);
            _root.BindClass(viewModel.FinishedClassName).AddTo(this);
            _root.Bind(viewModel.Unlock).AddTo(this);
            return this;
        }
    }
}
