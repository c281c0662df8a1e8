/*
 * Editor-created asset that holds the inner conflict definitions, set in the Inspector and exposed
 * read-only.
 */
using RALVALOR.Core.Models.InnerConflict.Definitions;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "InnerConflicts", menuName = "RALVALOR/Inner Conflicts")]
    public class ScriptableInnerConflicts : ScriptableObject
    {
        [SerializeField] private ConflictDefinitions definitions;

        public ConflictDefinitions Definitions => definitions;
    }
}
