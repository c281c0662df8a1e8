/*
 * Lists named save games as an editor-created asset, each entry backed by a text asset whose text
 * Content reads on every access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Game.Cheats
{
    [Serializable]
    public class CheatSaveGame
    {
        [SerializeField] private string name;
        [SerializeField] private TextAsset file;
        [SerializeField, TextArea] private string description;
        
        /// <summary>
        /// The constructor sets only the name and file; description keeps its default.
        /// </summary>
        public CheatSaveGame(string name, TextAsset file)
        {
            this.name = name;
            this.file = file;
        }
        
        public string Name => name;
        public string Content => file.text;
    }
    
    [CreateAssetMenu(fileName = "CheatSaveGames", menuName = "RALVALOR/Cheats/Save Games")]
    public class CheatSaveGames : ScriptableObject
    {
        [SerializeField] private List<CheatSaveGame> saveGames;

        public List<CheatSaveGame> SaveGames => saveGames;
    }
}
