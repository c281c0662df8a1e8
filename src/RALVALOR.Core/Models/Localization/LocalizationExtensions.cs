using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.Localization
{
    public static class LocalizationExtensions
    {
        public static LocaKey ToUnlockLocaKey(this QuadrantId quadrantId)
        {
            return new LocaKey(TableReferenceId.View_Quadrant, $"quadrant.{quadrantId}.unlock");
        }
    }
}
