using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Medicine
{
    public enum MedicineType
    {
        Green,
        Red,
        Yellow,
        MedicineGreen,
        MedicineRed,
        MedicineYellow
    }

    public static class MedicineTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this MedicineType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"medicine.{value}.name");
        }
    }
}
