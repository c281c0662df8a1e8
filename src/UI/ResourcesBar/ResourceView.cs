/*
 * Displays one resource entry. The template root gets a tooltip bound to the view model's
 * description, and the value label is bound to the value stream together with the quadrant-change
 * signal, both handed to the transition binding.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.ResourcesBar
{
    public class ResourceView : View<ResourceViewModel>
    {
        private Label _valueLabel;

        protected override void Initialize()
        {
            _valueLabel = TemplateRoot.Q<Label>("value");
        }

        public override IDisposable Bind(ResourceViewModel viewModel)
        {
            TemplateRoot.BindTooltip(viewModel.Description).AddTo(this);

            _valueLabel.BindWithTransition(viewModel.Value, viewModel.QuadrantIdChanged).AddTo(this);

            return this;
        }
    }
}
