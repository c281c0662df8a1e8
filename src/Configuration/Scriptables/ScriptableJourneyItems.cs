/*
 * Editor-created asset that holds the journey item definitions, set in the Inspector and exposed
 * through a read-only property.
 */
using RALVALOR.Core.Models.Journeys.Perks;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "JourneyItems", menuName = "RALVALOR/Journey/Items")]
    public class ScriptableJourneyItems : ScriptableObject
    {
        [SerializeField] private JourneyItemDefinitions journeyItems;
        
        public JourneyItemDefinitions JourneyItems => journeyItems;
    }
}
