/*
 * Reads, writes and deletes text files by name, with every name resolved against one root folder
 * through Path.Combine. Only writing creates that folder, so reads and deletes work on whatever is
 * already there.
 */
using System.IO;
using Cysharp.Threading.Tasks;

namespace RALVALOR.Core.Persistence
{
    /// <summary>
    /// Files below the game's data folder.
    /// </summary>
    public class FileSystem
    {
        private readonly string _rootPath;

        public FileSystem(string rootPath)
        {
            _rootPath = rootPath;
        }

        public bool Exists(string fileName)
        {
            return File.Exists(PathOf(fileName));
        }

        public string Read(string fileName)
        {
            // File.ReadAllText throws if the file does not exist, so callers check Exists first.
            return File.ReadAllText(PathOf(fileName));
        }

        public async UniTask<string> ReadAsync(string fileName)
        {
            return await File.ReadAllTextAsync(PathOf(fileName));
        }

        public async UniTask WriteAsync(string fileName, string content)
        {
            // CreateDirectory does nothing if the folder already exists; it lets the first write
            // succeed before the folder has been made.
            Directory.CreateDirectory(_rootPath);
            await File.WriteAllTextAsync(PathOf(fileName), content);
        }

        public void Delete(string fileName)
        {
            File.Delete(PathOf(fileName));
        }

        private string PathOf(string fileName)
        {
            return Path.Combine(_rootPath, fileName);
        }
    }
}
