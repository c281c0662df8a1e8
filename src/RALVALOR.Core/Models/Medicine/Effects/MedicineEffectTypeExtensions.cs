using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Medicine.Effects
{
    public static class MedicineEffectTypeExtensions
    {
        /// <summary>
        /// The style-sheet class of the medicine's icon among the perks.
        /// </summary>
        public static string ToPerkUssClassName(this MedicineConsumptionType value)
        {
            return $"medicine-{value.ToKebabCase()}";
        }
    }
}
