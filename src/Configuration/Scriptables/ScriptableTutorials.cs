/*
 * Editor-created asset that holds the tutorial definitions, with the Tutorials type written by its
 * full namespace on both the field and the property.
 */
using RALVALOR.Core.Models.Tutorials.Definitions;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "Tutorials", menuName = "RALVALOR/Tutorials")]
    public class ScriptableTutorials : ScriptableObject
    {
        [SerializeField] private RALVALOR.Core.Models.Tutorials.Definitions.Tutorials tutorials;

        public RALVALOR.Core.Models.Tutorials.Definitions.Tutorials Tutorials => tutorials;
    }
}
