/*
 * Builds one hour marker in code rather than from a template: a rotated "hour-parent" container
 * holding an "hour" element. Bind styles that element with the view model's time-of-day and
 * variation classes. Bind only sets values once and subscribes to nothing, so the disposable it
 * returns is just the view itself.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MainControlBar.Clock.Hours
{
    public class HourView : View<HourViewModel>
    {
        private readonly VisualElement _root;
        private readonly VisualElement _hour;
        
        public HourView()
        {
            _root = new VisualElement();
            _root.AddToClassList("hour-parent");
            
            _hour = new VisualElement();
            _hour.AddToClassList("hour");
            
            _root.Add(_hour);
            TemplateRoot = _root;
        }

        protected override void Initialize()
        {
        }

        public override IDisposable Bind(HourViewModel viewModel)
        {
            _root.SetRotation(viewModel.Rotation);
            _hour.AddToClassList(viewModel.HourClassName);
            _hour.AddToClassList(viewModel.VariationClassName);
            return this;
        }
    }
}
