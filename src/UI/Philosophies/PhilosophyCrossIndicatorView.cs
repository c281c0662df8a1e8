/*
 * Places the combined two-axis marker by binding its top and left percentages and its tooltip to
 * the cross indicator view model. It keeps no state of its own, and Initialize does no setup.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;

namespace RALVALOR.Game.UI.Philosophies
{
    public class PhilosophyCrossIndicatorView : View<PhilosophyCrossIndicatorViewModel>
    {
        protected override void Initialize()
        {
            
        }
        
        public override IDisposable Bind(PhilosophyCrossIndicatorViewModel viewModel)
        {
            TemplateRoot
                .BindTopInPercent(viewModel.IndicatorTop)
                .AddTo(this);
            TemplateRoot
                .BindLeftInPercent(viewModel.IndicatorLeft)
                .AddTo(this);
            // The tooltip sits on the whole marker, not on a child element.
            TemplateRoot
                .BindTooltip(viewModel.Description)
                .AddTo(this);
            return this;
        }
    }
}
