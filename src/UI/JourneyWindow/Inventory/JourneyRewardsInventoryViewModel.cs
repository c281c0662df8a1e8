/*
 * Adds the reward actions to an inventory panel: moving everything into the other inventory, or
 * discarding the rewards once the player confirms in a dialog.
 */
using System;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys.Inventory;
using RALVALOR.Game.UI.Dialogs;
using RALVALOR.Game.UI.Dialogs.ConfirmationDialog;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow.Inventory;

public class JourneyRewardsInventoryViewModel : JourneyInventoryViewModel
{
    public static LocaKey InventoryRewardsDiscardConfirmationLocaKey =
        new(TableReferenceId.Journey, "inventory.rewards.discardConfirmation");

    public JourneyRewardsInventoryViewModel(IJourneyInventory inventory, IJourneyInventory otherInventory, bool isInventoryTransfer,
        bool isAllowAddNewItems, bool isMarkTakingEnabled) : base(inventory, otherInventory, isInventoryTransfer, isAllowAddNewItems,
        isMarkTakingEnabled)
    {
    }

    public void TakeAll()
    {
        FabricEventManager.PostEvent(FabricEventName.UiTurnPage);
        TransferAllToOtherInventory();
    }

    /// <summary>
    /// Each call opens a new confirmation dialog and returns the subscription to its result. The
    /// inventory is cleared only when the result is Confirmed; any other status leaves it
    /// untouched.
    /// </summary>
    public IDisposable Close() => UIDialogs.OpenConfirmationDialog(InventoryRewardsDiscardConfirmationLocaKey.Localize())
        .Subscribe(status =>
        {
            if (status == ConfirmationDialogStatus.Confirmed)
            {
                ClearInventory();
            }
        });
}
