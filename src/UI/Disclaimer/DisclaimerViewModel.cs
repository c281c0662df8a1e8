/*
 * Supplies localized disclaimer texts chosen by the game settings type. It handles confirmation by
 * posting a click sound event and loading the main menu scene.
 */
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Util;
using UnityEngine;

namespace RALVALOR.Game.UI.Disclaimer
{
    public class DisclaimerViewModel
    {
        private static readonly LocaKey ConfirmButtonLocaKey = new LocaKey(TableReferenceId.Buttons, "disclaimer.confirm");

        private readonly SceneLoader _sceneLoader;

        public DisclaimerViewModel(SceneLoader sceneLoader)
        {
            _sceneLoader = sceneLoader;
        }
        
        /// <summary>
        /// Localized first, then converted to all caps for the button.
        /// </summary>
        public string ConfirmButton => ConfirmButtonLocaKey.Localize().ToAllcaps();

        public string Title => GameSettings.Type.ToDisclaimerTitleLocaKey().Localize();

        public string Description => GameSettings.Type.ToDisclaimerDescriptionLocaKey().Localize();

        public void Confirm()
        {
            // While a scene is loading, confirming does nothing, so repeated clicks neither play
            // the sound again nor start a second load.
            if (_sceneLoader.IsLoading)
            {
                return;
            }
        
            FabricEventManager.PostEvent(FabricEventName.ClickContinueGeneral);
            _sceneLoader.LoadMainMenuScene();
        }
    }
}
