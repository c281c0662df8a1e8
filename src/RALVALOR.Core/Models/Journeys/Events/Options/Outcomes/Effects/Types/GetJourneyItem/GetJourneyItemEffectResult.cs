/*
 * Result of finding a journey item: its texts name the localized item, it changes no stats, and
 * Apply adds one of the item to the journey's rewards.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys.Inventory;

namespace RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects.Types.GetJourneyItem
{
    /// <summary>
    /// The explorers find a journey item; it lands among the rewards.
    /// </summary>
    public class GetJourneyItemEffectResult : IJourneyEventEffectResult
    {
        public GetJourneyItemEffectResult(JourneyItem item)
        {
            Item = item;
        }

        public JourneyItem Item { get; }

        public string ShortDescription => $"+ {Item.ToNameLocaKey().Localize()}";

        public string Description => JourneyEventEffectType.GetJourneyItem.ToDescriptionLocaKey()
            .Format(new { item = Item.ToNameLocaKey().Localize() });

        public JourneyStatsChanges StatsChanges => JourneyStatsChanges.None;

        public void Apply(Journey journey)
        {
            // An item needs a slot of its own, so when every rewards slot is taken the item is not
            // added.
            journey.RewardsInventory.AddAll(new JourneyItemInventorySlotIdentifier(Item), 1);
        }
    }
}
