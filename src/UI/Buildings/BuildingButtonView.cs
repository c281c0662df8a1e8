/*
 * Renders one building button. Initialize caches the root button and the icon element. Bind
 * attaches the tooltip, adds the base class, binds the highlight and cannot-be-placed class
 * toggles, and routes mouse-down to the view model's Click. All of those subscriptions are
 * disposed with the view.
 */
using System;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Buildings
{
    public class BuildingButtonView : View<IBuildingButtonViewModel>
    {
        private VisualElement _buildingIcon;
        private Button _button;

        protected override void Initialize()
        {
            _button = TemplateRoot.Q<Button>("root");
            _buildingIcon = TemplateRoot.Q("building-icon");
        }

        public override IDisposable Bind(IBuildingButtonViewModel viewModel)
        {
            TemplateRoot.BindTooltip(viewModel.Description).AddTo(this);
            _button.AddToClassList(viewModel.BaseClassName);
            _button.BindClass(viewModel.HighlightClassName).AddTo(this);
            _button.BindClass(viewModel.CannotBePlacedClassName).AddTo(this);
            _button.BindMouseDown(viewModel.Click).AddTo(this);
            // Clearing first drops the image class left by a previously bound building. The
            // "building-icon" class is then restored before the new image class is added.
            _buildingIcon.ClearClassList();
            _buildingIcon.AddToClassList("building-icon");
            _buildingIcon.AddToClassList(viewModel.ImageClassName);
            return this;
        }
    }
}
