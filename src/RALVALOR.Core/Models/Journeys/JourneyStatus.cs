using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// Where a journey stands. The windows name some statuses twice (the loadout is also "to be started" and
    /// "in progress", the way out is also "unexplored ongoing", and a wait for a choice on the way "traveling" as well as
    /// "showing an event"); those names are aliases.
    /// </summary>
    public enum JourneyStatus
    {
        /// <summary>
        /// Explorers, destination and inventory are being picked.
        /// </summary>
        Loadout,
        /// <summary>
        /// The explorers are on their way.
        /// </summary>
        Started,
        /// <summary>
        /// An event waits for the player's choice.
        /// </summary>
        StartedWaitingForDecision,
        /// <summary>
        /// The end statuses. The Concluded alias names only the return home, not FinishedAllDied.
        /// </summary>
        FinishedReachedHome,
        FinishedAllDied,
        /// <summary>
        /// An alias is the same number as its target. Nothing that stores or compares a status can
        /// tell them apart, and a switch cannot have a case for both.
        /// </summary>
        ToBeStarted = Loadout,
        InProgress = Loadout,
        UnexploredOngoing = Started,
        ShowingEvent = StartedWaitingForDecision,
        Traveling = StartedWaitingForDecision,
        ReachedHome = FinishedReachedHome,
        Concluded = FinishedReachedHome,
        AllDead = FinishedAllDied
    }

    public static class JourneyStatusExtensions
    {
        /// <summary>
        /// Whether the string table holds the text (the tables are the data of which JourneyStatus values have one).
        /// </summary>
        public static bool HasLoca(this JourneyStatus value)
        {
            // Only the title key is checked. A status counts as having text even if its other keys
            // are missing.
            return LocalizerInstanceHolder.Instance.Exists(value.ToTitleLocaKey());
        }

        public static LocaKey ToTitleLocaKey(this JourneyStatus value)
        {
            // Aliases pass the same value, so an alias and its target share every key.
            return new LocaKey(TableReferenceId.Journey, $"journey-status.{Enums.NameOf(value)}.title");
        }

        public static LocaKey ToDescriptionLocaKey(this JourneyStatus value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-status.{Enums.NameOf(value)}.description");
        }

        public static LocaKey ToChapterLocaKey(this JourneyStatus value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-status.{Enums.NameOf(value)}.chapter");
        }

        public static LocaKey ToActionLocaKey(this JourneyStatus value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-status.{Enums.NameOf(value)}.action");
        }

        /// <summary>
        /// The sound of a journey entering the status: its start.
        /// </summary>
        public static FabricEventName? ToFabricEventName(this JourneyStatus value)
        {
            // Only Started has a sound, and so does its alias UnexploredOngoing, which is the same
            // value.
            return value == JourneyStatus.Started ? FabricEventName.SFXJourneyStart : null;
        }
    }
}
