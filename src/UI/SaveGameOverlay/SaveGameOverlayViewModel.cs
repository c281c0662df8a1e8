/*
 * Gives the save overlay its localized "saving" text, followed by an ellipsis.
 */
#nullable enable

using RALVALOR.Core.Localization;

namespace RALVALOR.Game.UI.SaveGameOverlay
{
    public class SaveGameOverlayViewModel
    {
        public string SavingLabel => LocaKeys.Saving.Localize() + "...";
    }
}
