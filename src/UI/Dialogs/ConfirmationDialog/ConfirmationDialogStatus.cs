/*
 * Outcome of a confirmation dialog: confirmed or canceled.
 */
namespace RALVALOR.Game.UI.Dialogs.ConfirmationDialog {
    public enum ConfirmationDialogStatus {
        Confirmed,
        Canceled
    }
}
