/*
 * Renders the buildings panel. Initialize caches the title label and the left and right button
 * containers. Bind sets the title once and fills each container from its own view model sequence,
 * creating one BuildingButtonView per entry through the injected factory. Both bindings are
 * disposed with the view, which returns itself as the disposable.
 */
using System;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;
using ViewFactory = RALVALOR.Game.UI.Factories.ViewFactory<RALVALOR.Game.UI.Buildings.BuildingButtonView>;

namespace RALVALOR.Game.UI.Buildings
{
    public class BuildingsView : View<BuildingsViewModel>
    {
        [Inject] private ViewFactory _buildingButtonViewFactory;

        private Label _titleLabel;
        private VisualElement _buildingButtonsLeft;
        private VisualElement _buildingButtonsRight;

        protected override void Initialize()
        {
            _titleLabel = TemplateRoot.Q<Label>("title");
            _buildingButtonsLeft = TemplateRoot.Q("building-buttons-left");
            _buildingButtonsRight = TemplateRoot.Q("building-buttons-right");
        }

        public override IDisposable Bind(BuildingsViewModel viewModel)
        {
            _titleLabel.text = viewModel.Title;
            _buildingButtonsLeft
                .Bind(viewModel.BuildingButtonsLeftViewModels, _buildingButtonViewFactory.Create)
                .AddTo(this);
            _buildingButtonsRight
                .Bind(viewModel.BuildingButtonsRightViewModels, _buildingButtonViewFactory.Create)
                .AddTo(this);

            return this;
        }
    }
}
