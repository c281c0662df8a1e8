using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Backgrounds
{
    public static class EventBackgroundIdExtensions
    {
        public static string ToBackgroundStyleClassName(this BackgroundId value)
        {
            return $"background-{value.ToKebabCase()}";
        }

        /// <summary>
        /// Whether the members are shown on the background (every background but none).
        /// </summary>
        public static bool SupportsAgentStage(this BackgroundId value)
        {
            return value != BackgroundId.Nothing;
        }

        /// <summary>
        /// The sound theme of a journey event shown on the background; null for a background no journey shows.
        /// </summary>
        public static JourneyBackgroundTheme? ToJourneyTheme(this BackgroundId value)
        {
            return value switch
            {
                BackgroundId.Home => JourneyBackgroundTheme.Home,
                BackgroundId.Outskirts => JourneyBackgroundTheme.Outskirts,
                BackgroundId.Forest => JourneyBackgroundTheme.Forest,
                BackgroundId.InTheDark => JourneyBackgroundTheme.InTheDark,
                _ => null
            };
        }
    }
}
