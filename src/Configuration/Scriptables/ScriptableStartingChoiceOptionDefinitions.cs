/*
 * Editor-created asset that holds the option definitions for starting choices, set in the
 * Inspector and exposed through a read-only property.
 */
using RALVALOR.Core.Models.StartingChoices.Options;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(menuName = "RALVALOR/Starting Choice/Definitions", fileName = "Options")]
    public class ScriptableStartingChoiceOptionDefinitions : ScriptableObject
    {
        [SerializeField] private StartingChoiceOptionDefinitions definitions;

        public StartingChoiceOptionDefinitions Definitions => definitions;
    }
}
