/*
 * Shows the open-trade-route button only for trade route buildings. For those it sets the root to
 * flex, binds the button's enabled state and click, and sets the localized label once. Other
 * buildings hide the root.
 */
using System;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.TradeRoute
{
    public class TradeRouteView : View<TradeRouteViewModel>
    {
        [Q("open-trade-route-button")]
        Button _openTradeRouteButton;

        public override IDisposable Bind(TradeRouteViewModel viewModel)
        {
            if (viewModel.HasTradeRoute)
            {
                TemplateRoot.style.display = DisplayStyle.Flex;
                _openTradeRouteButton
                    .BindEnabled(viewModel.CanOpenTradeRoute)
                    .AddTo(this);
                _openTradeRouteButton
                    .Bind(viewModel.OpenTradeRoute)
                    .AddTo(this);
                _openTradeRouteButton.text = viewModel.OpenTradeRouteButtonLabel;
            }
            else
            {
                TemplateRoot.style.display = DisplayStyle.None;
            }

            return this;
        }
    }
}
