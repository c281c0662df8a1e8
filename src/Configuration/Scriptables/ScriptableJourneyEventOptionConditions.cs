/*
 * Editor-created asset holding the conditions for journey event options; the field starts as a new
 * instance, so a freshly created asset has a value.
 */
using RALVALOR.Core.Models.Journeys.Events.Options.Conditions;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "JourneyEventOptionConditions", menuName = "RALVALOR/Journey/EventOptionConditions")]
    public class ScriptableJourneyEventOptionConditions : ScriptableObject
    {
        [SerializeField] private JourneyEventOptionConditions optionConditions = new();

        public JourneyEventOptionConditions OptionConditions => optionConditions;
    }
}
