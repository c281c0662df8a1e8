/*
 * Opens an acknowledge dialog and returns an observable of UniRx Unit.
 */
using System;

namespace RALVALOR.Game.UI.Dialogs.AcknowledgeDialog {
    public interface IAcknowledgeDialogFactory {
        IObservable<UniRx.Unit> Open(string description, string confirmCaption);
    }
}
