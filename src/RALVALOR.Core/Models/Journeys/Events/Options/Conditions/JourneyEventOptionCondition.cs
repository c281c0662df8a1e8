namespace RALVALOR.Core.Models.Journeys.Events.Options.Conditions
{
    /// <summary>
    /// What an option asks of the journey before it can be chosen.
    /// </summary>
    public enum JourneyEventOptionCondition
    {
        None,
        /// <summary>
        /// The inventory holds the option's journey item.
        /// </summary>
        JourneyItem,
        LowFear,
        HighFear,
        LowDiscontent,
        HighDiscontent
    }

    public static class JourneyEventOptionConditionExtensions
    {
        /// <summary>
        /// Whether the condition is about the explorers' fear or discontent.
        /// </summary>
        public static bool IsNeedRelated(this JourneyEventOptionCondition condition)
        {
            return condition is JourneyEventOptionCondition.LowFear or JourneyEventOptionCondition.HighFear
                or JourneyEventOptionCondition.LowDiscontent or JourneyEventOptionCondition.HighDiscontent;
        }

        /// <summary>
        /// The emoticon of the fear or discontent the condition is about.
        /// </summary>
        public static string ToNeedEmoticon(this JourneyEventOptionCondition condition)
        {
            return (condition is JourneyEventOptionCondition.LowFear or JourneyEventOptionCondition.HighFear
                ? Emoticon.Fear
                : Emoticon.Discontent).ToSprite();
        }
    }
}
