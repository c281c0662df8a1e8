using RALVALOR.Core.Localization;

namespace RALVALOR.Core
{
    /// <summary>
    /// What kind of build the game is.
    /// </summary>
    public enum VersionType
    {
        Release,
        Demo,
        Playtest
    }

    public static class VersionTypeExtensions
    {
        /// <summary>
        /// A demo or playtest asks before it quits, to point at the full game.
        /// </summary>
        public static bool ShowQuitGameConfirmation(this VersionType versionType)
        {
            return versionType != VersionType.Release;
        }

        /// <summary>
        /// A demo or playtest says at the end of a run what kind of build it was.
        /// </summary>
        public static bool ShowResultWindowDisclaimer(this VersionType versionType)
        {
            return versionType != VersionType.Release;
        }

        /// <summary>
        /// A demo points at the full game.
        /// </summary>
        public static bool ShowWishlistFullVersionButton(this VersionType versionType)
        {
            return versionType == VersionType.Demo;
        }

        /// <summary>
        /// A playtest asks for feedback.
        /// </summary>
        public static bool ShowFeedbackSurveyButton(this VersionType versionType)
        {
            return versionType == VersionType.Playtest;
        }

        public static LocaKey ToResultWindowDisclaimerTitleLocaKey(this VersionType versionType)
        {
            return new LocaKey(TableReferenceId.Main, $"game.resultDisclaimer.{versionType}.title");
        }

        public static LocaKey ToResultWindowDisclaimerDescriptionLocaKey(this VersionType versionType)
        {
            return new LocaKey(TableReferenceId.Main, $"game.resultDisclaimer.{versionType}.description");
        }

        public static LocaKey ToDisclaimerTitleLocaKey(this VersionType versionType)
        {
            return new LocaKey(TableReferenceId.Main, $"game.disclaimer.{versionType}.title");
        }

        public static LocaKey ToDisclaimerDescriptionLocaKey(this VersionType versionType)
        {
            return new LocaKey(TableReferenceId.Main, $"game.disclaimer.{versionType}.description");
        }

        public static LocaKey ToQuitConfirmationDescriptionLocaKey(this VersionType versionType)
        {
            return new LocaKey(TableReferenceId.Main, $"game.quitConfirmation.{versionType}.description");
        }
    }
}
