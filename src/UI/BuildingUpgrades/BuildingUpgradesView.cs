/*
 * Builds the whole upgrades window. Bind sets the title, then uses injected factories to create
 * and bind one tier view per tier view model and one category view per category view model. It
 * then sizes the category container and wires the two scroll buttons. Child bindings are added to
 * this view, so disposing it also ends theirs.
 */
using System;
using RALVALOR.Core.UI;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class BuildingUpgradesView : View<BuildingUpgradesViewModel>
    {
        [Inject]
        private Factories.ViewFactory<BuildingUpgradesTierView> _buildingUpgradesTierViewFactory;

        [Inject]
        private Factories.ViewFactory<BuildingUpgradeCategoryView> _buildingUpgradeCategoryViewFactory;

        [Q("title")]
        private Label _title;

        [Q("tiers-container")]
        private VisualElement _tiers;

        [Q("category-container")]
        private VisualElement _categories;

        [Q("scroll-view")]
        private ScrollView _scrollView;

        [Q("category-button-scroll-left")]
        private Button _categoryButtonScrollLeft;

        [Q("category-button-scroll-right")]
        private Button _categoryButtonScrollRight;

        public override IDisposable Bind(BuildingUpgradesViewModel viewModel)
        {
            _title.text = viewModel.Title;
            // Both containers are emptied before they are filled, so binding again does not leave
            // duplicate children.
            _tiers.Clear();

            foreach (BuildingUpgradesTierViewModel tier in viewModel.Tiers)
            {
                BuildingUpgradesTierView upgradesTierView = _buildingUpgradesTierViewFactory.Create();
                upgradesTierView.Bind(tier).AddTo(this);

                _tiers.Add(upgradesTierView);
            }

            _categories.Clear();

            foreach (BuildingUpgradeCategoryViewModel category in viewModel.Upgrades)
            {
                BuildingUpgradeCategoryView upgradesView = _buildingUpgradeCategoryViewFactory.Create();
                upgradesView.Bind(category).AddTo(this);

                _categories.Add(upgradesView);
            }

            // The width comes from the view model, so the scroll view content is wide enough to
            // hold every category.
            _categories.style.width = viewModel.CategoriesContainerWidth;
            // The two buttons scroll the same view by the same step in opposite directions.
            _categoryButtonScrollLeft.BindHorizontalScrolling(_scrollView, -188f).AddTo(this);
            _categoryButtonScrollRight.BindHorizontalScrolling(_scrollView, 188f).AddTo(this);
            return this;
        }
    }
}
