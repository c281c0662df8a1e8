/*
 * Builds one hour marker of the night horn automation clock in code: a rotated container holding a
 * variation-styled hour element. Bind adds an extra icon element only for the first and last hours
 * of the range. The icon is classed "first-or-last" plus "first" or "last", so the ends of the
 * range can be styled apart from its middle.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MainControlBar.Clock.NightHornAutomationClock
{
    public class NightHornAutomationHourView : View<NightHornAutomationHourViewModel>
    {
        private readonly VisualElement _root;
        private readonly VisualElement _hour;
        
        public NightHornAutomationHourView()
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

        /// <summary>
        /// Values are set once without subscriptions, so the view itself is returned as the
        /// disposable.
        /// </summary>
        public override IDisposable Bind(NightHornAutomationHourViewModel viewModel)
        {
            _root.SetRotation(viewModel.Rotation);
            _hour.AddToClassList(viewModel.VariationClassName);

            if (viewModel.IsFirstOrLast)
            {
                var firstLastIcon = new VisualElement();
                _root.Add(firstLastIcon);
                
                firstLastIcon.AddToClassList("first-or-last");
                firstLastIcon.AddToClassList(viewModel.FirstOrLastClassName);
            }
            
            return this;
        }
    }
}
