/*
 * Supplies the disclaimer window's texts and confirm action. The title and description keys come
 * from the build type. Confirming plays the click sound and asks the UI element service to show
 * the result window.
 */
#nullable enable

using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;

namespace RALVALOR.Game.UI.ResultWindowDisclaimer
{
    public class ResultWindowDisclaimerViewModel
    {
        private static readonly LocaKey ConfirmButtonLocaKey = new(TableReferenceId.MainTable,
            "resultWindowDisclaimer.confirm");

        private readonly IUIElementService _uiElementService;

        public ResultWindowDisclaimerViewModel(IUIElementService uiElementService)
        {
            _uiElementService = uiElementService;
        }

        public string ConfirmButton => ConfirmButtonLocaKey.Localize().ToAllcaps();
        /// <summary>
        /// Title and description both follow GameSettings.Type, so each build type can show its own
        /// disclaimer text.
        /// </summary>
        public string Title => GameSettings.Type.ToResultWindowDisclaimerTitleLocaKey().Localize();
        public string Description => GameSettings.Type.ToResultWindowDisclaimerDescriptionLocaKey().Localize();

        /// <summary>
        /// The disclaimer comes before the result window: confirming asks the service to show
        /// ResultWindow. Nothing here hides the disclaimer itself.
        /// </summary>
        public void Confirm()
        {
            FabricEventManager.PostEvent(FabricEventName.GUIButtonClick);
            _uiElementService.ShowUiElement(UIElementId.ResultWindow);
        }
    }
}
