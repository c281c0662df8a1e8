using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.UI;

namespace RALVALOR.Core.Persistence
{
    public interface IWorldSaveGameService
    {
        UniTask Save(bool continueAfterwards);
    }

    /// <summary>
    /// Writes the state of the run into the save game, behind the 'Saving...' overlay (which pauses the game).
    /// </summary>
    public class WorldSaveGameService : IWorldSaveGameService
    {
        private readonly List<IPersistentService> _services;
        private readonly ISaveGameStorage _saveGameStorage;
        private readonly ISaveGameService _saveGameService;
        private readonly IUIElementService _uiElementService;

        public WorldSaveGameService(List<IPersistentService> services, ISaveGameStorage saveGameStorage,
            ISaveGameService saveGameService, IUIElementService uiElementService)
        {
            _services = services;
            _saveGameStorage = saveGameStorage;
            _saveGameService = saveGameService;
            _uiElementService = uiElementService;
        }

        /// <summary>
        /// Saves the run; if it goes on afterwards (an autosave) the overlay is hidden again, else it stays while the
        /// player leaves the run.
        /// </summary>
        public async UniTask Save(bool continueAfterwards)
        {
            _uiElementService.ShowUiElement(UIElementId.SaveGameOverlay);

            var gameData = new GameData();
            foreach (IPersistentService service in _services)
            {
                service.WriteTo(gameData);
            }

            string content = new SaveGame(GameSettings.Version, gameData).ToJson();
            await _saveGameStorage.OverrideSaveGameAsync(content);
            _saveGameService.SetLoaded(SaveGame.FromJson(content));

            if (continueAfterwards)
            {
                _uiElementService.HideUiElement(UIElementId.SaveGameOverlay);
            }
        }
    }
}
