using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Journeys
{
    public enum JourneyStatus
    {
        AllDead,
        Concluded,
        FinishedAllDied,
        FinishedReachedHome,
        InProgress,
        Loadout,
        ReachedHome,
        ShowingEvent,
        Started,
        StartedWaitingForDecision,
        ToBeStarted,
        Traveling,
        UnexploredOngoing
    }

    public static class JourneyStatusExtensions
    {
        /// <summary>
        /// Whether the string table holds the text (the tables are the data of which JourneyStatus values have one).
        /// </summary>
        public static bool HasLoca(this JourneyStatus value)
        {
            return LocalizerInstanceHolder.Instance.Exists(value.ToTitleLocaKey());
        }

        public static LocaKey ToTitleLocaKey(this JourneyStatus value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-status.{value}.title");
        }

        public static LocaKey ToDescriptionLocaKey(this JourneyStatus value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-status.{value}.description");
        }

        public static LocaKey ToChapterLocaKey(this JourneyStatus value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-status.{value}.chapter");
        }

        public static LocaKey ToActionLocaKey(this JourneyStatus value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-status.{value}.action");
        }
    }
}
