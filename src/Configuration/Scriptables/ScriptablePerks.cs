/*
 * Editor-created asset that holds the perk definitions, set in the Inspector and exposed
 * read-only.
 */
using RALVALOR.Core.Models.Perks.Definitions;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "Perks", menuName = "RALVALOR/Perks")]
    public class ScriptablePerks : ScriptableObject
    {
        [SerializeField] private PerkDefinitions perks;

        public PerkDefinitions Perks => perks;
    }
}
