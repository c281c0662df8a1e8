/*
 * Wraps a journey event's name and builds its localization keys in the journey events table as
 * journeyEvent, the name, then a suffix, joined by dots.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys.Events.Options;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes;

namespace RALVALOR.Core.Models.Journeys.Events
{
    /// <summary>
    /// The name of a journey event in the data; its texts are found under it.
    /// </summary>
    public class JourneyEventId
    {
        public JourneyEventId(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public LocaKey ToTitleLocaKey()
        {
            return ToLocaKey("title");
        }

        public LocaKey ToDescriptionLocaKey()
        {
            return ToLocaKey("description");
        }

        public LocaKey ToOptionCaptionLocaKey(IJourneyEventOptionDefinition option)
        {
            // For event storm and option flee, the key is journeyEvent.storm.option.flee.caption.
            return ToLocaKey($"option.{option.Id}.caption");
        }

        public LocaKey ToOutcomeDescriptionLocaKey(IJourneyEventOptionDefinition option, IJourneyEventOutcomeDefinition outcome)
        {
            // Nests the outcome under its option, for example
            // journeyEvent.storm.option.flee.outcome.lost.description.
            return ToLocaKey($"option.{option.Id}.outcome.{outcome.Id}.description");
        }

        public override string ToString()
        {
            return Value;
        }

        private LocaKey ToLocaKey(string suffix)
        {
            return new LocaKey(TableReferenceId.JourneyEvents, $"journeyEvent.{Value}.{suffix}");
        }
    }
}
