/*
 * Shows the gateway controls only when the selected building is a shepherd's gateway. In that case
 * it binds a status CSS class onto the root, the start button's click and the cooldown label. For
 * any other building the root is hidden and nothing is subscribed.
 */
using System;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.ShepherdsGateway
{
    public class ShepherdsGatewayView : View<ShepherdsGatewayViewModel>
    {
        [Q("start-button")] Button _startButton;

        [Q("cooldown-timer")] Label _cooldownTimerLabel;

        public override IDisposable Bind(ShepherdsGatewayViewModel viewModel)
        {
            TemplateRoot.SetDisplay(viewModel.IsShepherdsGatewayBuilding);
            if (viewModel.IsShepherdsGatewayBuilding)
            {
                // The predicate picks out classes starting with "gate-". This matches the prefix
                // that StatusClassName builds, so other classes on the root are not treated as
                // status classes.
                TemplateRoot
                    .BindClass(viewModel.StatusClassName, className => className.StartsWith("gate-"))
                    .AddTo(this);
                _startButton
                    .Bind(viewModel.Click)
                    .AddTo(this);
                _cooldownTimerLabel
                    .Bind(viewModel.CooldownText)
                    .AddTo(this);
            }

            return this;
        }
    }
}
