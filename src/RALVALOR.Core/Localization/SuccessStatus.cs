namespace RALVALOR.Core.Localization
{
    /// <summary>
    /// How a run ended.
    /// </summary>
    public enum SuccessStatus
    {
        /// <summary>
        /// The tribe was lost.
        /// </summary>
        Defeat,

        /// <summary>
        /// The player ended the run.
        /// </summary>
        Abandoned
    }

    public static class SuccessStatusExtensions
    {
        public static LocaKey ToTitleLocaKey(this SuccessStatus value)
        {
            return new LocaKey(TableReferenceId.UI, $"result.{value}.title");
        }

        public static LocaKey ToDescriptionLocaKey(this SuccessStatus value)
        {
            return new LocaKey(TableReferenceId.UI, $"result.{value}.description");
        }
    }
}
