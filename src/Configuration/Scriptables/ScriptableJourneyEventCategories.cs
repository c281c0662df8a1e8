/*
 * Editor-created asset holding journey event categories; the field starts as a new instance, so a
 * freshly created asset has a value.
 */
using RALVALOR.Core.Models.Journeys.Events.Categories;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "JourneyEventCategories", menuName = "RALVALOR/Journey/EventCategories")]
    public class ScriptableJourneyEventCategories : ScriptableObject
    {
        [SerializeField] private JourneyEventCategories eventCategories = new();

        public JourneyEventCategories EventCategories => eventCategories;
    }
}
