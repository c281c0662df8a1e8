namespace RALVALOR.Core.Localization
{
    /// <summary>
    /// Keys of texts that are used in many places.
    /// </summary>
    public static class LocaKeys
    {
        public static readonly LocaKey Confirm = new(TableReferenceId.Buttons, "confirm");
        public static readonly LocaKey Yes = new(TableReferenceId.Buttons, "yes");
        public static readonly LocaKey No = new(TableReferenceId.Buttons, "no");
        public static readonly LocaKey Loading = new(TableReferenceId.Shared, "loading");
    }
}
