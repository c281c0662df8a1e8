/*
 * A fixed number of slots, each a stack of one item or resource. Adding fills a matching slot that
 * has room before opening a new one, removing drops slots that reach zero, and every add, removal
 * or clear signals subscribers. The static helpers work on any journey inventory through the
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace RALVALOR.Core.Models.Journeys.Inventory
{
    /// <summary>
    /// A number of slots, each holding a stack of one thing.
    /// </summary>
    public class JourneyInventory : IJourneyInventory
    {
        /// <summary>
        /// Kept in the order the slots were opened; removal by identifier starts from the end.
        /// </summary>
        private readonly List<JourneyInventorySlot> _slots = new();
        private readonly Subject<Unit> _changed = new();

        public JourneyInventory(int capacity)
        {
            Capacity = capacity;
        }

        public int Capacity { get; }

        public IReadOnlyList<IJourneyInventorySlot> Slots => _slots;

        public bool HasAny => _slots.Count > 0;

        public int Amount(JourneyItemInventorySlotIdentifier slotIdentifier)
        {
            return Amount((IJourneyInventorySlotIdentifier)slotIdentifier);
        }

        public int Amount(JourneyResourceInventorySlotIdentifier slotIdentifier)
        {
            return Amount((IJourneyInventorySlotIdentifier)slotIdentifier);
        }

        public int Amount(IJourneyInventorySlotIdentifier identifier)
        {
            // Sums every slot holding the same thing; identifiers compare by item or resource
            // type, not by instance.
            return _slots.Where(slot => slot.Identifier.Equals(identifier)).Sum(slot => slot.Amount);
        }

        public int AddUntilSlotIsFull(IJourneyInventorySlotIdentifier identifier, int amount)
        {
            var slot = _slots.FirstOrDefault(s => s.Identifier.Equals(identifier) && s.SpaceLeft > 0);
            if (slot == null)
            {
                if (_slots.Count >= Capacity)
                {
                    return amount;
                }

                // The identifier's CreateSlot must return a JourneyInventorySlot for this cast.
                slot = (JourneyInventorySlot)identifier.CreateSlot(0);
                _slots.Add(slot);
            }

            // Example: a wood slot at 8 with 5 to add takes 2 (10 - 8), and 3 are returned.
            int added = Math.Min(amount, slot.SpaceLeft);
            slot.Amount += added;
            _changed.OnNext(Unit.Default);
            return amount - added;
        }

        public void AddAll(IJourneyInventorySlotIdentifier identifier, int amount)
        {
            AddAll(this, identifier, amount);
        }

        /// <summary>
        /// Adds as much of the amount as there is room for, filling slots one after the other.
        /// </summary>
        /// <returns>How many did not fit.</returns>
        public static int AddAll(IJourneyInventory inventory, IJourneyInventorySlotIdentifier identifier, int amount)
        {
            int left = amount;
            while (left > 0)
            {
                int before = left;
                left = inventory.AddUntilSlotIsFull(identifier, left);
                // A call that places nothing means the inventory is full, which ends the loop.
                // With 5 wood, a slot at 8 and one free slot, the first call places 2 and the
                // second opens a slot for 3.
                if (left == before)
                {
                    break;
                }
            }

            return left;
        }

        /// <summary>
        /// Moves as much of each slot as the other inventory takes.
        /// </summary>
        public static void TransferAll(IJourneyInventory from, IJourneyInventory to)
        {
            // Iterates a copy because Remove can drop slots from the list. Each slot loses only
            // what the target took, so 10 wood with room for 6 leaves 4.
            foreach (var slot in from.Slots.ToList())
            {
                int amount = slot.Amount;
                from.Remove(slot, amount - AddAll(to, slot.Identifier, amount));
            }
        }

        public void Remove(IJourneyInventorySlot slot, int amount)
        {
            // Expects a slot of this inventory; the removal is capped at what the slot holds.
            var ownSlot = (JourneyInventorySlot)slot;
            ownSlot.Amount -= Math.Min(amount, ownSlot.Amount);
            if (ownSlot.Amount == 0)
            {
                _slots.Remove(ownSlot);
            }

            _changed.OnNext(Unit.Default);
        }

        /// <summary>
        /// Removes up to the amount of the thing, from its last slots first.
        /// </summary>
        public void Remove(IJourneyInventorySlotIdentifier identifier, int amount)
        {
            // With wood slots of 10 and 4 and 6 to remove, the 4 goes with its slot, then the 10
            // drops to 8; the remaining slots get removals of zero, which still signal a change.
            foreach (var slot in _slots.Where(s => s.Identifier.Equals(identifier)).Reverse().ToList())
            {
                int removed = Math.Min(amount, slot.Amount);
                Remove(slot, removed);
                amount -= removed;
            }
        }

        public void Clear()
        {
            _slots.Clear();
            _changed.OnNext(Unit.Default);
        }

        public void TransferAllToOtherInventory(IJourneyInventory otherInventory)
        {
            TransferAll(this, otherInventory);
        }

        public List<JourneysData.SlotData> ToData()
        {
            return _slots.Select(slot => slot.Identifier is JourneyItemInventorySlotIdentifier item
                ? new JourneysData.SlotData { isItem = true, item = item.JourneyItem, amount = slot.Amount }
                : new JourneysData.SlotData
                {
                    resourceType = ((JourneyResourceInventorySlotIdentifier)slot.Identifier).ResourceType,
                    amount = slot.Amount
                }).ToList();
        }

        public void Restore(IEnumerable<JourneysData.SlotData> slots)
        {
            // Clear signals once and each add signals again. Saved slots are re-added in order, so
            // partial stacks merge (wood 6 and 6 come back as 10 and 2), and whatever exceeds the
            // capacity is dropped.
            Clear();
            foreach (var slot in slots)
            {
                AddAll(slot.isItem
                    ? new JourneyItemInventorySlotIdentifier(slot.item)
                    : new JourneyResourceInventorySlotIdentifier(slot.resourceType), slot.amount);
            }
        }

        public IObservable<Unit> OnChangedAsObservable()
        {
            // New subscribers get one signal at once, then one per change.
            return _changed.StartWith(Unit.Default);
        }
    }
}
