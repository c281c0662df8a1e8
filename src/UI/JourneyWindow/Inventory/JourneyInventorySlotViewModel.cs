/*
 * Backs one slot of a journey inventory and moves its contents into the other inventory on click.
 * A left click moves one unit, or a full slot's worth with either Shift key held. A right click
 * always moves a full slot's worth.
 */
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Journeys.Inventory;
using UnityEngine;

namespace RALVALOR.Game.UI.JourneyWindow.Inventory;

public class JourneyInventorySlotViewModel
{
    private readonly IJourneyInventorySlot _slot;
    private readonly IJourneyInventory _inventory;
    private readonly IJourneyInventory _otherInventory;
    private readonly bool _allowClickSlotIfOtherEmpty;

    public JourneyInventorySlotViewModel(IJourneyInventorySlot slot, IJourneyInventory inventory,
        IJourneyInventory otherInventory, bool allowClickSlotIfOtherEmpty)
    {
        _slot = slot;
        _inventory = inventory;
        _otherInventory = otherInventory;
        _allowClickSlotIfOtherEmpty = allowClickSlotIfOtherEmpty;
    }

    /// <summary>
    /// Maps the slot's concrete type to a style class; a slot of any other type gets an empty
    /// string.
    /// </summary>
    public string TypeClass => _slot switch
    {
        JourneyItemInventorySlot _ => "journey-item",
        JourneyResourceInventorySlot _ => "resource",
        _ => string.Empty
    };

    public string IconClass => _slot.Identifier.IconClass;

    /// <summary>
    /// Handed out as a delegate, so the description is read when it is shown rather than when this
    /// view model is built.
    /// </summary>
    public System.Func<string> Description => () => _slot.Identifier.Description;

    public void LeftClickSlot()
    {
        ClickSlot(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift));
    }

    public void RightClickSlot()
    {
        ClickSlot(true);
    }

    private void ClickSlot(bool fullSlot)
    {
        // Clicks on an empty slot do nothing. When clicking with an empty counterpart is not
        // allowed, clicks also do nothing while the other inventory holds nothing.
        if (_slot.Amount == 0 || !_allowClickSlotIfOtherEmpty && !_otherInventory.HasAny)
        {
            return;
        }

        FabricEventManager.PostEvent(FabricEventName.UiClick);
        // Capped by what the slot holds. Example: with 7 held and 5 per slot, a full-slot click
        // tries 5 and a plain click tries 1. With 3 held, a full-slot click tries 3.
        int amount = Mathf.Min(_slot.Amount, fullSlot ? _slot.AmountPerSlot : 1);
        int amountAdded = _otherInventory.AddUntilSlotIsFull(_slot.Identifier, amount);
        _inventory.Remove(_slot, amount - amountAdded);
    }

    public string Amount => $"{_slot.Amount}";

    public bool DisplayAmount => _slot.DisplayAmount;
}
