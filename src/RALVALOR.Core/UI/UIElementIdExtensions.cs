/*
 * Builds the UI-table localization key for an element's display name from its enum name; aliased
 * ids share one value and so one key.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.UI
{
    public static class UIElementIdExtensions
    {
        public static LocaKey ToNameLocaKey(this UIElementId value)
        {
            return new LocaKey(TableReferenceId.UI, $"ui-element.{value}.name");
        }
    }
}
