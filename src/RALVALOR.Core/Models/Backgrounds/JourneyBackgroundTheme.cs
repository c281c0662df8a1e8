using System;
using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Core.Models.Backgrounds
{
    /// <summary>
    /// The sound themes of the journey events, one for each background a journey event can show.
    /// </summary>
    public enum JourneyBackgroundTheme
    {
        Home,
        Outskirts,
        Forest,
        InTheDark
    }

    public static class JourneyBackgroundThemeExtensions
    {
        /// <summary>
        /// The theme's event: JourneyTheme and the theme's name.
        /// </summary>
        public static FabricEventName ToFabricEventName(this JourneyBackgroundTheme value)
        {
            return Enum.Parse<FabricEventName>($"JourneyTheme{value}");
        }
    }
}
