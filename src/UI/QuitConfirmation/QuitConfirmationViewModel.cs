/*
 * Supplies the quit dialog's localized texts and its two actions. Closing plays a back sound and
 * runs the callback supplied by the owner. Quitting logs, plays a quit sound and asks the scene
 * loader to quit the game.
 */
using System;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;

namespace RALVALOR.Game.UI.QuitConfirmation
{
    public class QuitConfirmationViewModel
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(QuitConfirmationViewModel));
        private readonly ISceneLoader _sceneLoader;
        private readonly Action _closeAction;

        private static readonly LocaKey QuitLocaKey = new LocaKey(TableReferenceId.UI, "game.quitGame");

        public QuitConfirmationViewModel(ISceneLoader sceneLoader, Action closeAction)
        {
            _sceneLoader = sceneLoader;
            _closeAction = closeAction;
        }

        /// <summary>
        /// The description is chosen by the current game type setting and is localized again on
        /// each read.
        /// </summary>
        public string Description => GameSettings.Type.ToQuitConfirmationDescriptionLocaKey().Localize();
        /// <summary>
        /// The quit caption is shown in all capitals.
        /// </summary>
        public string QuitButtonCaption => QuitLocaKey.Localize().ToAllcaps();

        public void Close()
        {
            FabricEventManager.PostEvent(FabricEventName.ButtonBackSound);
            _closeAction.Invoke();
        }

        public void Quit()
        {
            Logger.LogInfo("Quit Game");
            FabricEventManager.PostEvent(FabricEventName.ButtonQuit);
            _sceneLoader.QuitGame();
        }
    }
}
