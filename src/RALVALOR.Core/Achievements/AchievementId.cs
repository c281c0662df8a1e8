using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Achievements
{
    public enum AchievementId
    {

    }

    public static class AchievementIdExtensions
    {
        /// <summary>
        /// Whether the string table holds the text (the tables are the data of which AchievementId values have one).
        /// </summary>
        public static bool HasLoca(this AchievementId value)
        {
            return LocalizerInstanceHolder.Instance.Exists(value.ToNameLocaKey());
        }

        public static LocaKey ToNameLocaKey(this AchievementId value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"achievement.{value}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this AchievementId value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"achievement.{value}.description");
        }
    }
}
