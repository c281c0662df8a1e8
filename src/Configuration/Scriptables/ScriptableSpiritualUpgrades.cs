/*
 * Editor-created asset that holds the spiritual upgrade definitions, set in the Inspector and
 * exposed through a read-only property.
 */
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "SpiritualUpgrades", menuName = "RALVALOR/Spiritual Upgrades")]
    public class ScriptableSpiritualUpgrades : ScriptableObject
    {
        [SerializeField] private SpiritualUpgrades spiritualUpgrades;

        public SpiritualUpgrades SpiritualUpgrades => spiritualUpgrades;
    }
}
