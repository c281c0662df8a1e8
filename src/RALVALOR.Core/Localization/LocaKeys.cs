/*
 * Holds shared keys as static readonly fields, each made once and pointing into the Buttons,
 * Shared or Tooltips table.
 */
namespace RALVALOR.Core.Localization
{
    /// <summary>
    /// Keys of texts that are used in many places.
    /// </summary>
    public static class LocaKeys
    {
        /// <summary>
        /// A key is looked up only in the table it names, so Confirm and Next belong to Buttons
        /// while Loading and Versus belong to Shared.
        /// </summary>
        public static readonly LocaKey Confirm = new(TableReferenceId.Buttons, "confirm");
        public static readonly LocaKey Yes = new(TableReferenceId.Buttons, "yes");
        public static readonly LocaKey No = new(TableReferenceId.Buttons, "no");
        public static readonly LocaKey Loading = new(TableReferenceId.Shared, "loading");
        public static readonly LocaKey Saving = new(TableReferenceId.Shared, "saving");
        public static readonly LocaKey Next = new(TableReferenceId.Buttons, "next");
        public static readonly LocaKey Previous = new(TableReferenceId.Buttons, "previous");
        public static readonly LocaKey ClickToRename = new(TableReferenceId.Tooltips, "clickToRename");
        public static readonly LocaKey Versus = new(TableReferenceId.Shared, "versus");
    }
}
