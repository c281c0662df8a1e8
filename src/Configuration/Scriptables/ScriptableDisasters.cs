/*
 * Editor-created asset that holds the disaster definitions, set in the Inspector and exposed
 * through a read-only property.
 */
using RALVALOR.Core.Models.Disasters.Definitions;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "Disasters", menuName = "RALVALOR/Disasters")]
    public class ScriptableDisasters : ScriptableObject
    {
        [SerializeField] private DisasterDefinitions disasters;

        public DisasterDefinitions Disasters => disasters;
    }
}
