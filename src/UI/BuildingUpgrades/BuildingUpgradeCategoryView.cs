/*
 * Renders one building-upgrade category. Initialize looks up the root, title label and tier
 * container in the template once, and Bind fills them from the view model. For each tier in the
 * model's dictionary, Bind builds a styled container and adds one child upgrade view per upgrade,
 * created through the injected factory. Each child's binding is registered on this view, so its
 * lifetime follows this view.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class BuildingUpgradeCategoryView : View<BuildingUpgradeCategoryViewModel>
    {
        private VisualElement _root;
        private Label _title;
        private VisualElement _categoryTiers;

        [Inject] private ViewFactory<BuildingUpgradeView> _buildingUpgradeViewFactory;

        protected override void Initialize()
        {
            _root = TemplateRoot.Q("root");
            _title = TemplateRoot.Q<Label>("category-title");
            _categoryTiers = TemplateRoot.Q("category-tiers");
        }

        public override IDisposable Bind(BuildingUpgradeCategoryViewModel viewModel)
        {
            _root.AddToClassList(viewModel.CategoryClassName);
            _title.text = viewModel.Title;
            // Removes tier containers left by an earlier Bind, so binding again rebuilds the list
            // instead of appending a second copy.
            _categoryTiers.Clear();

            foreach (var (tierId, upgradeViewModels) in viewModel.Upgrades)
            {
                var categoryTierContainer = new VisualElement { name = "container" };
                categoryTierContainer.AddToClassList("category-tier");
                // Gives each tier its own class derived from the tier value, which lets the
                // stylesheet style tiers separately.
                categoryTierContainer.AddToClassList($"category-{tierId.ToKebabCase(true)}");
                // Marks the container for the final TierId value so the stylesheet can treat the
                // last tier differently.
                if (Enums.IsLast(tierId))
                {
                    categoryTierContainer.AddToClassList("last");
                }
                foreach (var upgradeViewModel in upgradeViewModels)
                {
                    var upgradeView = _buildingUpgradeViewFactory.Create();
                    // AddTo(this) ties the child binding to this view, so disposing the view
                    // returned below also releases every child binding.
                    upgradeView.Bind(upgradeViewModel).AddTo(this);

                    categoryTierContainer.Add(upgradeView);
                }
                _categoryTiers.Add(categoryTierContainer);
            }
            return this;
        }
    }
}
