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
        public static FabricEventName ToFabricEventName(this JourneyBackgroundTheme value)
        {
            throw new NotImplementedException("waits for: the journey theme events of FabricEventName (issue 9)");
        }
    }
}
