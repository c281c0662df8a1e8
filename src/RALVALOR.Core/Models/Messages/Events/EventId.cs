/*
 * Wraps an event's name string with value equality, ordinal ordering and key building, so ids
 * built separately from the same string match in dictionaries and in Distinct.
 */
using System;
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Messages.Events
{
    /// <summary>
    /// The name of an event, as the data gives it; its texts are the GameData keys "event.{id}.…".
    /// </summary>
    public sealed class EventId : IEquatable<EventId>, IComparable<EventId>
    {
        private readonly string _value;

        public EventId(string value)
        {
            _value = value;
        }

        public LocaKey ToTitleLocaKey()
        {
            return ToLocaKey("title");
        }

        public LocaKey ToDescriptionLocaKey()
        {
            return ToLocaKey("description");
        }

        public LocaKey ToLoreLocaKey()
        {
            return ToLocaKey("lore");
        }

        public LocaKey ToPreviewLocaKey()
        {
            return ToLocaKey("preview");
        }

        internal LocaKey ToLocaKey(string part)
        {
            // For example, the id "storm" with the part "title" gives "event.storm.title".
            return new LocaKey(TableReferenceId.GameData, $"event.{_value}.{part}");
        }

        public bool Equals(EventId other)
        {
            // Comparison is ordinal and case-sensitive, as string equality is.
            return other is not null && _value == other._value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EventId);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public int CompareTo(EventId other)
        {
            // A null other is compared through CompareOrdinal with null, which sorts a non-null
            // value after it.
            return string.CompareOrdinal(_value, other?._value);
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
