/*
 * Rotates the clock-hand template by the angle stream from its view model. The view has no child
 * elements to look up, so Initialize is empty, and the subscription is disposed with the view.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;

namespace RALVALOR.Game.UI.MainControlBar.Clock.ClockHand
{
    public class ClockHandView : View<ClockHandViewModel>
    {
        protected override void Initialize()
        {
        }

        public override IDisposable Bind(ClockHandViewModel viewModel)
        {
            TemplateRoot.BindRotation(viewModel.Rotation).AddTo(this);
            return this;
        }
    }
}
