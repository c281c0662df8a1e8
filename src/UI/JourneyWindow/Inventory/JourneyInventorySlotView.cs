/*
 * Binds one journey inventory slot to its template: type and icon classes, a tooltip on the icon,
 * left and right click handlers, and an amount label whose visibility comes from the view model.
 * The class names and amount text are copied when Bind runs. The click bindings are added to the
 * view, which Bind returns as its disposable.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Journeys.Inventory;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Inventory
{
    public class JourneyInventorySlotView : View<JourneyInventorySlotViewModel>
    {
        [Q("root")]
        private VisualElement _root = null!;
        [Q("amount-label")]
        private Label _amountLabel = null!;
        [Q("inventory-slot-icon")]
        private VisualElement _icon = null!;

        public override IDisposable Bind(JourneyInventorySlotViewModel viewModel)
        {
            _root.AddToClassList(viewModel.TypeClass);
            // Clears any earlier resource icon class first, so a reused element ends up with only
            // the new icon class.
            _icon.RemoveFromClassList(name => name.StartsWith("icon--resource"));
            _icon.AddToClassList(viewModel.IconClass);
            _icon.BindTooltip(viewModel.Description, false);
            TemplateRoot.BindLeftClick(viewModel.LeftClickSlot).AddTo(this);
            TemplateRoot.BindRightClick(viewModel.RightClickSlot).AddTo(this);
            _amountLabel.SetVisibility(viewModel.DisplayAmount);
            _amountLabel.text = viewModel.Amount;

            return this;
        }
    }
}
