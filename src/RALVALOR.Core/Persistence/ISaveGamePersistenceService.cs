/*
 * Restores a run by reading the save game text synchronously from storage and parsing it. Each
 * persistent service then reads its part of the game data, in list order. Only after all of them
 * succeed is the save game recorded as loaded.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Util.Logging;

namespace RALVALOR.Core.Persistence
{
    public interface ISaveGamePersistenceService
    {
        bool Restore();
    }

    /// <summary>
    /// Reads the save game back into the services of the run.
    /// </summary>
    public class SaveGamePersistenceService : ISaveGamePersistenceService
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(SaveGamePersistenceService));

        private readonly List<IPersistentService> _services;
        private readonly ISaveGameStorage _saveGameStorage;
        private readonly ISaveGameService _saveGameService;

        public SaveGamePersistenceService(List<IPersistentService> services, ISaveGameStorage saveGameStorage,
            ISaveGameService saveGameService)
        {
            _services = services;
            _saveGameStorage = saveGameStorage;
            _saveGameService = saveGameService;
        }

        /// <summary>
        /// False if the save game is missing or broken.
        /// </summary>
        public bool Restore()
        {
            // FromJson gives null for text that cannot be parsed or that has no tick, and the
            // shown file storage gives null text when no file exists.
            SaveGame saveGame = SaveGame.FromJson(_saveGameStorage.LoadSaveGame());
            if (saveGame == null)
            {
                Logger.LogWarning("The save game could not be read.");
                return false;
            }

            // If a service throws, the loop stops. Services earlier in the list keep the state
            // they already read, and the save game is not marked as loaded.
            try
            {
                foreach (IPersistentService service in _services)
                {
                    service.ReadFrom(saveGame.GameData);
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                return false;
            }

            // This is reached only when every service read its part without throwing.
            _saveGameService.SetLoaded(saveGame);
            return true;
        }
    }
}
