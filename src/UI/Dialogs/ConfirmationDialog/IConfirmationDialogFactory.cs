using System;

namespace RALVALOR.Game.UI.Dialogs.ConfirmationDialog {
    /// <summary>
    /// Opens a confirmation dialog that reports its status as an observable. CanHandleEscape gates
    /// HandleEscape.
    /// </summary>
    public interface IConfirmationDialogFactory {
        IObservable<ConfirmationDialogStatus> Open(string description, string confirmCaption, string cancelCaption);
        void HandleEscape();
        bool CanHandleEscape { get; }
    }
}
