/*
 * Fills the template root with one HourView per hour view model, using each emission of the view
 * model's collection stream. Bind relies on the root captured in Initialize.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MainControlBar.Clock.Hours
{
    public class HoursView : View<HoursViewModel>
    {
        private VisualElement _root;
        
        protected override void Initialize()
        {
            _root = TemplateRoot;
        }

        public override IDisposable Bind(HoursViewModel viewModel)
        {
            _root
                .Bind(viewModel.HourViewModels, () => new HourView())
                .AddTo(this);

            return this;
        }
    }
}
