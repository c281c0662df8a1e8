/*
 * Opens a text input dialog and returns an observable string.
 */
using System;

namespace RALVALOR.Game.UI.Dialogs.TextInputDialog {
    public interface ITextFieldDialogFactory {
        IObservable<string> Open(string description, string initialValue, string confirmCaption);
    }
}
