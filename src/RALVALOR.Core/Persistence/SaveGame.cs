using System;
using UnityEngine;

namespace RALVALOR.Core.Persistence
{
    /// <summary>
    /// The save game of a run: the version of the game that wrote it and the state of the run.
    /// </summary>
    [Serializable]
    public class SaveGame
    {
        [SerializeField] private string version;
        [SerializeField] private GameData gameData;

        public SaveGame(string version, GameData gameData)
        {
            this.version = version;
            this.gameData = gameData;
        }

        public GameData GameData => gameData;

        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }

        /// <summary>
        /// The save game of the content, or null if the content is none.
        /// </summary>
        public static SaveGame FromJson(string content)
        {
            try
            {
                SaveGame saveGame = JsonUtility.FromJson<SaveGame>(content);
                return saveGame?.gameData?.tick == null ? null : saveGame;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
