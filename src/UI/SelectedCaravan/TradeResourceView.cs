/*
 * Child view for one traded resource, showing its icon class and a live amount label.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedCaravan
{
    public class TradeResourceView : View<TradeResourceViewModel>
    {
        [Q("resource-icon")] private VisualElement _resourceIcon;
        [Q("amount-to-trade")] private Label _amountToTradeLabel;
        
        public override IDisposable Bind(TradeResourceViewModel viewModel)
        {
            // Removes any earlier resource icon class, so a reused element shows only the icon of
            // the bound resource.
            _resourceIcon.RemoveFromClassList(name => name.StartsWith("icon--resource-"));
            _resourceIcon.AddToClassList(viewModel.ResourceIconClassName);
            
            _amountToTradeLabel.Bind(viewModel.AmountToTrade).AddTo(this);
            
            return this;
        }
    }
}
