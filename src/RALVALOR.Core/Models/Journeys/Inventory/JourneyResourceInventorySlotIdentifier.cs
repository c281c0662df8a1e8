/*
 * Identifies a resource in an inventory. Identifiers for the same resource type are equal and
 * share one hash, so slots are matched by type.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Journeys.Inventory
{
    /// <summary>
    /// A resource; a slot holds a stack of it.
    /// </summary>
    public sealed class JourneyResourceInventorySlotIdentifier : IJourneyInventorySlotIdentifier
    {
        /// <summary>
        /// A JourneyInventory splits a resource into stacks of this size: 23 wood takes three slots
        /// of 10, 10 and 3.
        /// </summary>
        public const int StackSize = 10;

        public JourneyResourceInventorySlotIdentifier(ResourceType resourceType)
        {
            ResourceType = resourceType;
        }

        public ResourceType ResourceType { get; }

        /// <summary>
        /// The resource type's name in kebab case after a fixed prefix.
        /// </summary>
        public string IconClass => $"icon--resource-{ResourceType.ToKebabCase()}";

        public string Description => ResourceType.ToNameLocaKey().Localize();

        public int AmountPerSlot => StackSize;

        public IJourneyInventorySlot CreateSlot(int amount)
        {
            return new JourneyResourceInventorySlot(this, amount);
        }

        public override bool Equals(object obj)
        {
            return obj is JourneyResourceInventorySlotIdentifier other && other.ResourceType == ResourceType;
        }

        public override int GetHashCode()
        {
            return ResourceType.GetHashCode();
        }
    }
}
