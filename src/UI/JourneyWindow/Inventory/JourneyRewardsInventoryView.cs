/*
 * Extends the inventory panel for rewards. The base binding handles visibility and slots, and two
 * extra buttons call TakeAll and Close.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Inventory;

public class JourneyRewardsInventoryView : JourneyInventoryView, IView<JourneyRewardsInventoryViewModel>
{
    [Q("take-all")] private Button _takeAllButton;
    [Q("close-rewards-button")] private Button _closeRewardsButton;

    /// <summary>
    /// This implements the rewards view interface rather than overriding, so it runs the base
    /// binding first and then wires the extra buttons.
    /// </summary>
    public IDisposable Bind(JourneyRewardsInventoryViewModel viewModel)
    {
        base.Bind(viewModel);
        _takeAllButton.Bind(viewModel.TakeAll).AddTo(this);
        _closeRewardsButton.Bind(viewModel.Close).AddTo(this);
        return this;
    }
}
