/*
 * Fills the template root with one NightHornAutomationHourView per hour view model, using each
 * emission of the view model's stream. The subscription lasts until this view is disposed.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MainControlBar.Clock.NightHornAutomationClock
{
    public class NightHornAutomationHoursView : View<NightHornAutomationHoursViewModel>
    {
        private VisualElement _root;
        
        protected override void Initialize()
        {
            _root = TemplateRoot;
        }

        public override IDisposable Bind(NightHornAutomationHoursViewModel viewModel)
        {
            _root
                .Bind(viewModel.HourViewModels, () => new NightHornAutomationHourView())
                .AddTo(this);
            
            return this;
        }
    }
}
