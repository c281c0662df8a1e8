using Cysharp.Threading.Tasks;
using RALVALOR.Core.Util.Logging;
using UniRx;

namespace RALVALOR.Core.Persistence
{
    public enum SaveGameStatus
    {
        None,
        Ongoing,
        Ok,
        Loaded,
        NoSavesPresent
    }

    public interface ISaveGameService
    {
        IReadOnlyReactiveProperty<SaveGameStatus> Status { get; }
        SaveGame SaveGame { get; }
        bool ShouldLoadFromSaveGame { get; }
        UniTask LoadAsync();
        void EnabledLoadFromSaveGame();
        void DisableLoadFromSaveGame();
        void DeleteSaveGame();
        void SetLoaded(SaveGame saveGame);
    }

    /// <summary>
    /// Reads whether there is a save game to continue, and whether the next run starts from it.
    /// </summary>
    public class SaveGameService : ISaveGameService
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(SaveGameService));

        private readonly ISaveGameStorage _saveGameStorage;
        private readonly ReactiveProperty<SaveGameStatus> _status = new(SaveGameStatus.None);

        public SaveGameService(ISaveGameStorage saveGameStorage)
        {
            _saveGameStorage = saveGameStorage;
        }

        public IReadOnlyReactiveProperty<SaveGameStatus> Status => _status;

        /// <summary>
        /// The save game last read or written (null if it could not be read).
        /// </summary>
        public SaveGame SaveGame { get; private set; }

        public bool ShouldLoadFromSaveGame { get; private set; }

        public async UniTask LoadAsync()
        {
            _status.Value = SaveGameStatus.Ongoing;
            string content = _saveGameStorage.HasSaveGame ? await _saveGameStorage.LoadSaveGameAsync() : null;
            SaveGame = SaveGame.FromJson(content);
            _status.Value = string.IsNullOrWhiteSpace(content) ? SaveGameStatus.None : SaveGameStatus.Ok;
            Logger.LogInfo($"Save game status: {_status.Value}");
        }

        public void EnabledLoadFromSaveGame()
        {
            ShouldLoadFromSaveGame = true;
        }

        public void DisableLoadFromSaveGame()
        {
            ShouldLoadFromSaveGame = false;
        }

        public void DeleteSaveGame()
        {
            if (_saveGameStorage.HasSaveGame)
            {
                _saveGameStorage.DeleteSaveGame();
            }

            SaveGame = null;
            _status.Value = SaveGameStatus.None;
        }

        /// <summary>
        /// The run now in play was restored from or written to this save game.
        /// </summary>
        public void SetLoaded(SaveGame saveGame)
        {
            SaveGame = saveGame;
            _status.Value = SaveGameStatus.Loaded;
        }
    }
}
