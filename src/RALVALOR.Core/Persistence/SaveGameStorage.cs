/*
 * Keeps the game's single save game as one fixed JSON file through FileSystem. Before writing, the
 * content is parsed and serialized again with System.Text.Json. A flag chooses between indented
 * and compact output.
 */
using System.Text.Json;
using Cysharp.Threading.Tasks;

namespace RALVALOR.Core.Persistence
{
    public interface ISaveGameStorage
    {
        bool HasSaveGame { get; }
        UniTask<string> LoadSaveGameAsync();
        string LoadSaveGame();
        UniTask OverrideSaveGameAsync(string content);
        void DeleteSaveGame();
    }

    /// <summary>
    /// Keeps the one save game of the game as a JSON file in the data folder.
    /// </summary>
    public class FileSystemSaveGameStorage : ISaveGameStorage
    {
        /// <summary>
        /// There is one fixed name, so each save replaces the previous file.
        /// </summary>
        private const string SaveGameFileName = "savegame.json";

        private readonly FileSystem _fileSystem;
        private readonly bool _prettySaveGameFormat;

        public FileSystemSaveGameStorage(FileSystem fileSystem, bool prettySaveGameFormat)
        {
            _fileSystem = fileSystem;
            _prettySaveGameFormat = prettySaveGameFormat;
        }

        public bool HasSaveGame => _fileSystem.Exists(SaveGameFileName);

        /// <summary>
        /// This reads without checking HasSaveGame and fails if the file is missing.
        /// SaveGameService checks HasSaveGame first.
        /// </summary>
        public UniTask<string> LoadSaveGameAsync()
        {
            return _fileSystem.ReadAsync(SaveGameFileName);
        }

        public string LoadSaveGame()
        {
            // Unlike the async read, this returns null when there is no file; SaveGame.FromJson
            // then gives null as well.
            return HasSaveGame ? _fileSystem.Read(SaveGameFileName) : null;
        }

        public UniTask OverrideSaveGameAsync(string content)
        {
            return _fileSystem.WriteAsync(SaveGameFileName, Format(content));
        }

        public void DeleteSaveGame()
        {
            _fileSystem.Delete(SaveGameFileName);
        }

        /// <summary>
        /// JsonDocument.Parse throws on text that is not valid JSON, so such content is never
        /// written. For valid content, only the layout changes with the flag.
        /// </summary>
        private string Format(string content)
        {
            using JsonDocument document = JsonDocument.Parse(content);
            return JsonSerializer.Serialize(document.RootElement, new JsonSerializerOptions { WriteIndented = _prettySaveGameFormat });
        }
    }
}
