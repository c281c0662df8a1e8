/*
 * Binds one trade resource row to a TradeResourceViewModel: state classes on the root, the
 * resource icon, two amount labels and click handlers on the icon and step buttons. Every
 * subscription is added to the view, and Bind returns the view itself as the disposable.
 */
namespace RALVALOR.Game.UI.SelectedTradeRoute {
    using System;
    using RALVALOR.Game.Util.UiToolkit.Extensions;
    using UnityEngine.UIElements;

    public class TradeResourceView : View<TradeResourceViewModel> {
        public override IDisposable Bind(TradeResourceViewModel viewModel) {
            // Both toggle classes follow the view model's name-and-flag tuples.
            _root.BindClass(viewModel.CanBeChangedClassName).AddTo(this);
            _root.BindClass(viewModel.WasChangedClassName).AddTo(this);

            // A left click on the icon adds like the increment button, and a right click clears
            // the whole amount.
            _resourceIcon.BindLeftClick(viewModel.Increment).AddTo(this);
            _resourceIcon.BindRightClick(viewModel.Clear).AddTo(this);
            // Icon classes from an earlier bind are stripped first, so a reused view carries only
            // the current resource's icon.
            _resourceIcon.RemoveFromClassList(name => name.StartsWith("icon--resource-"));
            _resourceIcon.AddToClassList(viewModel.ResourceIconClassName);

            _amountInStorageLabel.Bind(viewModel.AmountInStorage).AddTo(this);
            _amountToTradeLabel.Bind(viewModel.AmountToTrade).AddTo(this);

            // Right clicks step by the batch size whether or not Shift is held.
            _decrementAmountToTradeButton
                .BindLeftClick(viewModel.Decrement).AddTo(this);
            _decrementAmountToTradeButton
                .BindRightClick(viewModel.DecrementBatch).AddTo(this);
            _incrementAmountToTradeButton
                .BindLeftClick(viewModel.Increment).AddTo(this);
            _incrementAmountToTradeButton
                .BindRightClick(viewModel.IncrementBatch).AddTo(this);

            return this;
        }

        [Q("root")]                          private VisualElement _root;
        [Q("resource-icon")]                 private VisualElement _resourceIcon;
        [Q("amount-in-storage")]             private Label         _amountInStorageLabel;
        [Q("amount-to-trade")]               private Label         _amountToTradeLabel;
        [Q("decrement-amount-to-trade")]     private Button        _decrementAmountToTradeButton;
        [Q("increment-amount-to-trade")]     private Button        _incrementAmountToTradeButton;
    }
}
