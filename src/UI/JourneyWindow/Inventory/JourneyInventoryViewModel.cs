/*
 * Turns a journey inventory into a list of slot view models and decides whether its panel shows.
 * The counterpart inventory is kept as the target of slot clicks and bulk transfers. Subclasses
 * reach the bulk transfer and the clearing through the protected methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Journeys.Inventory;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow.Inventory;

public class JourneyInventoryViewModel
{
    private readonly IJourneyInventory _inventory;
    private readonly IJourneyInventory _otherInventory;
    private readonly bool _visible;
    private readonly bool _visibleIfEmpty;
    private readonly bool _allowClickSlotIfOtherEmpty;

    public JourneyInventoryViewModel(IJourneyInventory inventory, IJourneyInventory otherInventory, bool isInventoryTransfer,
        bool isAllowAddNewItems, bool isMarkTakingEnabled)
    {
        _inventory = inventory;
        _otherInventory = otherInventory;
        // The constructor flags are stored under other names. isInventoryTransfer sets overall
        // visibility, isAllowAddNewItems keeps the panel visible when empty, and
        // isMarkTakingEnabled lets slots be clicked while the other inventory is empty.
        _visible = isInventoryTransfer;
        _visibleIfEmpty = isAllowAddNewItems;
        _allowClickSlotIfOtherEmpty = isMarkTakingEnabled;
    }

    /// <summary>
    /// Hidden outright unless visible. Otherwise the panel is always shown if it is allowed when
    /// empty, and else shown only while the inventory has contents, re-checked on every change.
    /// </summary>
    public IObservable<bool> IsVisible => !_visible ?
        Observable.Return(false) :
        _visibleIfEmpty ? Observable.Return(true) : _inventory.OnChangedAsObservable().Select(_ => _inventory.HasAny);

    public IObservable<IEnumerable<JourneyInventorySlotViewModel>> SlotViewModels => _inventory.OnChangedAsObservable()
        .Select(_ =>
        {
            var slots = new List<IJourneyInventorySlot>();
            // Zero-amount slots are dropped, then the list is padded with the shared empty
            // placeholder. Example: capacity 6 with 4 filled slots gives 4 filled entries followed
            // by 2 empty ones.
            slots.AddRange(_inventory.Slots.Where(slot => slot.Amount > 0));
            slots.AddRange(Enumerable.Repeat<IJourneyInventorySlot>(JourneyEmptyInventorySlot.Instance,
                _inventory.Capacity - slots.Count));
            // Every entry, placeholders included, gets a slot view model; a placeholder click is
            // ignored because its amount check fails first.
            return slots.Select(slot =>
                new JourneyInventorySlotViewModel(slot, _inventory, _otherInventory, _allowClickSlotIfOtherEmpty));
        });

    protected void TransferAllToOtherInventory()
    {
        _inventory.TransferAllToOtherInventory(_otherInventory);
    }

    protected void ClearInventory()
    {
        _inventory.Clear();
    }
}
