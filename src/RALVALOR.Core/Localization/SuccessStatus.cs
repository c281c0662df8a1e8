namespace RALVALOR.Core.Localization
{
    public enum SuccessStatus
    {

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
