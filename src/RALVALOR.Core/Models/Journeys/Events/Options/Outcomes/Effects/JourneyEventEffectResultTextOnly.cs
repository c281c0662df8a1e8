/*
 * Result of a fear, discontent, resource or explorer-loss effect. The same type, amount and
 * resource type drive the shown text, the description, the stats preview and Apply, each of which
 * switches on the type.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys.Inventory;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects
{
    /// <summary>
    /// A change of the explorers' fear or discontent, resources found or an explorer lost.
    /// </summary>
    public class JourneyEventEffectResultTextOnly : IJourneyEventEffectResultTextOnly
    {
        private readonly JourneyEventEffectType _type;
        private readonly float _amount;
        private readonly ResourceType _resourceType;

        public JourneyEventEffectResultTextOnly(JourneyEventEffectType type, float amount, ResourceType resourceType)
        {
            _type = type;
            _amount = amount;
            _resourceType = resourceType;
        }

        /// <summary>
        /// Resource amounts show as signed whole numbers (5 gives +5, -3 gives -3); explorer loss
        /// shows only its description; other types show up to one decimal (1.5 gives +1.5, 2 gives
        /// +2).
        /// </summary>
        public string Text => _type switch
        {
            JourneyEventEffectType.Resource => $"{_amount:+0;-0} {_resourceType.ToNameLocaKey().Localize()}",
            JourneyEventEffectType.LoseRandomExplorer => DescriptionLocaKey.Localize(),
            _ => $"{_amount:+0.#;-0.#} {_type.ToNameLocaKey().Localize()}"
        };

        public string ShortDescription => Text;

        /// <summary>
        /// Amount and resource name are passed whatever the type.
        /// </summary>
        public string Description => DescriptionLocaKey.Format(new
        {
            amount = _amount,
            resource = _resourceType.ToNameLocaKey().Localize()
        });

        /// <summary>
        /// Resource amounts are cast to int, dropping fractions (2.7 food counts as 2), and only
        /// food and wood are counted; any other resource or effect type changes nothing.
        /// </summary>
        public JourneyStatsChanges StatsChanges => _type switch
        {
            JourneyEventEffectType.Fear => new JourneyStatsChanges(_amount, 0f, 0, 0),
            JourneyEventEffectType.Discontent => new JourneyStatsChanges(0f, _amount, 0, 0),
            JourneyEventEffectType.Resource => new JourneyStatsChanges(0f, 0f,
                _resourceType == ResourceType.Food ? (int)_amount : 0,
                _resourceType == ResourceType.Wood ? (int)_amount : 0),
            _ => JourneyStatsChanges.None
        };

        private LocaKey DescriptionLocaKey => _type.ToDescriptionLocaKey();

        public void Apply(Journey journey)
        {
            switch (_type)
            {
                case JourneyEventEffectType.Fear:
                    journey.Explorers.ChangeFear(_amount);
                    break;
                case JourneyEventEffectType.Discontent:
                    journey.Explorers.ChangeDiscontent(_amount);
                    break;
                case JourneyEventEffectType.Resource:
                    // Found resources go to the rewards, not to the carried inventory; whatever
                    // exceeds the free room there is dropped.
                    journey.RewardsInventory.AddAll(new JourneyResourceInventorySlotIdentifier(_resourceType), (int)_amount);
                    break;
                case JourneyEventEffectType.LoseRandomExplorer:
                    journey.Explorers.LoseRandomExplorer();
                    break;
                default:
                    // GetJourneyItem ends here too; the definition builds it as a separate result
                    // type.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
